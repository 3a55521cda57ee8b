/*
 * Runs the intro: a studio logo for waitTime seconds, then story pages that advance on a tap or a
 * timeout, then sign-in and async loading of the Game scene. Page 1 shows the first story object's
 * child and fades the logo. Pages 2 and 3 each slide that object 800 units left, and page 4 starts
 * loading. Later pages do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Introduction : MonoBehaviour 
{
	public float waitTime;
	public Sprite story;
	public GameObject [] storySprites;
	public Image studioLogo;
	public Text textObj;
	public Texture2D emptyProgressBar;
	public Texture2D fullProgressBar;
	private int currentPage;
	public float timer;
	private GameObject currentUI;
	private AsyncOperation async = null;

	void Start () 
	{
		PlayGamesPlatform.Activate ();
		currentPage = 0;
		Input.multiTouchEnabled = false;
		timer = 0;
		storySprites [0].transform.GetChild (0).gameObject.SetActive (false);
	}
	
	void Update  () 
	{			
		timer += Time.deltaTime;

		if (currentPage != 0)
		{
			if (Input.GetMouseButtonDown(0) || timer > waitTime)
			{
				currentPage++;
				timer = 0;

				if (currentPage < 4)
				{
					StartCoroutine("LerpStory", storySprites[0]);
				}
				if (currentPage == 4)
				{
					textObj.text = "Loading";
					if (LogIn())
					{
						StartCoroutine("LoadLevel","Game");
					}
				}
			}
		}
		if (currentPage == 0 && timer > waitTime) 
		{
			currentPage++;
			timer = 0;

			if (currentPage == 1)
			{
				storySprites[0].transform.GetChild(0).gameObject.SetActive(true);
				studioLogo.CrossFadeAlpha(0, 1.5f, true);
			}
		}
	}
	
	/// <summary>
	/// Moves from the current position, so each call adds another 800 units; at 600 units per
	/// second of unscaled time this takes about 1.33 seconds, and Lerp clamps at the end so the
	/// loop stops.
	/// </summary>
	IEnumerator LerpStory(GameObject obj)
	{
		Vector3 start = obj.transform.localPosition;
		Vector3 end = start - new Vector3 (800, 0, 0);
		float startTime = Time.unscaledTime;			
		float journeyLength = Vector3.Distance(start, end);
		float speed = 600;
		
		while (obj.transform.localPosition != end)
		{
			float distCovered = (Time.unscaledTime - startTime) * speed;
			float fracJourney = distCovered / journeyLength;
			obj.transform.localPosition = Vector3.Lerp (start, end, fracJourney);		
			yield return null;
		}
		yield return null;
	}

	IEnumerator LoadLevel(string levelname) 
	{
		async = SceneManager.LoadSceneAsync (levelname);
		yield return async;
	}

	/// <summary>
	/// Returns true at once; the sign-in result only reaches the log.
	/// </summary>
	public bool LogIn()
	{
		Social.localUser.Authenticate ((bool success) => 
		                               {
			if (success) 
			{
				Debug.Log ("logged in");
			} 
			else 
			{
				Debug.Log ("failed to log in");
			}
		});
		return true;
	}
}
