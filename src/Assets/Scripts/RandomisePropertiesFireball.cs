using UnityEngine;

public class RandomisePropertiesFireball : MonoBehaviour {

    int tempRandom;

	// Use this for initialization
	void Start () {
        tempRandom = Random.Range(0, 2);

        if (tempRandom == 1)
            GetComponent<SpriteRenderer>().flipY = true;
        else
            GetComponent<SpriteRenderer>().flipY = false;

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
