/*
 * Marks the tutorial named by tutName as done in PlayerPrefs when the player enters this trigger.
 */
using UnityEngine;

public class TutorialDone : MonoBehaviour {

	public string tutName;

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "Player") {
			PlayerPrefs.SetInt (tutName, 1);
			Debug.Log ("Tutorial done" + tutName);
		}
	}
}
