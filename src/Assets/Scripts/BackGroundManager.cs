/*
 * Reacts to section changes by fading the volcano sprite out and swapping it, and by telling some
 * of its four BackgroundLayer children to crossfade to their next sprites. Start must run before
 * NextSection, because it caches child 0 as the volcano and children 1 to 4 as the layers.
 */
using UnityEngine;
using System.Collections;

public class BackGroundManager : MonoBehaviour {
	public Sprite[] volcano;
	private GameObject volcanoObject;
	private int sectionNumber;
	public float fadeSpeed = 0.75f;
    private BackgroundLayer[] currentBGLayers= new BackgroundLayer[4];

	// Use this for initialization
	void Start () {
		volcanoObject = transform.GetChild (0).gameObject;
		for (int i = 0; i < currentBGLayers.Length; i++) {
			currentBGLayers [i] = transform.GetChild (i + 1).gameObject.GetComponent<BackgroundLayer> ();
		}
	}

	public void NextSection(int sectionNum){
		sectionNumber = sectionNum;

		switch (sectionNumber) {
		case 2:
			StartCoroutine ("FadeOutVolcano");
			break;
		case 3:
			StartCoroutine ("FadeOutVolcano");
			currentBGLayers [0].SwitchToNextSection ();
			currentBGLayers [1].SwitchToNextSection ();
			currentBGLayers [2].SwitchToNextSection ();
			currentBGLayers [3].SwitchToNextSection ();
			break;
		// Section 4 switches only the first three layers, so the fourth keeps its current sprites.
		case 4:
			StartCoroutine ("FadeOutVolcano");
			currentBGLayers [0].SwitchToNextSection ();
			currentBGLayers [1].SwitchToNextSection ();
			currentBGLayers [2].SwitchToNextSection ();
			break;
		case 5:
			StartCoroutine ("FadeOutVolcano");
			break;
		}
	}

	IEnumerator FadeOutVolcano(){
			float fade = 1f;
			while (fade > 0) {
				// At the default fadeSpeed of 0.75 the alpha reaches zero after about 1.33
				// seconds.
				fade -= Time.deltaTime * fadeSpeed;
				volcanoObject.GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, fade);
				yield return null;
			}
		// The index is offset by two: section 2 shows volcano[0] and puts volcano[1] on the
		// volcano's child.
		volcanoObject.GetComponent<SpriteRenderer> ().sprite = volcano [sectionNumber - 2];
		volcanoObject.GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 1f);
		// Section 5 reads no following sprite, so the child keeps the one it has.
		if (sectionNumber != 5) {
			volcanoObject.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = volcano [sectionNumber - 1];
		}
		yield return null;
	}
}
