/*
 * Defines a high-score record whose natural order puts the highest score first, with combo
 * breaking ties; the manager component beside it has no members.
 */
using UnityEngine;

internal class HighScore : System.IComparable<HighScore>
{
    public HighScore(int id, string name, int score, int distance, int combo)
    {
        ID  = id;
        Name = name;
        Score   = score;
        Distance = distance;
        Combo = combo;
    }
    
    public int ID
    {
        get;
        set;
    }
    
    public string Name
    {
        get;
        set;
    }

	public int Score
	{
		get;
		set;
	}
	
	public int Distance
	{
		get;
		set;
	}
	
	public int Combo
	{
		get;
		set;
	}	
	
    /// <summary>
    /// Only Score and then Combo decide order: 500 sorts before 300, equal scores put the larger
    /// combo first, and 0 means both match.
    /// </summary>
    public int CompareTo(HighScore other)
    {
        if (other.Score < this.Score)
        {
            return -1;
        }
		else if (other.Score > this.Score)
		{
			return 1;
		}
		else if (other.Combo < this.Combo)
		{
			return -1;
		}
		else if (other.Combo > this.Combo)
		{
			return 1;
		}
		else
		{
			return 0;
		}
    }
}

public class HighScoreManager : MonoBehaviour {
}
