using UnityEngine;
public class FinalPositionScript : MonoBehaviour {
    public static int current_No_Of_Parking;
    // The level's final parking position: the player's bus parking here completes the level once.
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && current_No_Of_Parking == 0) {
                current_No_Of_Parking++;
                FindObjectOfType<GamePlayScript> ().ShowGameComplete ();
        }
    }
}
