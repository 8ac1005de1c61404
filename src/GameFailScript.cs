/*
 * Ends the run when an object tagged Player enters this trigger by handing off to
 * GamePlayScript.ShowGameOver, and handles the fail screen's home and restart buttons.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameFailScript : MonoBehaviour {
    bool canFail;
    public Text Reward;
    // Use this for initialization
    void Start () {
        Reward.text = "" + 0;
        canFail= true;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && canFail== true) {
                // Cleared before the call so that further contacts from the player cannot start
                // the game-over sequence a second time.
                canFail = false;
                FindObjectOfType<GamePlayScript> ().ShowGameOver ();
        }
    }
    public void HomeButtonClicked() {
        Application.LoadLevel("MainMenu");
        IronSource.Agent.showInterstitial();
    }

    public void RestartButtonClicked() {
        Application.LoadLevel(Application.loadedLevel);
    }
	void showGameFail()
	{
		FindObjectOfType<GamePlayScript> ().ShowGameOver ();

	}
	public void GameOverAD()
	{
		Invoke ("showGameFail", 0.7f);
	}
}
