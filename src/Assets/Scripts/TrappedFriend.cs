using UnityEngine;

public class TrappedFriend : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	public void SaveFriend(){
        GetComponent<Collider2D> ().enabled = false;
		GetComponent<SpriteRenderer> ().enabled = false;
		transform.parent.GetChild (0).GetComponent<SpriteRenderer> ().flipX = true;
		transform.parent.GetChild (0).GetComponent<Animator> ().SetBool ("Run", true);
		GetComponentInParent<MoveFriend>().enabled = true;
		Destroy (this);
	}
}
