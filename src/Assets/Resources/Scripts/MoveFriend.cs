/*
 * Moves the object right at 20 units per second, since subtracting the negative speed increases x
 * each frame.
 */
using UnityEngine;

public class MoveFriend : MonoBehaviour 
{
	float speed = -20;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		Vector3 position = new Vector3 (transform.position.x 
		                                - speed * Time.deltaTime,
		                                transform.position.y,
		                                transform.position.z);
		transform.position = position;
	}
}
