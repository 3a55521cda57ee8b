/*
 * Turns touch input into jumps, big geyser jumps, ducks and friend rescues, and tracks whether the
 * character is on the ground using downward raycasts. A press starts CheckDelay, which sorts
 * swipes; a short release over the character runs OnMouseUp, which jumps. Coroutines re-enable
 * landing checks and jumping after fixed delays. While a tutorial trigger is held in tutObject,
 * only the matching action runs, and doing it finishes that tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class Character_Movement : MonoBehaviour {

	public bool somethingHit;
	public bool jumping;
	/// <summary>
	/// Gates both landing detection and new taps; jumping and landing clear it, and JumpPause (0.75
	/// s) or LandPause (0.2 s) set it again.
	/// </summary>
	public bool canResetJump;
	public bool ducking;
    private GameObject inGeyser;
    private GameObject nearFriend;
    public int jumpForce;
	public int bigJumpForce;
	public int touchLength;
	private Vector3 jumpVector;
	private Vector3 dwn;
	private Vector3 start;
	private Vector3 end;
	private Vector3 bigJumpVector;
    private float time;

	private GameObject thePlayer;
	private GameObject capsule;
	private Camera_Movement movementScript;
	private IngameUIManager uiMan;
	private TutorialsScript tutObject;
	private SoundEffects audioEffect;

	// Use this for initialization
	void Start () {

		// Keeps Input.mousePosition following a single finger.
		Input.multiTouchEnabled = false;
		uiMan = GameObject.Find ("IngameUI").GetComponent<IngameUIManager> ();
		audioEffect = GameObject.Find ("Capsule").GetComponent<SoundEffects> ();
		// The forces are read once here, so later changes to jumpForce or bigJumpForce have no
		// effect.
		jumpVector = new Vector3 (0, jumpForce, 0);
		bigJumpVector = new Vector3 (0, bigJumpForce, 0);

		jumping = false;
        inGeyser = null;
        nearFriend = null;

		canResetJump = true;
	}

	// Update is called once per frame
	void Update () {

		if (jumping == false) {
			// Walking off an edge: falling faster than 1 unit/s with nothing within 5 units below
			// marks the character airborne, so the landing check runs.
			if (GetComponent<Rigidbody2D> ().velocity.y < -1f) {
				dwn = transform.TransformDirection (Vector2.down);
				// Everything except the "Ignore Raycast" and "Sphere" layers counts as ground.
				LayerMask lmask = ~(1 << LayerMask.NameToLayer ("Ignore Raycast") | 1 << LayerMask.NameToLayer ("Sphere"));
				RaycastHit2D hit = Physics2D.Raycast (transform.position, dwn, 5f, lmask);

				if (hit.collider == null) {
					jumping = true;
					canResetJump = true;
					GetComponent<Animator> ().SetBool ("Falling", true);
				}
			}
		}

		if (jumping == true && canResetJump == true) {
			dwn = transform.TransformDirection (Vector2.down);
			LayerMask lmask = ~(1 << LayerMask.NameToLayer ("Ignore Raycast") | 1 << LayerMask.NameToLayer ("Sphere"));
			RaycastHit2D hit = Physics2D.Raycast (transform.position, dwn, 5f, lmask);

			if (hit.collider != null) {
				// Landing height is the top of the hit collider plus half the sprite height plus
				// 0.05. For ground at y 0, height 1, offset 0 and a sprite 2 high, that gives 0 +
				// 0.5 + 1 + 0.05 = 1.55.
				float landPoint = hit.transform.position.y + hit.collider.bounds.size.y / 2 + transform.GetComponent<SpriteRenderer> ().bounds.size.y / 2 + 0.05f + hit.collider.offset.y;
				if (transform.position.y <= landPoint) {
					jumping = false;
					GetComponent<Animator> ().SetBool ("Jump", false);
					GetComponent<Animator> ().SetBool ("Falling", false);
					canResetJump = false;
					StartCoroutine ("LandPause");
				}
			} 
		}

		// Presses over UI are ignored; the start point is saved for both CheckDelay and OnMouseUp.
		if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject() == false) {

			start = Input.mousePosition;
            StartCoroutine("CheckDelay");		
            
		}
	}


	/// <summary>
	/// With a tutorial trigger held, only the "Jump" tutorial allows jumping.
	/// </summary>
	void Jump(){
        if (tutObject == null)
        {
		    GetComponent<Animator> ().SetBool ("Jump", true);
			jumping = true;
			canResetJump = false;

		    gameObject.GetComponent<Rigidbody2D> ().AddForce (jumpVector);
		    StartCoroutine ("JumpPause");
        }
		else if (tutObject.tutName == "Jump"){
			GetComponent<Animator> ().SetBool ("Jump", true);
			jumping = true;
			canResetJump = false;

			gameObject.GetComponent<Rigidbody2D> ().AddForce (jumpVector);
			StartCoroutine ("JumpPause");
			tutObject.FinishTutorial ();
			tutObject = null;
		}
	}

	void Duck(){
        // Cancels a StopDuck still pending from an earlier release.
        StopCoroutine("StopDuck");
        if (tutObject == null)
        {
            ducking = true;
            // The collider's height drops from 1.4 to 0.7, and its offset moves down 0.35, so its
            // bottom stays at -0.7.
            GetComponent<BoxCollider2D>().size = new Vector2(GetComponent<BoxCollider2D>().size.x, 0.7f);
            GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, -0.35f);
            GetComponent<Animator>().SetBool("Ducking", true);
        }
        else if (tutObject.tutName == "Duck") {
            ducking = true;
            GetComponent<BoxCollider2D>().size = new Vector2(GetComponent<BoxCollider2D>().size.x, 0.7f);
            GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, -0.35f);
            GetComponent<Animator>().SetBool("Ducking", true);
			tutObject.FinishTutorial ();
			tutObject = null;
		}
	}

	/// <summary>
	/// Works only inside a geyser trigger and switches on that geyser's first child.
	/// </summary>
	void BigJump(){
        if (inGeyser != null)
        {
            if (tutObject == null)
            {
                GetComponent<Animator>().SetBool("Jump", true);
				audioEffect.PlaySoundEffect (2);
                jumping = true;
                canResetJump = false;

                gameObject.GetComponent<Rigidbody2D>().AddForce(bigJumpVector);
                StartCoroutine("JumpPause");

                inGeyser.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (tutObject.tutName == "Geyser") {
                GetComponent<Animator>().SetBool("Jump", true);
                jumping = true;
                canResetJump = false;
				audioEffect.PlaySoundEffect (2);
                gameObject.GetComponent<Rigidbody2D>().AddForce(bigJumpVector);
                StartCoroutine("JumpPause");

				tutObject.FinishTutorial ();
				tutObject = null;
                inGeyser.transform.GetChild(0).gameObject.SetActive(true);
            }            
        }
	}

	void FreeFriend(){
        if (tutObject == null)
        {
            nearFriend.GetComponent<TrappedFriend>().SaveFriend();
            uiMan.IncreaseMulti(true);
            nearFriend = null;
        }
        else if(tutObject.tutName == "FreeFriend") {
            nearFriend.GetComponent<TrappedFriend>().SaveFriend();
            uiMan.IncreaseMulti(true);
            nearFriend = null;
            tutObject.FinishTutorial();
            tutObject = null;
        }
		// The sound plays only when a friend was actually freed, since FreeFriend is called only
		// with nearFriend set.
		if (nearFriend == null) { audioEffect.PlaySoundEffect (5); }
	}

	IEnumerator JumpPause() {
		yield return new WaitForSeconds (0.75f);
		canResetJump = true;
	}

	IEnumerator LandPause() {
		yield return new WaitForSeconds (0.2f);
		canResetJump = true;
	}

	/// <summary>
	/// Runs when a press is released over this collider. The release ends a duck; otherwise a press
	/// that moved less than touchLength pixels, while grounded and ready, jumps.
	/// </summary>
	void OnMouseUp(){

		if (enabled == false) { return; }

        if (ducking) {
			GetComponent<Animator> ().SetBool ("Ducking", false);
			StartCoroutine ("StopDuck");
		} else {
			if (jumping == false && canResetJump == true) {
				end = Input.mousePosition;
				float dist = Vector3.Distance (start, end);
				if (dist < touchLength) {
					Jump ();
				}
			}
		}
	}

	IEnumerator StopDuck(){
        ducking = false;
        GetComponent<BoxCollider2D>().size = new Vector2(GetComponent<BoxCollider2D>().size.x, 1.4f);
        GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0);
        yield return null;
	}

    /// <summary>
    /// Waits up to 0.5 s, or until the pointer is touchLength away from the start, then sorts the
    /// swipe. Near a cage, only a mostly rightward swipe counts, and it frees the friend. Otherwise
    /// an upward swipe big-jumps when grounded, and a downward swipe still held ducks. With
    /// touchLength 50, a held drag from (100,100) to (100,40) ducks.
    /// </summary>
    IEnumerator CheckDelay(){
        time = 0;
        float dist = Vector3.Distance(start, Input.mousePosition);
        while (time < 0.5f && dist < touchLength)
        {
            time += Time.deltaTime;
            dist = Vector3.Distance(start, Input.mousePosition);
            yield return null;
        }
        end = Input.mousePosition;
        dist = Vector3.Distance(start, end);
        if (dist > touchLength)
        {
            if (nearFriend != null) {
                Vector3 difference = start - end;
                float distInx = Mathf.Abs(difference.x);
                float distIny = Mathf.Abs(difference.y);
                if (distInx > distIny && end.x > start.x)
                { //horizontal
                    FreeFriend();
                }
            }
            else if (end.y > start.y)
            { //up
                if (jumping == false)
                {
                    BigJump();
                }
            }
            else if (Input.GetMouseButton(0))
            { //down
                Duck();

            }
        }
        time = 0;
        yield return null;
    }
	/// <summary>
	/// Tutorial references are never cleared on exit, only once their action is done.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "Geyser") {
			inGeyser = col.gameObject;
		}
		if (col.gameObject.tag == "Cage") {
			nearFriend = col.gameObject;
		}

		if (col.gameObject.tag == "Tutorial") {
			tutObject = col.GetComponent<TutorialsScript> ();
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		if (col.gameObject.tag == "Geyser") {
			inGeyser = null;
		}
		if (col.gameObject.tag == "Cage") {
			nearFriend = null;
		}
	}

	/// <summary>
	/// Clears airborne and proximity state; when ducking, it also restores the collider, scale 1
	/// and the white tint.
	/// </summary>
	public void ResetMovement(){
		jumping = false;
        inGeyser = null;
        nearFriend = null;
		GetComponent<Animator> ().SetBool ("Jump", false);
		GetComponent<Animator> ().SetBool ("Falling", false);
		if (ducking) {
			StartCoroutine ("StopDuck");
			transform.localScale = new Vector2 (1, 1);
			GetComponent<SpriteRenderer> ().color = Color.white;
			GetComponent<Animator> ().SetBool ("Ducking", false);
		}
	}
}
