/*
 * Places the logo sprite at the horizontal centre, three fifths up the screen, on the z = 0 plane.
 * It shrinks the sprite to 0.7 scale when it is wider than the visible width at that plane.
 */
using UnityEngine;

public class CenterLogo : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vector3 screenPos = GetWorldPositionOnPlane(new Vector3(Screen.width / 2, Screen.height / 5 * 3, 0), 0);
        transform.position = screenPos;
        if (GetComponent<SpriteRenderer>().bounds.size.x > GetWorldPositionOnPlane(new Vector3(Screen.width, 0, 0), 0).x - GetWorldPositionOnPlane(Vector3.zero, 0).x)
        {
            transform.localScale = new Vector2(0.7f, 0.7f);
        }
	}
	

	/// <summary>
	/// Casts a ray from the main camera through the screen point and returns where it meets the
	/// plane facing z at the given depth.
	/// </summary>
	private Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}
}
