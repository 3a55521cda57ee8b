/*
 * Slides the object left at a speed read once from the spawner at start, but only while a camera
 * can see it.
 */
using UnityEngine;

public class FireBall_Movement : MonoBehaviour 
{
	float speed;
	
	void Start () 
	{
		speed = GameObject.Find("Spawner").GetComponent<SpawnController>().GetFireBallSpeed();
	}
	
	void Update () 
	{
		if (GetComponent<Renderer>().isVisible) 
		{
			// Scaled by frame time, so speed is in units per second.
			Vector3 position = new Vector3 (transform.position.x 
			                                - speed * Time.deltaTime,
			                                transform.position.y,
			                                transform.position.z);
			transform.position = position;
		}
		
	}
}
