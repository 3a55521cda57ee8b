/*
 * Moves this camera from where it starts to the Main Camera's position at a steady speed. It then
 * switches to the Main Camera, enables the Player's Camera_Movement and removes itself.
 */
using UnityEngine;

public class IntroCamera : MonoBehaviour 
{
	private Vector3 destination;
	private Vector3 startPos;
	private float step;
	private float startTime;
	private float journeyLength;
	public float speed;

	void Start () 
	{
		startTime = Time.time;
		destination = GameObject.Find ("Main Camera").transform.position;
		startPos = transform.position;
		journeyLength = Vector3.Distance (transform.position, destination);
	}
	
	void Update () 
	{
		step = (Time.time - startTime) * speed;
		// Lerp clamps the fraction to 1, so the position reaches destination exactly. For example,
		// with speed 2 and a distance of 10 this takes 5 seconds.
		float fracJourney = step / journeyLength;
		transform.position = Vector3.Lerp (startPos, destination, fracJourney);

		if (transform.position == destination) 
		{
			GetComponent<Camera>().enabled = false;
			GameObject.Find ("Main Camera").GetComponent<Camera>().enabled = true;
			GameObject.Find ("Player").GetComponent<Camera_Movement>().enabled = true;
			Destroy (this);
		}
	}
}
