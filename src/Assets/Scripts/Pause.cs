/*
 * Drives the pause menu and the panels that slide over it. Pausing freezes time, shows a dark
 * overlay and slides the menu background; resuming slides it back and restores time only after the
 * slide ends. The settings, leaderboard, credits and death panels rest above the screen and slide
 * down to replace whichever panel is showing, which currentUI tracks. Slides run as coroutines on
 * unscaled time, so they move while timeScale is 0. The shared lerping counter makes the buttons
 * ignore presses until every slide has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour {
	private bool paused = false;
	private bool dead = false;
	/// <summary>
	/// Count of slide coroutines still running; each adds one at its start and removes one at its
	/// end, and the buttons act only when it is 0.
	/// </summary>
	private int lerping = 0;
	/// <summary>
	/// Set once the kill wall has shown. The wall slide has then already moved the menu background
	/// 30 units, so pause slides use 160 instead of 190.
	/// </summary>
	private bool keepwall = false;
	private GameObject pauseUI;
	private GameObject col;

	//Other screen gameobjects
	private GameObject settingsUI;
	private GameObject leaderboardUI;
	private GameObject deathUI;
	private GameObject inGameUI;
	/// <summary>
	/// Parent object of the panel now on screen, or null; Settings, Leaderboard and Credits compare
	/// it with their panel objects.
	/// </summary>
	private GameObject currentUI;
	private GameObject creditsUI;

    public Sprite pauseImg;
    public Sprite playImg;

	private float screenH;
	private float settingsHeight;

    UnityEngine.UI.Image darkScreen;
    SoundEffects audioEffect;
    Animator firewall;

	void Awake(){
        audioEffect = GameObject.Find("Capsule").GetComponent<SoundEffects>();

        screenH = GameObject.Find ("UI").GetComponent<RectTransform> ().rect.height;
		paused = false;
		pauseUI = GameObject.Find ("PauseUI");
		settingsUI = GameObject.Find ("Settings UI");
		// Each panel's first child is parked one screen height up, the place OtherUILerp slides it
		// down from.
		settingsUI.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, screenH);
		print (screenH);
		leaderboardUI = GameObject.Find ("Leaderboard UI");
		leaderboardUI.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, screenH);
		deathUI = GameObject.Find ("DeathUI");
		deathUI.transform.GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, screenH);
		creditsUI = GameObject.Find ("CreditsUI");
		creditsUI.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, screenH);
		col = GameObject.Find ("Collider");
		inGameUI = GameObject.Find ("IngameUI");
        firewall = pauseUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Animator>();
        darkScreen = pauseUI.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
        darkScreen.enabled = false;
    }
	void Start () {
		inGameUI.SetActive (false);
	}

	public void PauseGame(){
		// Presses during any slide are ignored, so the background never starts a slide from a
		// half-moved position.
		if (lerping == 0){
	        if (paused){
                GameObject.Find("PauseButton").GetComponent<UnityEngine.UI.Image>().sprite = pauseImg;
                paused = false;
                // Time stays frozen here; PauseLerp sets timeScale back to 1 and re-enables the
                // collider only once the background has slid back.
                StartCoroutine ("PauseLerp");

			//move settings and leaderboard off screen reset their positions
				leaderboardUI.transform.GetChild(0).transform.localPosition = new Vector3 (0f, screenH, 0f);
				deathUI.transform.GetChild(0).transform.localPosition = new Vector3 (0f, screenH, 0f);
				settingsUI.transform.GetChild(0).transform.localPosition = new Vector3 (0f, screenH, 0f);
				creditsUI.transform.GetChild(0).transform.localPosition = new Vector3 (0f, screenH, 0f);
				currentUI = null;
                //turn off the dark screen

                darkScreen.enabled = false;
	            inGameUI.SetActive(true);
                firewall.enabled = true;
	        }else{
                GameObject.Find("PauseButton").GetComponent<UnityEngine.UI.Image>().sprite = playImg;
                paused = true;
                StartCoroutine ("PauseLerp");
	            Time.timeScale = 0;
	            col.SetActive(false);

                //enable dark screen
                darkScreen.enabled = true;
	            inGameUI.SetActive(false);
                firewall.enabled = false;
	        }
		}
	}
	 
	private IEnumerator PauseLerp(){
		lerping++;
	    GameObject PauseMenuBG = pauseUI.transform.GetChild(1).FindChild("PauseMenuBG").gameObject;
	    Vector3 start = PauseMenuBG.transform.localPosition;
		Vector3 end;
		if (!keepwall){
			if (paused){
				end = start + new Vector3(190,0,0);
			} else{
				end = start + new Vector3(-190,0,0);
			}
		} else {
	   		if (paused){
	        	end = start + new Vector3(160,0,0);
	    	}else{
	        	end = start + new Vector3(-160,0,0);
	    	}
		}
	    // Unscaled time keeps the slide moving while timeScale is 0.
	    float startTime = Time.unscaledTime;
	    float journeyLength = Vector3.Distance(start, end);

	    float speed = 300.0F;

	    // Vector3.Lerp clamps its fraction at 1, so the position lands exactly on end and the loop
	    // stops; at 300 units per second a 190-unit slide takes about 0.63 seconds.
	    while (PauseMenuBG.transform.localPosition != end){
	        float distCovered = (Time.unscaledTime - startTime) * speed;
	        float fracJourney = distCovered / journeyLength;
	        PauseMenuBG.transform.localPosition = Vector3.Lerp(start, end, fracJourney);	
	        yield return null;
	    }
	    if (!paused){
	        Time.timeScale = 1;
	        col.SetActive(true);
	    }
	    lerping--;
	    yield return null;
	}

	private IEnumerator OtherUILerp(GameObject UI){
		lerping++;
		Vector3 start = UI.transform.localPosition;
		Vector3 start2 = Vector3.zero;
		Vector3 end2 = Vector3.zero;
		// The new panel moves down one screen height, from screenH to 0 when Awake parked it,
		// while the current panel's child moves the same distance further down and off screen.
		Vector3 end = start - new Vector3 (0f, screenH, 0f);
		if (currentUI != null) {
			start2 = new Vector3 (0f, currentUI.transform.localPosition.y, 0f);
			end2 = start2 - new Vector3 (0f, screenH, 0f);
		}
        
		float startTime = Time.unscaledTime;
        float journeyLength = Vector3.Distance(start, end);
        float speed = 600.0F;
        // Both slides share fracJourney, so they finish together; with screenH 1080 at 600 units
        // per second this takes 1.8 seconds.
        while (UI.transform.localPosition != end){
            float distCovered = (Time.unscaledTime - startTime) * speed;
            float fracJourney = distCovered / journeyLength;
            UI.transform.localPosition = Vector3.Lerp(start, end, fracJourney);
			if (currentUI != null) {
				currentUI.transform.GetChild(0).transform.localPosition = Vector3.Lerp(start2, end2, fracJourney);
			}
            yield return null;
        }
		if (currentUI != null) {
			//Moves the previous UI off screen
			currentUI.transform.GetChild (0).transform.localPosition = new Vector3 (0f, screenH, 0f);
		}
		// The parent is stored, not the sliding child, so the button checks can compare it with
		// the panel objects.
		currentUI = UI.transform.parent.gameObject;
        lerping--;
		yield return null;
	}


	//UI Buttons

	public void Settings(){
		if (lerping == 0 && currentUI != settingsUI) {
			StartCoroutine ("OtherUILerp", settingsUI.transform.GetChild (0).gameObject);
		}
	}
	public void Leaderboard(){
		if (lerping == 0 && currentUI != leaderboardUI) {
			StartCoroutine ("OtherUILerp", leaderboardUI.transform.GetChild (0).gameObject);
		}
	}
	public void Credits(){
		if (lerping == 0 && currentUI != creditsUI) {
			StartCoroutine ("OtherUILerp", creditsUI.transform.GetChild (0).gameObject);
		}
	}
	/// <summary>
	/// Zeroes the flags SpawnController reads to insert tutorial chunks, then reloads the scene;
	/// timeScale is global and survives the load, so it is set back to 1.
	/// </summary>
	public void ResetTutorials(){
		PlayerPrefs.SetInt ("JumpTutorial", 0);
		PlayerPrefs.SetInt ("DuckTutorial", 0);
		PlayerPrefs.SetInt ("GeyserTutorial", 0);
		PlayerPrefs.SetInt ("SaveFriendTutorial", 0);
		SceneManager.LoadScene ("Game");
		Time.timeScale = 1;
		GameObject.Find ("MusicManager").GetComponent<MusicDestroy> ().Restart();
	}
	public void ShowDeathUI(){
		StartCoroutine ("DeathWait");
	}
	private IEnumerator DeathWait(){
		// Real-time wait, so the 1.25 seconds pass whatever timeScale is.
		yield return new WaitForSecondsRealtime (1.25f);
		Time.timeScale = 0f;
		paused = true;
		pauseUI.SetActive (true);
		darkScreen.enabled = true;
		// The pause slide and the death panel slide run together, and buttons stay locked until
		// both end.
		StartCoroutine ("PauseLerp");
	    Time.timeScale = 0;
	    col.SetActive(false);
		StartCoroutine ("OtherUILerp", deathUI.transform.GetChild(0).gameObject);
		int score = inGameUI.GetComponent<IngameUIManager>().score;
		int distance = GameObject.Find("Player").GetComponent<Camera_Movement>().distanceTravelled;
		GameObject.Find("MaxMultiText").GetComponent<UnityEngine.UI.Text>().text = "Max Combo: " + inGameUI.GetComponent<IngameUIManager>().maxMulti.ToString();
		// The n0 format adds group separators and drops decimals, so 12345 shows as 12,345 in an
		// English culture.
		deathUI.transform.GetChild(0).FindChild("Score").GetComponent<UnityEngine.UI.Text>().text = "Score: " + score.ToString("n0");
		deathUI.transform.GetChild(0).FindChild("Distance").GetComponent<UnityEngine.UI.Text>().text = "Distance: " + distance.ToString("n0") + "m";
		inGameUI.SetActive(false);
		GetComponent<GooglePlayManagement> ().UpdateScore (score, distance);
		yield return null;
	}

	public void ShowInGameUI(){
		inGameUI.SetActive (true);
	}

	public void ShowKillWall(){
		StartCoroutine ("WallAppear");
		keepwall = true;
	}

    //Play UI Menu button SFX
    public void MenuButtonClick()
    {
        audioEffect.PlaySoundEffect(4);
    }

	private IEnumerator WallAppear (){
		lerping++;
		GameObject PauseMenuBG = pauseUI.transform.GetChild(1).FindChild("PauseMenuBG").gameObject;
		Vector3 start = PauseMenuBG.transform.localPosition;
		// Shifts the background 30 units right at 100 units per second, about 0.3 seconds;
		// PauseLerp takes this 30 off its 190.
		Vector3 end = start + new Vector3(30,0,0);
		float startTime = Time.unscaledTime;
		float journeyLength = Vector3.Distance(start, end);

		float speed = 100.0F;

		while (PauseMenuBG.transform.localPosition != end){
			float distCovered = (Time.unscaledTime - startTime) * speed;
			float fracJourney = distCovered / journeyLength;
			PauseMenuBG.transform.localPosition = Vector3.Lerp(start, end, fracJourney);	
			yield return null;
		}
		lerping--;
		yield return null;
	}
}
