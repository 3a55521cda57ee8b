/*
 * Links the sign-in button and leaderboards to Google Play Games. It keeps the button label
 * matching the sign-in state and signs in or out on press. When signed in, it reports score and
 * distance to two leaderboards and opens their views. Awake finds the label before Start sets its
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class GooglePlayManagement : MonoBehaviour {

    private string distanceLB = "YOUR_DISTANCE_LEADERBOARD_ID";
    private string scoreLB = "YOUR_SCORE_LEADERBOARD_ID";
    private Text signInButton;

    void Awake()
    {
        // The label is the first child of "LogInOutButton".
        signInButton = GameObject.Find("LogInOutButton").transform.GetChild(0).GetComponent<Text>();
    }

    void Start()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            signInButton.text = "Sign In";
        }
        else
            signInButton.text = "Sign Out";

    }

    public void LogInOrOut()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            LogIn();
        }
        else
        {
            SignOut();
            signInButton.text = "Sign In";
        }
    }

    void LogIn()
    {
        // Authentication finishes in the callback; only success changes the label, and failure
        // leaves "Sign In".
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                //Log in successful
                Debug.Log("logged in");
                signInButton.text = "Sign Out";
            }
            else
            {
                // If log in fails
                Debug.Log("failed to log in");
            }
        });
    }

    void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void UpdateScore(int score, int distance)
    {
        // Does nothing when signed out; results returned to the callbacks are ignored.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            Social.ReportScore(score, scoreLB, (bool success) => {
                //Score Update Success
            });
            Social.ReportScore(distance, distanceLB, (bool success) => {
                // Distance Update Success
            });
        }
    }

    public void ShowScoreLB()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(scoreLB);
    }

    public void ShowDistanceLB()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(distanceLB);
    }
}
