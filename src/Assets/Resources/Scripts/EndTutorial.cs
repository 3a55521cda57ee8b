/*
 * Ends the tutorial when the player enters this trigger: clears the spawner's tutorial flag, stops
 * camera movement, resets the score and shows a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndTutorial : MonoBehaviour 
{
	private Image popTutEnd;
	
	void Start () 
	{
		popTutEnd = GameObject.Find("EndTutPop").transform.GetChild(0).GetComponent<Image>();
	}
	
	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.tag == "Player")
		{
			GameObject.Find("Spawner").GetComponent<SpawnController>().tutorialOngoing = false;
			GameObject.Find("Player").GetComponent<Camera_Movement>().Stop();
			popTutEnd.enabled = true;
			GameObject.Find("IngameUI").GetComponent<IngameUIManager>().ResetScore();
		}
	}
	
	void Update ()
	{
		// While the popup is shown, the next click hides it and moves on.
		if (popTutEnd.enabled && Input.GetMouseButtonDown(0))
		{
			popTutEnd.enabled = false;
			GameObject.Find("Player").GetComponent<Camera_Movement>().LeftVillage(true);
		}
	}
}
