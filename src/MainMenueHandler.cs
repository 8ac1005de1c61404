/*
 * Drives the main menu. On load it spawns Terrain1 as a backdrop, starts the StartApp SDK and
 * shows an IronSource banner. Menu buttons then lead to scene loads, store pages, the exit
 * dialogue and quitting.
 */
using UnityEngine;
using StartApp;
public class MainMenueHandler : MonoBehaviour {
    public GameObject[] buttons;
    public GameObject RateDialogue;
    public GameObject ExitDialogue;
    public GameObject privacypolicy;
    private void Awake()
    {
        Instantiate(Resources.Load("Terrain1"));
        StartAppWrapper.init();

        // FirstTime reads 0 until it is set, so the privacy panel appears only on the first
        // launch.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            privacypolicy.SetActive(true);
            PlayerPrefs.SetInt("FirstTime", 1);
        }
        IronSource.Agent.displayBanner();
    }
    public void PrivacyClicked()
    {
        Application.OpenURL("https://docs.example/sample-studio/privacy-policy");
    }

	
	void Start () {
        RateDialogue.SetActive(false);
        StartAppWrapper.showSplash();
        
        
        // Unfreezes time, since the gameplay and pause screens leave it at 0 and that setting
        // carries across scene loads.
        Time.timeScale = 1;
	}
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {


                ExitButtonClicked();
            }
        }
    }
	public void PlayButtonClicked () {
	
		Application.LoadLevel ("VehicleSelection");

	}
	public void RateUsButtonClicked (string packageName) {

		// Android opens the store app through its market scheme, while other platforms use the
		// store's web page.
		if (Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("market://details?id=" + packageName);
		} else {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
		}
	}
    public void MoreButtonClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }


	public void NoButtonClicked() {
		ExitDialogue.SetActive (false);

	}
	public void ExitButtonClicked() {
		ExitDialogue.SetActive (true);
        IronSource.Agent.showInterstitial();
	}
	public void YesButtonClicked() {
		Application.Quit();
	}

}
