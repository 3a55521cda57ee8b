/*
 * Once at start, puts the object on the bottom edge of the main camera's view, at a horizontal
 * slot set by pos, on the z = 0 world plane.
 */
using UnityEngine;

public class PositionOnScreen : MonoBehaviour {
    public float pos;
	
	// Use this for initialization
	void Start () {

        // Screen.width / 26 is integer division before scaling by pos, so a 1920-pixel screen
        // gives 73 and pos 2 lands at pixel x 146.
        Vector3 newLeft = GetWorldPositionOnPlane(new Vector3(Screen.width / 26 * pos, 0, 0), 0);

        transform.position = newLeft;
        // Raising by the sprite's half-height puts its bottom edge, not its centre, on the screen
        // edge.
        transform.position = new Vector3(transform.position.x, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.y, 0);
    }

    //Got from http://answers.unity3d.com/questions/908480/convert-screen-to-worldpoint-with-different-camera.html
    private Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
}
