/*
 * At start, gives the fox either the white or the red animator controller, with equal odds, since
 * Random.Range(0, 2) returns 0 or 1.
 */
using UnityEngine;

public class RandomPropertiesFox : MonoBehaviour {

    int tempRandom;

    public RuntimeAnimatorController whiteFox;
    public RuntimeAnimatorController redFox;

	// Use this for initialization
	void Start () {

        tempRandom = Random.Range(0, 2);

        if (tempRandom == 1)
        {
            GetComponent<Animator>().runtimeAnimatorController = whiteFox;
        }
        else
        {
            GetComponent<Animator>().runtimeAnimatorController = redFox;
        }
	}
}
