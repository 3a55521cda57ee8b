/*
 * Waits out the audio source's current clip, then swaps in loopingTrack on repeat, and keeps the
 * object across scene loads; Restart replays this from startTrack.
 */
using UnityEngine;
using System.Collections;

//Responsible for switching and destorying music objects between scenes
public class MusicDestroy : MonoBehaviour {
	
	public AudioClip startTrack;
	public AudioClip loopingTrack;
	
	void Start () 
	{
		// Music stays on unless the stored setting is exactly 0.
		if(PlayerPrefs.HasKey("musicEnabled"))
		{
			if(PlayerPrefs.GetInt("musicEnabled") == 0)
			{
				GetComponent<AudioSource>().mute = true;
			}
		}
		DontDestroyOnLoad(this);
		StartCoroutine("SwitchMusic");
	}
	
	IEnumerator SwitchMusic()
	{
		
		float clipLength = GetComponent<AudioSource>().clip.length;
		
		// This is a real-time wait, so the time scale does not delay the switch.
		yield return new WaitForSecondsRealtime(clipLength);
		
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().clip = loopingTrack;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
	}
	
	public void Restart()
	{
		StopAllCoroutines();
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().clip = startTrack;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Play();
		StartCoroutine("SwitchMusic");
	}
}
