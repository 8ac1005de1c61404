/*
 * Pauses and resumes play by toggling the pause dialogue and Time.timeScale, and shows an
 * interstitial on each pause.
 */
using UnityEngine;
public class PauseDialogueHandler : MonoBehaviour {
	public GameObject PauseDialogue;
	public GameObject[] Buttons;
	// Use this for initialization
	void Start () {
	
	}
    public void showChartboost()
    {
    }
	public void PauseButtonClicked () {
        PauseDialogue.SetActive (true);
		Time.timeScale = 0;
        IronSource.Agent.showInterstitial();
    }
   
	public void ResumeButtonClicked() {
        AudioListener.volume = 1;
        PauseDialogue.SetActive (false);
		Time.timeScale = 1;
	}
	public void RestartButtonClicked() {
        PauseDialogue.SetActive (false);
		// Time.timeScale carries over to the reloaded scene, so it is restored before the load.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
        

    }
	public void HomeButtonClicked() {
        Time.timeScale = 1;
		PauseDialogue.SetActive (false);
		Application.LoadLevel ("MainMenu");
      

    }
    
}
