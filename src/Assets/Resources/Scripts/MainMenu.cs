/*
 * Loads the Game scene on any left click or tap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	
	void Update() 
	{
		if (Input.GetMouseButtonDown(0)) 
		{
			SceneManager.LoadScene("Game");
		}
	}
}
