/*
 * Runs a vehicle-picker screen that shows one of six vehicle objects at a time, steps through them
 * with arrow buttons, lets the player buy locked ones with saved cash, and stores the chosen one
 * before loading the level-selection scene. Start loads the saved cash and the unlock flags into
 * fields. The arrow handlers swap the visible vehicle and set the lock overlay and price text.
 * Update then shows or hides the arrow, select and video buttons every frame from vehicleNumber
 * and the lock overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectionHandler : MonoBehaviour {
	int right;
	int left;
	/// <summary>
	/// Current position, 1 to 6; position n shows vehicles[n - 1], so Left from 1 shows vehicles[1]
	/// and then becomes 2.
	/// </summary>
	int vehicleNumber;
	int SelectedVehicle;
	int totalBusLocks;
	/// <summary>
	/// Holds 1 once bus 2 is unlocked; read from and written to the PlayerPrefs key "Bus2UnLocked",
	/// which reads as 0 (locked) when never saved. The other busNLock fields work the same way.
	/// </summary>
	int bus2Lock;
	int bus3Lock;
	int bus4Lock;
	int bus5Lock;
	int bus6Lock;

	public GameObject[] vehicles;
	public GameObject[] BusLocks;
	/// <summary>
	/// Overlay shown for a locked vehicle; while it is active, Update hides Select, so only
	/// unlocked vehicles can be chosen.
	/// </summary>
	public GameObject Lock;
	public GameObject Select;

	public GameObject VideoButton;

	//right and left buttons
	public GameObject rightButton;
	public GameObject leftButton;

	public int Bus2Price;
	public int Bus3Price;
	public int Bus4Price;
	public int Bus5Price;
	public int Bus6Price;

	public Text buspriceText;
	public Text userCash;
	int currentCash;

	void Awake(){

	}
	// Use this for initialization
	void Start () {
	
		buspriceText.text = "";
		Time.timeScale = 1;

		// PlayerPrefs.GetInt returns 0 if the key was never saved, so a new player starts with 0
		// cash.
		currentCash = PlayerPrefs.GetInt ("UserCash");
		userCash.text = "" + currentCash;

		vehicleNumber = 1;

		//again hide all vehicles because when the player comes here from gameOver menu , previously selected car is showing
		HideVehicles ();
		// Matches vehicleNumber = 1, the first vehicle, which has no lock flag and is always
		// selectable.
		vehicles [0].SetActive (true); 

		//check whether each bus is unlocked or not

		bus2Lock = PlayerPrefs.GetInt ("Bus2UnLocked");
		bus3Lock = PlayerPrefs.GetInt ("Bus3UnLocked");
		bus4Lock = PlayerPrefs.GetInt ("Bus4UnLocked");
		bus5Lock = PlayerPrefs.GetInt ("Bus5UnLocked");
		bus6Lock = PlayerPrefs.GetInt ("Bus6UnLocked");
	}

	// Update is called once per frame
	void Update () {

		// The right arrow is hidden at 1 and the left arrow at 6, so the arrows never take the
		// counter past either end.
		if (vehicleNumber == 1) {
			//to deactive the right arrow
			rightButton.SetActive (false);
			// Vehicle 1 has no price, so the lock is forced off here every frame.
			Lock.SetActive (false);

		} else {
			rightButton.SetActive (true);
		}

		if (vehicleNumber == 6) {
			//to deactive the left arrow
			leftButton.SetActive (false);
		} else {
			leftButton.SetActive (true);
		}
			

		if (Lock.activeInHierarchy) {
			//to deactive the select button
			Select.SetActive (false);

		} else {
			Select.SetActive (true);
		}

		if (IronSource.Agent.isRewardedVideoAvailable ()) {
			VideoButton.SetActive (true);

		} else {
			VideoButton.SetActive (false);
		}

	}

	//Selecting the vehicle by pressing this button
	public void SelectButtonClicked(){
		// Saves the 1-based position, not the array index.
		PlayerPrefs.SetInt ("SelectedVehicle", vehicleNumber);
		SelectedVehicle = PlayerPrefs.GetInt ("SelectedVehicle");
		
		Application.LoadLevel ("LevelSelection");
	}

	public void UnlockButtonClicked(){
		int Cash = PlayerPrefs.GetInt ("UserCash");
		// Buys only the vehicle on screen, and only if it is still locked and affordable. For
		// example, with 1000 cash, vehicleNumber 3, bus3Lock 0 and Bus3Price 800, bus3Lock becomes
		// 1 and cash drops to 200. If any check fails, including vehicleNumber 1, the else branch
		// returns with nothing changed.
		if (vehicleNumber == 2 && bus2Lock != 1 && Cash >= Bus2Price) {
			bus2Lock = 1;
			Cash = Cash - Bus2Price;
		} else if (vehicleNumber == 3 && bus3Lock != 1 && Cash >= Bus3Price) {
			bus3Lock = 1;
			Cash = Cash - Bus3Price;
		} else if (vehicleNumber == 4 && bus4Lock != 1 && Cash >= Bus4Price) {
			bus4Lock = 1;
			Cash = Cash - Bus4Price;
		} else if (vehicleNumber == 5 && bus5Lock != 1 && Cash >= Bus5Price) {
			bus5Lock = 1;
			Cash = Cash - Bus5Price;
		} else if (vehicleNumber == 6 && bus6Lock != 1 && Cash >= Bus6Price) {
			bus6Lock = 1;
			Cash = Cash - Bus6Price;
		} else {
			return;
		}
		PlayerPrefs.SetInt ("UserCash", Cash);
		// Builds the key from the position, e.g. "Bus3UnLocked", so the unlock is read back by
		// Start next time.
		PlayerPrefs.SetInt ("Bus" + vehicleNumber + "UnLocked", 1);
		Lock.SetActive (false);
		buspriceText.text = "";
		userCash.text = "" + Cash;
	}

	public void VideoButtonClicked(){
		// Falls back to the cash read at Start if the key is missing, then adds a flat 500 and
		// saves it.
		int Cash = PlayerPrefs.GetInt ("UserCash", currentCash);
		Cash = Cash + 500;
		PlayerPrefs.SetInt ("UserCash", Cash);
		// The label is refreshed from the saved value, so it matches what was just written.
		userCash.text = "" + PlayerPrefs.GetInt ("UserCash");
	}

	public void showRewardedvideo(){
	
		IronSource.Agent.showRewardedVideo ();
	}

	public void BackButtonClicked(){
		IronSource.Agent.showInterstitial ();
		Application.LoadLevel ("MainMenu");
	}

	#region Arrow Button Methods

	public void RightButtonClicked(){

		// At 1 the shown vehicle stays as it is; the counter only wraps to 6 below.
		if (vehicleNumber == 1) {
			
			print (vehicleNumber);

		} else if (vehicleNumber == 2) {
			// Each branch shows the vehicle one position lower, vehicles[vehicleNumber - 2], and
			// sets the lock from that vehicle's flag before the counter is decremented.
			print (vehicleNumber);
			HideVehicles ();
			vehicles [0].SetActive (true);
			Lock.SetActive (false);
			buspriceText.text = "";

		} else if (vehicleNumber == 3) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [1].SetActive (true);

			if (bus2Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";

			} else {
				Lock.SetActive (true);
				buspriceText.text = "" + Bus2Price + "Cash";
			}
		} else if (vehicleNumber == 4) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [2].SetActive (true);

			if (bus3Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";
			} else {
				buspriceText.text = "" + Bus3Price + "Cash";
				Lock.SetActive (true);
			}
		} else if (vehicleNumber == 5) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [3].SetActive (true);
			if (bus4Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";
			} else {
				buspriceText.text = "" + Bus4Price + "Cash";
				Lock.SetActive (true);
			}
		} else if (vehicleNumber == 6) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [4].SetActive (true);

			if (bus5Lock == 1) {
				buspriceText.text = "";
				Lock.SetActive (false);
			} else {
				buspriceText.text = "" + Bus5Price + "Cash";
				Lock.SetActive (true);
			}
		}

		if (vehicleNumber == 1) {
			vehicleNumber = 6;
		} else {
			vehicleNumber--; 
		}
	}

	public void LeftButtonClicked(){
		// Each branch shows the vehicle one position higher, vehicles[vehicleNumber], and uses
		// that vehicle's flag and price before the counter is incremented.
		if (vehicleNumber == 1) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [1].SetActive (true);
		
			if (bus2Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";

			} else {
				buspriceText.text = "" + Bus2Price + "Cash";
				Lock.SetActive (true);
			}

		} else if (vehicleNumber == 2) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [2].SetActive (true);

			if (bus3Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";

			} else {
				Lock.SetActive (true);
				buspriceText.text = "" + Bus3Price + "Cash";
			}

		} else if (vehicleNumber == 3) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [3].SetActive (true);

			if (bus4Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";

			} else {
				Lock.SetActive (true);
				buspriceText.text = "" + Bus4Price + "Cash";
			}

		} else if (vehicleNumber == 4) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [4].SetActive (true);

			if (bus5Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";

			} else {
				Lock.SetActive (true);
				buspriceText.text = "" + Bus5Price + "Cash";
			}

		} else if (vehicleNumber == 5) {
			print (vehicleNumber);
			HideVehicles ();
			vehicles [5].SetActive (true);
		
			if (bus6Lock == 1) {
				Lock.SetActive (false);
				buspriceText.text = "";
			} else {
				Lock.SetActive (true);
				buspriceText.text = "" + Bus6Price + "Cash";
			}

		} else if (vehicleNumber == 6) {
			print (vehicleNumber);

		}

		// At 6 the counter wraps back to 1 without changing the shown vehicle.
		if (vehicleNumber == 6) {
			print (vehicleNumber);
			vehicleNumber = 1;
			print (vehicleNumber);

		} else {
			vehicleNumber++;
		}
	}

	/// <summary>
	/// Deactivates every entry, so callers can then activate exactly one.
	/// </summary>
	void HideVehicles(){
		foreach (GameObject vehicle in vehicles) {
			vehicle.SetActive (false);
		}
	}

	#endregion
}
