/*
 * Runs the player character's trigger collisions: pickups raise the multiplier, "Death" objects
 * end the run, and "Blocking" obstacles knock the character back and make it flash. If a knockback
 * leaves it off the left edge of the view, it dies. Awake turns fractions of the screen width into
 * world positions to place the character and to size both the knockback and the return from the
 * centre. The flags alreadyHit, beingHit and flash are shared by the coroutines: flash stops
 * FlashColour, and alreadyHit gives two seconds of immunity.
 */
using UnityEngine;
using System.Collections;

public class CollisonManagement : MonoBehaviour {
	public float speed;
	public bool beingHit;
	
	private Transform target;
	private Camera cam;
	private GameObject obstacle;
	private bool alreadyHit;
	private bool slowFlash;
	private float backDis;
	private float toStartDist;
	private SpriteRenderer sprite;
	private bool dead;
	private bool flash;
	private bool inTut;
	private Pause uiScript;
	private SpawnController spawnCon;
	private SoundEffects audioEffect;
	private IngameUIManager uiMan;

	// Use this for initialization
	void Awake () 
	{
		uiMan = GameObject.Find("IngameUI").GetComponent<IngameUIManager>();
		spawnCon = GameObject.Find ("Spawner").GetComponent<SpawnController>();
		audioEffect = GameObject.Find("Capsule").GetComponent<SoundEffects>();
		beingHit = false;
		sprite = GetComponent<SpriteRenderer> ();
		// Screen.width/20 and Screen.width/17 are integer divisions. For a width of 1920 they give
		// 96*9.5=912 for centerPos, 112*3=336 for lastPos and 112*2.2=246.4 for dashPos, each
		// projected onto the z=0 plane.
		Vector3 centerPos = GetWorldPositionOnPlane (new Vector3(Screen.width/20*9.5f, 0,0), 0);
		Vector3 lastPos = GetWorldPositionOnPlane (new Vector3(Screen.width/17*3, 0,0), 0);
		Vector3 dashPos = GetWorldPositionOnPlane (new Vector3(Screen.width/17*2.2f, 0,0), 0);
		transform.position = centerPos;
		// The start spot is one collider width right of centerPos, with y fixed at -5.8.
		transform.position = new Vector3 (transform.position.x + GetComponent<Collider2D> ().bounds.size.x, -5.8f, 0);
		toStartDist = centerPos.x - lastPos.x;
		// toStartDist is how far MoveBack travels, and backDis is the knockback distance for each
		// hit.
		backDis = lastPos.x - dashPos.x;
		uiScript = GameObject.Find ("EventSystem").GetComponent<Pause>();
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		target = transform;
	}

	void Start () 
	{
		// This copy is re-read only when a hit happens while it is still true, so once the
		// tutorial ends it stays false.
		inTut = spawnCon.tutorialOngoing;
	}

	Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) 
	{
		// The ray from the main camera through the screen point is cut by a plane facing forward
		// at depth z, and the point where they meet is returned.
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast (ray, out distance);
		return ray.GetPoint(distance);
	}

	//After being in the middle, moves back to its original position
	public void MoveFromCenter () {StartCoroutine ("MoveBack");}

	IEnumerator MoveBack()
	{
		// MoveTowards never passes dest, so the loop ends exactly at it, moving 20 units per
		// second.
		Vector3 dest = new Vector3 (transform.localPosition.x - toStartDist, transform.localPosition.y, 0);
		
		while (transform.localPosition.x > dest.x) 
		{
			float step =  20 * Time.deltaTime;
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, dest, step);
			yield return null;
		}
		
		GetComponent<Animator>().SetBool("Walk",true);
		yield return null;
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// Pickups are ignored during a knockback.
		if (!beingHit) 
		{
			if (col.gameObject.tag == "MiniPickup")
			{
				uiMan.IncreaseMulti(false);
				audioEffect.PlaySoundEffect(1);
				col.GetComponent<Animator>().SetBool("Collected",true);
			}
		}
		
		if (col.gameObject.tag == "Death") 
		{
			Death();
			audioEffect.PlaySoundEffect(8);
		}
		
		if (col.gameObject.tag == "Lava")
		{
			audioEffect.PlaySoundEffect(6);
		}
		
		if (!dead && col.gameObject.tag == "Blocking") 
		{
			obstacle = col.gameObject;
			// The collider is disabled so the same obstacle cannot trigger twice, even during
			// immunity.
			obstacle.GetComponent<Collider2D>().enabled = false;
			// While alreadyHit is set, obstacles cause no knockback and do not reset the combo.
			if (!alreadyHit) 
			{
				audioEffect.PlaySoundEffect(3);
				if (inTut) 
				{
					inTut = spawnCon.tutorialOngoing;
					if (inTut) 
					{
						StartCoroutine ("TutHitByObstacle");
					} 
					else 
					{
						StartCoroutine ("HitByObstacle");
					}
				}
				else 
				{
					StartCoroutine ("HitByObstacle");
				}
				uiMan.ResetCombo();
			}
		}
	}
	
	IEnumerator HitByObstacle() 
	{
		alreadyHit = true;
		beingHit = true;
		flash = true;
		StartCoroutine ("FlashColour");
		Vector3 dest = new Vector3 (transform.localPosition.x - backDis, transform.localPosition.y, transform.localPosition.z);

		// The character is pushed left by backDis at speed units per second.
		while (transform.localPosition.x > dest.x) 
		{
			float step =  speed * Time.deltaTime;
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, dest, step);
			yield return null;
		}
		
		beingHit = false;
		
		// target is this transform. The viewport point is the sprite's left edge minus one unit,
		// and an x below 0 means it is off the left of the view.
		Vector3 viewPos = cam.WorldToViewportPoint (new Vector3 (target.position.x - target.GetComponent<SpriteRenderer> ().bounds.size.x / 2 - 1, 
		                                                         target.position.y, target.position.z));

		if (viewPos.x < 0) 
		{
			Death ();
			audioEffect.PlaySoundEffect(7);
		}

		flash = false;
		// Flashing stops here, but immunity lasts two seconds longer.
		yield return new WaitForSeconds(2);
		alreadyHit = false;
		
		yield return null;
	}

	/// <summary>
	/// During the tutorial a hit gives two seconds of flashing and immunity, with no knockback and
	/// no death check.
	/// </summary>
	IEnumerator TutHitByObstacle()
	{
		alreadyHit = true;
		beingHit = true;
		flash = true;
		StartCoroutine ("FlashColour");
		yield return new WaitForSeconds(2);
		beingHit = false;
		flash = false;
		alreadyHit = false;
		yield return null;
	}

	IEnumerator FlashColour()
	{
		float time = 0;
		float fastChangeInterval = 0.15f;
		float next = 0;
		
		while (flash)
		{
			time += Time.deltaTime;
			// next starts at 0, so the first frame toggles at once and later frames toggle every
			// 0.15 seconds.
			if (time > next)
			{
				next += fastChangeInterval;
				if(sprite.enabled)
				{
					sprite.enabled = false;
				}
				else
				{
					sprite.enabled = true;
				}
				 
			}
			yield return null;
		}
		
		// The sprite is restored so it never stays hidden.
		sprite.enabled = true;
		yield return null;
	}
	
	void Death() 
	{
		GetComponent<Animator>().SetBool("Dead",true);
		uiScript.ShowDeathUI ();
		GameObject.Find("PauseButton").SetActive(false);
		Debug.Log ("The End Is Near!");
		GameObject.Find("Player").GetComponent<Camera_Movement>().Dead();
		alreadyHit = false;
		foreach(FireBall_Movement f in FindObjectsOfType(typeof(FireBall_Movement)) as FireBall_Movement[]) 
		{
			f.enabled = false;
		}
		GetComponent<Character_Movement>().enabled = false;
		// Setting dead stops any later handling of Blocking obstacles.
		dead = true;
		return;
	}
}
