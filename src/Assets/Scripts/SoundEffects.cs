/*
 * Plays numbered one-shot sound effects through this object's AudioSource and keeps an on/off
 * setting for them in PlayerPrefs under "soundEffectsEnabled". Start reads that setting, stores 1
 * (on) when it is absent, then syncs the UI toggle to it. SoundEffectsToggle responds to the
 * toggle by flipping the stored value and copying the toggle's state into the flag that
 * PlaySoundEffect checks.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffects : MonoBehaviour {

    //Sound effects
    public AudioClip geyser;
    public AudioClip collisionClip;
    public AudioClip menuClick;
    public AudioClip pickup;
    public AudioClip vine;
    public AudioClip lava;
    public AudioClip jumpLava;
    public AudioClip killwall;
    AudioSource audioComp;
    bool soundEffectsEnabled;
    /// <summary>
    /// Stays false while Start sets the toggle, so the change event that setting isOn can raise
    /// does not flip the stored setting.
    /// </summary>
    bool canChangeSettings;

    public UnityEngine.UI.Toggle soundEffectsToggle;
    // Use this for initialization
    void Start () {

        //Default settings
        canChangeSettings = false;
        if (PlayerPrefs.HasKey("soundEffectsEnabled"))
        {
            if (PlayerPrefs.GetInt("soundEffectsEnabled") == 1)
            {
                soundEffectsEnabled = true;
            }
            else
            {
                soundEffectsEnabled = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("soundEffectsEnabled", 1);
            soundEffectsEnabled = true;
        }
        audioComp = GetComponent<AudioSource>();

        soundEffectsToggle.isOn = soundEffectsEnabled;
        canChangeSettings = true;
    }

    //Play sound effect
    public void PlaySoundEffect(int clip)
    {
        if (soundEffectsEnabled)
        {
            // Numbers 1 to 8 map to clips, and any other number plays nothing; for example, 4
            // plays menuClick.
            switch (clip)
            {
                case 1:
                    audioComp.PlayOneShot(pickup);
                    break;
                case 2:
                    audioComp.PlayOneShot(geyser);
                    break;
                case 3:
                    audioComp.PlayOneShot(collisionClip);
                    break;
                case 4:
                    audioComp.PlayOneShot(menuClick);
                    break;
                case 5:
                    audioComp.PlayOneShot(vine);
                    break;
                case 6:
                    audioComp.PlayOneShot(jumpLava);
                    break;
                case 7:
                    audioComp.PlayOneShot(killwall);
                    break;
                case 8:
                    audioComp.PlayOneShot(lava);
                    break;
            }
        }
    }

    //Enable/Disable sound effects
    public void SoundEffectsToggle(bool value)
    {
        if (canChangeSettings)
        {
            // The stored value is flipped on each call rather than read from value or the toggle,
            // and any stored number other than 0 becomes 0.
            if (PlayerPrefs.GetInt("soundEffectsEnabled") == 0)
            {
                PlayerPrefs.SetInt("soundEffectsEnabled", 1);
            }
            else
            {
                PlayerPrefs.SetInt("soundEffectsEnabled", 0);
            }
            soundEffectsEnabled = soundEffectsToggle.isOn;
        }
    }
}
