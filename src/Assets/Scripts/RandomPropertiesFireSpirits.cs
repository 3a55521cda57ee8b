/*
 * At start, randomly picks one of two animator controllers and a horizontal flip for a fire
 * spirit, then removes this script so the choice is made only once.
 */
using UnityEngine;

public class RandomPropertiesFireSpirits : MonoBehaviour {
    int tempRandom;

    public RuntimeAnimatorController fs1;
    public RuntimeAnimatorController fs2;

	// Use this for initialization
	void Start () {
        // Integer Random.Range excludes the upper bound, so this gives 0 or 1 with equal odds.
        tempRandom = Random.Range(0, 2);

        if (tempRandom == 1)
        {
            GetComponent<Animator>().runtimeAnimatorController = fs1;
        }
        else
        {
            GetComponent<Animator>().runtimeAnimatorController = fs2;
            // The fs2 look raises the object by 0.2 while the collider offset is lowered by the
            // same 0.2 to counter the raise.
            GetComponent<Transform>().position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
            GetComponent<BoxCollider2D>().offset = new Vector2(GetComponent<BoxCollider2D>().offset.x, GetComponent<BoxCollider2D>().offset.y - 0.2f);
        }


        tempRandom = Random.Range(0, 2);

        if (tempRandom == 1)
            GetComponent<SpriteRenderer>().flipX = true;
        else
            GetComponent<SpriteRenderer>().flipX = false;
        Destroy(this);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
