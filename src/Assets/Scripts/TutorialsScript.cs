/*
 * Trigger zone for a tutorial: entering it starts the tutorial on the player's Camera_Movement,
 * and leaving before FinishTutorial marks it complete stops the player.
 */
using UnityEngine;

public class TutorialsScript : MonoBehaviour {


    public string tutName;
    private Camera_Movement player;
    private bool complete;

	// Use this for initialization
	void Start () {
        player = GameObject.Find("Player").GetComponent<Camera_Movement>();
    }
	
    void StartTutorial(){
        player.TutEntered();
    }

    public void FinishTutorial()
    {
        player.LeftVillage(false);
        complete = true;
    }

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "Player") {
			StartTutorial ();
		}
    }

	void OnTriggerExit2D(Collider2D col){
		// The "Pickup" check ignores the collider's tag, so any object leaving this zone completes
		// it.
		if (tutName == "Pickup") {
			player.LeftVillage(false);
			complete = true;
		} else if (complete == false && col.gameObject.tag == "Player") {
			player.Stop ();
		}
    }
}
