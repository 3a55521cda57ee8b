/*
 * At start, turns the object into either a rock or a stump, shows the matching sprite, enables the
 * matching edge collider, then removes this script.
 */
using UnityEngine;

public class RandomPropertiesRocks : MonoBehaviour
{
    public Sprite rock;
    public Sprite stump;
    public EdgeCollider2D rockCol;
    public EdgeCollider2D stumpCol;
	// Use this for initialization
	void Start () {
        int tempRandom = Random.Range(0, 2);

        if (tempRandom == 1)
        {
            GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
            GetComponent<SpriteRenderer>().sprite = rock;
            rockCol.enabled = true;
        }
        else
        {
            // A localScale x of -1 mirrors the stump horizontally, while the rock keeps scale 1.
            GetComponent<Transform>().localScale = new Vector3(-1f, 1f, 1f);
            GetComponent<SpriteRenderer>().sprite = stump;
            stumpCol.enabled = true;
        }

        Destroy(this);
    }
}
