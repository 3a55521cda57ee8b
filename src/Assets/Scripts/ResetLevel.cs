/*
 * Reloads the "Game" scene, restores normal time speed, and restarts the music manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetLevel : MonoBehaviour {

    public void Reset()
    {
        SceneManager.LoadScene("Game");
        Time.timeScale = 1;
        GameObject.Find("MusicManager").GetComponent<MusicDestroy>().Restart();
    }
}
