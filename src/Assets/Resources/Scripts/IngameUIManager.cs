/*
 * Tracks the pickup streak and the score, shows the total on screen, and shows a fading combo
 * popup at every comboMulti-th pickup in a streak.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameUIManager : MonoBehaviour 
{
	public float fadeTime;
	public int miniScore;
	public int superScore;
	public int maxMulti;
	public int score;
	public int comboMulti;
	private Text scorePointsText;
	private Text comboPop;
	private Text comboText; 
	public int pickupCount;
	private GameObject comboUI;

	// Initialisation
	void Start () 
	{
		maxMulti = 0;
		score = 0;
		pickupCount = 0;
		scorePointsText = transform.FindChild("ScoreText").GetChild(0).GetComponent<Text>();
		comboUI = transform.FindChild("Combo UI").gameObject;
		comboPop = comboUI.transform.GetChild(0).GetComponent<Text>();
		comboText = comboPop.transform.GetChild(0).GetComponent<Text>();
		comboUI.SetActive(false);
	}

	/// <summary>
	/// Each pickup raises the streak and adds its base points times the streak: with miniScore 10,
	/// the third pickup adds 30.
	/// </summary>
	public void IncreaseMulti(bool super)
	{
		pickupCount++;
		Debug.Log (pickupCount);
		if (pickupCount > maxMulti)
		{
			maxMulti = pickupCount;
		}

		if (!super)
		{
			score += miniScore * pickupCount;
		}
		else
		{
			score += superScore * pickupCount;
		}

		scorePointsText.text = score.ToString("n0");
		
		// comboMulti must not be zero, or the modulo throws.
		if (pickupCount % comboMulti == 0)
		{
			comboPop.text = pickupCount.ToString();
			comboUI.SetActive(true);
			comboPop.CrossFadeAlpha(0, fadeTime, true);
			comboText.CrossFadeAlpha(0, fadeTime, true);
		}
		
		// After an earlier fade has fully finished, hide the popup and restore its alpha for the
		// next combo.
		if (comboPop.GetComponent<CanvasRenderer>().GetAlpha() == 0)
		{
			comboUI.SetActive(false);
			comboPop.CrossFadeAlpha(1, 0.1f, true);
			comboText.CrossFadeAlpha(1, 0.1f, true);
		}
		
	}

	/// <summary>
	/// Ends the streak but keeps the score.
	/// </summary>
	public void ResetCombo()
	{
		pickupCount = 0;
	}

	public void ResetScore()
	{
		maxMulti = 0;
		score	 = 0;
		pickupCount = 0;
		scorePointsText.text = "0";
	}
}
