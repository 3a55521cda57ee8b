/*
 * Player entering this trigger gets Character_Movement toggled to turnOnMovement, after a reset
 * when disabling; village triggers also notify the parent camera and stop walking.
 */
using UnityEngine;

public class AllowMovement : MonoBehaviour {
	public bool turnOnMovement;

	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "Player") {
			if (turnOnMovement == false) {
				col.GetComponent<Character_Movement> ().ResetMovement ();
			}

			col.GetComponent<Character_Movement> ().enabled = turnOnMovement;
			if (this.gameObject.tag == "Village") {
				col.transform.parent.GetComponent<Camera_Movement> ().LeftVillage (true);
                col.GetComponent<Animator>().SetBool("Walk", false);
			}
		}
	}
}
