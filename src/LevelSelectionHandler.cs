/*
 * Shows the level grid with levels beyond the saved totalLocks count still locked. When a level is
 * picked, it stores CurrentLevel and loads the scene named Level plus that number after an ad.
 */
using UnityEngine;
public class LevelSelectionHandler : MonoBehaviour {
	public GameObject[] locks;
	public GameObject Loading;
	private int totalLocks;
	// Use this for initialization
	void Start () {
		totalLocks = PlayerPrefs.GetInt ("totalLocks", 1);
		// Locks every level, then opens the first totalLocks. locks needs 13 entries.
		for (int i = 0; i < 13; i++) {
			locks [i].SetActive (true);
		}
		for (int j = 0; j < totalLocks && j < locks.Length; j++) {
			locks [j].SetActive (false);
		}
		// Resets the freeze left by gameplay scenes so that the Invoke delays below can fire.
		Time.timeScale = 1;
	}
    public void BackButtonClicked()
    {
        Application.LoadLevel("VehicleSelection");
        IronSource.Agent.showInterstitial();
    }
    public void LevelButtonClicked(int Level_No) {
        PlayerPrefs.SetInt("CurrentLevel", Level_No);
        Loading.SetActive(true);
        Invoke("LoadAd", 1.0f);
       

    }
    void LoadAd()
    {
        // The scene loads one second after the ad call, so Level_No 3 loads scene Level3.
        Invoke("LoadLevel", 1f);
        IronSource.Agent.showInterstitial();
    }

    void LoadLevel()
    {
        int refrence = PlayerPrefs.GetInt("CurrentLevel");
        Application.LoadLevel("Level" + refrence);
    }
}
