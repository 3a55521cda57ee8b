/*
 * Scrolls three sprite segments leftward in a loop and crossfades them to the next section's
 * sprites on request. Children 1 to 3 are the visible segments, and child 0 holds three overlay
 * sprites (nextSection) that are pinned to the segments' positions while fading. RunSpeed,
 * TutSpeed and StopSpeed set the scroll rate.
 */
using UnityEngine;
using System.Collections;

public class BackgroundLayer : MonoBehaviour {

    public float speed;
    public float slowSpeed;
    public float startSpeed;
    public Sprite[] section3;
    private bool isFading;
    private int sectionCount;
    private float currentSpeed;
    private GameObject[] currentsection= new GameObject[3];
    private GameObject[] nextSection = new GameObject[3];

    // Use this for initialization
    void Start () {
        for (int i = 0; i < currentsection.Length; i++) {
            currentsection[i] = transform.GetChild(i + 1).gameObject;
            nextSection[i] = transform.GetChild(0).GetChild(i).gameObject;
        }

        isFading = false;
        sectionCount = 0;
        currentSpeed = startSpeed;
    }
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < currentsection.Length; i++)
        {
            currentsection[i].transform.Translate(Vector2.left * Time.deltaTime * (currentSpeed));
            // A segment past local x -40 is moved 120 units right in world space, so the strip
            // repeats.
            if (currentsection[i].transform.localPosition.x < -40)
            {
                currentsection[i].transform.position = new Vector2(currentsection[i].transform.position.x + 120, currentsection[i].transform.position.y);
            }
        }

        // FadeToNext sets isFading and never clears it, so after the first switch the overlays
        // keep following the segments.
        if (isFading) { 
            for (int i = 0; i < currentsection.Length; i++)
            {
               nextSection[i].transform.position = currentsection[i].transform.position;
            }
        }

    }

    public void SwitchToNextSection(){
        for (int i = 0; i < currentsection.Length; i++)
        {
            // The overlays become visible so they show as the current segments fade out.
            nextSection[i].GetComponent<SpriteRenderer>().enabled = true;
        }
            StartCoroutine("FadeToNext");

    }

    IEnumerator FadeToNext() {
        isFading = true;
        float fade = 1f;
        while (fade > 0)
        {
            // At a fixed 0.25 per second the crossfade lasts about four seconds.
            fade -= Time.deltaTime * 0.25f;
            for (int i = 0; i < currentsection.Length; i++)
            {
                currentsection[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, fade);
                // Only the object named ForegroundLayer also fades the overlays in; other layers
                // leave the overlay alpha unchanged.
                if (gameObject.name == "ForegroundLayer")
                {
                    nextSection[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f - fade);
                }
            }
            yield return null;
        }
        sectionCount++;
        for (int i = 0; i < currentsection.Length; i++)
        {
            currentsection[i].GetComponent<SpriteRenderer>().sprite = nextSection[i].GetComponent<SpriteRenderer>().sprite;
            currentsection[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            // After the first switch the overlays are loaded with section3 for the next
            // SwitchToNextSection.
            if (sectionCount == 1)
            {
                nextSection[i].GetComponent<SpriteRenderer>().sprite = section3[i];
            }
            nextSection[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        yield return null;
    }

    public void RunSpeed() {
        currentSpeed = speed;
    }

    public void TutSpeed() {
        currentSpeed = slowSpeed;
    }

    public void StopSpeed() {
        currentSpeed = 0;
    }
}
