/*
 * Runs one level. Awake spawns the level's scenery from Resources, Start freezes time behind the
 * objective dialogue, and OkButtonClicked unfreezes it and starts a one-second countdown. The
 * level ends through ShowGameComplete or ShowGameOver. Each of these hides the controls and chains
 * delayed Invokes that show a wait panel, then the result dialogue and an interstitial ad.
 * Completion saves the level unlock, the cash and any bus unlock to PlayerPrefs. Because Invoke
 * follows scaled time, these chains only advance while Time.timeScale is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
public class GamePlayScript : MonoBehaviour {
   
	public GameObject[] Buttons;
	public GameObject ObjectiveDialogue;
	public GameObject CompleteDialogue;
	public GameObject FailedDialogue;
    public AudioSource gameplaysound;
    public AudioSource gamecompsound;
    public GameObject CompleteImag;
   
	public GameObject FailedImg;
	int selectedVehicle;
	GameObject Vehicles;
	GameObject ActiveVehicle;
	int currentLevel;
   
	public float Timer = 0;
	public Text TimeText;
    public static bool isGameStarted;
	public GameObject PleaseWait;
    public static bool isBus2Unlocked;

    public static bool isBus3Unlocked;
    public static bool isBus4Unlocked;
    public static bool isBus5Unlocked;
    public static bool isBus6Unlocked;

	void Awake()
	{

        int currenlev = PlayerPrefs.GetInt("CurrentLevel");

        // A missing CurrentLevel reads as 0 and lands here. Levels 5, 8 and 10 use Terrain1, and
        // every other level from 6 up uses Terrain2.
        if (currenlev < 5)
        {
            Instantiate(Resources.Load("Level"));
        }
        else if (currenlev == 5 || currenlev == 8 || currenlev == 10)
        {
            Instantiate(Resources.Load("Terrain1"));
        }
        else
        {
            Instantiate(Resources.Load("Terrain2"));
        }

	}
	// Use this for initialization
	void Start () {
		FinalPositionScript.current_No_Of_Parking = 0;

        isGameStarted = false;
		currentLevel = PlayerPrefs.GetInt ("CurrentLevel");
		foreach(GameObject button in Buttons) {
			button.SetActive(false);
		}
		// Time stays frozen until OkButtonClicked. The text shows the inspector-set Timer as
		// mm:ss, so 125 gives 02:05.
		Time.timeScale = 0;
		TimeText.text =  ((int)(Timer / 60)).ToString("00") + ":" + ((Timer % 60)).ToString("00");
		
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {

                FindObjectOfType<PauseDialogueHandler>().PauseButtonClicked();
            }
        }
    }

	void Countdown(){
		// Runs once per second of scaled time. Reaching exactly 0 stops the repeat and starts the
		// game-over sequence.
		Timer--;
		if (Timer == 0) {
			CancelInvoke("Countdown");
			ShowGameOver ();
			print ("Time Ended");
		}
		if (Timer >= 60) {
			TimeText.text = ((int)(Timer / 60)).ToString ("00") + ":" + (Timer % 60).ToString ("00");
		} 

		else if (Timer < 60) {
		
			TimeText.text = "00:" + (Timer % 60).ToString ("00");
		}
	
	}
	public void OkButtonClicked() {
		Time.timeScale = 1;
        isGameStarted = true;
        
        

        if (isGameStarted == true)
        {
            // The first tick comes almost at once, so Timer drops by one as soon as play begins.
            InvokeRepeating("Countdown", 0.0001f, 1.0f);
        }

        ShowAllButtons();
        ObjectiveDialogue.SetActive (false);
	}

    public void ShowGameComplete()
    {
        CancelInvoke("Countdown");
        gameplaysound.Stop();
        gamecompsound.Play();
        CompleteImag.SetActive(true);
        HideAllButtons();
        int level = PlayerPrefs.GetInt("CurrentLevel", 1);
        int totalLocks = PlayerPrefs.GetInt("totalLocks", 1);
        // Only clearing the furthest unlocked level opens the next one. Level 3 with totalLocks 3
        // stores 4, while replaying level 2 leaves the count unchanged. Level 3 also pays 1500
        // cash.
        if (level == totalLocks)
        {
            totalLocks++;
            PlayerPrefs.SetInt("totalLocks", totalLocks);
        }
        UserCash(500 * level);
        UnlockBus();
        Invoke("showPleaseWaitGameComplete", 1.5f);
		
      
    }
	void showPleaseWaitGameComplete()
	{
		PleaseWait.SetActive (true);
		Invoke("GameCompleteAD",1f);
	}
	public void GameCompleteAD()
	{
        PleaseWait.SetActive (false);
		CompleteImag.SetActive (false);
		CompleteDialogue.SetActive (true);
		Time.timeScale = 0;
        IronSource.Agent.showInterstitial();
    }

    public void GameOverAD()
    {
        PleaseWait.SetActive (false);
        FailedDialogue.SetActive(true);
        FailedImg.SetActive(false);
        Time.timeScale = 0;
        IronSource.Agent.showInterstitial();
    }
	void showPleaseWaitGameOver()
	{
		PleaseWait.SetActive (true);
		Invoke("GameOverAD",1f);
	}
	public void ShowGameOver(){
		
        FailedImg.SetActive(true);
        gameplaysound.Stop();
        gamecompsound.Play();
        HideAllButtons();
        // Two one-second delays follow: first the wait panel, then GameOverAD with the failed
        // dialogue.
        Invoke("showPleaseWaitGameOver",1f);
		
	}
    public void showChartboost()
    {
    }
	void UserCash(int Reward)
	{
		int previosCash = PlayerPrefs.GetInt ("UserCash");
		
		int currentCash =  previosCash + Reward;
		
		PlayerPrefs.SetInt ("UserCash", currentCash);
	}
	void ShowAllButtons() {
        foreach (GameObject button in Buttons)
        {
            button.SetActive(true);
        }
        // Every button is enabled first, then the Controls setting chooses among the first three
        // entries. A value of 1 shows entries 0 and 1, 2 shows only entry 2, and 3 shows none of
        // them. Entries past index 2 stay active. Buttons needs at least three entries.
        int controls = PlayerPrefs.GetInt("Controls", 1);
        if (controls == 1)
        {
            Buttons[0].SetActive(true);
            Buttons[1].SetActive(true);
            Buttons[2].SetActive(false);
        }
        if (controls == 2)
        {
            Buttons[0].SetActive(false);
            Buttons[1].SetActive(false);
            Buttons[2].SetActive(true);
        }
        if (controls == 3)
        {
            Buttons[0].SetActive(false);
            Buttons[1].SetActive(false);
            Buttons[2].SetActive(false);
        }
    }
	void HideAllButtons() {
		foreach(GameObject button in Buttons) {
			button.SetActive(false);
		}
	}
	public void UnlockBus()
	{
		// Uses the currentLevel read in Start. The else-if chain unlocks at most one bus per call,
		// mapping levels 2, 4, 6, 8 and 10 to buses 2 through 6. The static flags survive scene
		// loads within a session.
		if (isBus2Unlocked == false && currentLevel == 2) {
			
			isBus2Unlocked = true;
			PlayerPrefs.SetInt ("Bus2UnLocked", 1);
		}
		else if (isBus3Unlocked == false && currentLevel == 4) {
			
			isBus3Unlocked = true;
			PlayerPrefs.SetInt ("Bus3UnLocked", 1);
		}

		else if (isBus4Unlocked == false && currentLevel == 6) {
			
			isBus4Unlocked = true;
			PlayerPrefs.SetInt ("Bus4UnLocked", 1);
		}
		else if (isBus5Unlocked == false && currentLevel == 8) {
			
			isBus5Unlocked = true;
			PlayerPrefs.SetInt ("Bus5UnLocked", 1);
		}
		else if (isBus6Unlocked == false && currentLevel == 10) {
			
			isBus6Unlocked = true;
			PlayerPrefs.SetInt ("Bus6UnLocked", 1);
		}
	}
}
