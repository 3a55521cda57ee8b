/*
 * Fills one high-score row by writing five already formatted strings into the Text components of
 * its assigned rank, name, score, distance and combo objects.
 */
using UnityEngine;

public class HighScoreScript : MonoBehaviour {
	
	public GameObject rank;
	public GameObject scoreName;
	public GameObject score;
	public GameObject distance;
	public GameObject combo;
		
	public void SetScore (string rank, string name, string score, string distance, string combo) 
	{
		this.rank.GetComponent<UnityEngine.UI.Text>().text = rank;
		this.scoreName.GetComponent<UnityEngine.UI.Text>().text = name;
		this.score.GetComponent<UnityEngine.UI.Text>().text = score;
		this.distance.GetComponent<UnityEngine.UI.Text>().text = distance;
		this.combo.GetComponent<UnityEngine.UI.Text>().text = combo;
	}
}
