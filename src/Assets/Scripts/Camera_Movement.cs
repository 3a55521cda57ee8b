/*
 * Moves the camera rightwards once the player taps to start in the "Game" scene, drives the
 * background layers' speeds, and counts metres travelled after the village is left. Other scripts
 * switch its pace through LeftVillage, TutEntered, Stop and Dead. ReachedCheckpoint reports each
 * time the count passes another gap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Camera_Movement : MonoBehaviour {

	public bool canMove;
	public int distCheckpointGap;
	public float speed;
	public int distanceTravelled;

	private int currentDistCheckpoint;
	private Vector3 lastPosition;
	public Text distanceText;
	private GameObject pauseButton;
	private bool startDist;

	/// <summary>
	/// Filled in Start from the children of the "Background" child, skipping child 0, so child i+1
	/// goes into slot i.
	/// </summary>
	private BackgroundLayer[] bg = new BackgroundLayer[4];

	// Use this for initialization
	void Start () {
		canMove = false;
		startDist = false;
		// The first checkpoint is one gap in; ReachedCheckpoint moves it on by a gap each time it
		// is reached.
		currentDistCheckpoint = distCheckpointGap;
		pauseButton = GameObject.Find ("PauseButton");
		pauseButton.SetActive (false);
		GameObject background = transform.FindChild ("Background").gameObject;
		for (int i = 0; i < background.transform.childCount-1; i++) {
			bg [i] = background.transform.GetChild (i+1).GetComponent<BackgroundLayer> ();
		}
	}

	// Update is called once per frame
	void Update () {

		// Starts the run only on the first click before any distance is counted, and only in the
		// scene named "Game"; the same tap moves the capsule, enables the layers and swaps the
		// start text for the pause button.
		if (canMove == false && distanceTravelled == 0 && Input.GetMouseButtonDown(0) && SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Game")) {
			transform.FindChild ("Capsule").GetComponent<CollisonManagement> ().MoveFromCenter ();
			canMove = true;

			for (int i = 0; i < bg.Length; i++) {
				bg [i].enabled =  true;
			}

			pauseButton.SetActive (true);
			GameObject.Find ("TaptoStartText").SetActive (false);
		} 

		if (canMove)
		{
			// Speed is in units per second, so at speed 10 and a 0.02 s frame the camera moves 0.2
			// units.
			Vector3 tempPos = new Vector3 (transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
			transform.position = tempPos;
		}

		if (startDist) {
			// Subtracts truncated x values, so only whole-unit crossings count: going from 3.9 to
			// 4.1 adds 1, and from 4.1 to 4.8 adds 0. The label uses thousands separators, for
			// example "1,234m".
			distanceTravelled += (int)transform.position.x - (int)lastPosition.x;
			lastPosition = transform.position;
			distanceText.text = distanceTravelled.ToString ("n0") + "m";
		}
	}

	public void LeftVillage(bool startCount){
		speed = 10;
		for (int i = 0; i < bg.Length; i++) {
			bg [i].RunSpeed ();
		}

		// Counting starts only when asked and no tutorial is running; lastPosition is set here so
		// the first Update adds nothing from before this point.
		if (startCount == true && GameObject.Find("Spawner").GetComponent<SpawnController>().tutorialOngoing == false) {
			GameObject.Find ("EventSystem").GetComponent<Pause> ().ShowKillWall ();
			startDist = true;
			lastPosition = transform.position;
		}
		GameObject.Find ("EventSystem").GetComponent<Pause> ().ShowInGameUI ();
	}

	public void Dead(){
		speed = 0;
		for (int i = 0; i < bg.Length; i++) {
			bg [i].enabled = false;
		}
		canMove = false;
	}

	public void TutEntered(){
		speed = 1;
		for (int i = 0; i < bg.Length; i++) {
			bg [i].TutSpeed ();
		}
	}

	public void Stop(){
		speed = 0;
		for (int i = 0; i < bg.Length; i++) {
			bg [i].StopSpeed ();
		}
	}

	/// <summary>
	/// Advances one gap per call, so if the distance skipped several checkpoints, each call returns
	/// true once: with gap 100 and distance 250, calls give true, true, then false.
	/// </summary>
	public bool ReachedCheckpoint(){
		if (distanceTravelled >= currentDistCheckpoint) {
			currentDistCheckpoint += distCheckpointGap;
			return true;
		}

		return false;
	}
}
