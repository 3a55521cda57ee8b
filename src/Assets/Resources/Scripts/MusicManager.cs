/*
 * Loads the music setting from PlayerPrefs, storing "on" if no value exists, and sets the toggle
 * to match. MusicToggle flips the stored value and mutes or unmutes the AudioSource on the
 * MusicManager object, if one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour {
	
	private Toggle musicToggle;
	private AudioSource audioComp;
	private bool musicEnabled;
	private bool canChangeSettings;
	
	void Start ()
	{
		canChangeSettings = false;
		
		if(PlayerPrefs.HasKey("musicEnabled"))
		{
			if(PlayerPrefs.GetInt("musicEnabled") == 1)
			{
				musicEnabled = true;
			}
			else
			{
				musicEnabled = false;
			}
		}
		else
		{
			PlayerPrefs.SetInt("musicEnabled",1);
			musicEnabled = true;
		}
		
		if (GameObject.Find("MusicManager") != null)
		{
			audioComp = GameObject.Find("MusicManager").GetComponent<AudioSource>();
		}
		
		musicToggle = GetComponent<Toggle>();
		musicToggle.isOn = musicEnabled;
		// Until this flag is set, MusicToggle does nothing, so changing isOn above cannot flip the
		// stored value.
		canChangeSettings = true;
	}
	
	public void MusicToggle ()
	{
		if(canChangeSettings)
		{
			// The stored value is inverted rather than read from the toggle.
			if (PlayerPrefs.GetInt("musicEnabled") == 0)
			{
				PlayerPrefs.SetInt("musicEnabled",1);
				if (audioComp != null) audioComp.mute = false;
			}
			else
			{
				PlayerPrefs.SetInt("musicEnabled",0);
				if (audioComp != null) audioComp.mute = true;
			}
			
			musicEnabled = musicToggle.isOn;
		}
	}
}
