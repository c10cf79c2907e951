/*
 * Counts down a per-level time limit once per second and reports failure to UIController when it
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	int t;
	int currentLevel;
	public Text txt;
	public GameObject UIController;

	void Start () {
		currentLevel = PlayerPrefs.GetInt ("LevelSelected", 1);
		if(currentLevel == 1 || currentLevel == 2){
			// Levels 1–2 get 120 seconds, levels 3–5 get 220, and levels 6–10 get 280.
			t = 120;
		}
		else if(currentLevel == 3 || currentLevel == 4 || currentLevel == 5){
			t = 220;
		}
		else if(currentLevel == 6 || currentLevel == 7 || currentLevel == 8
			|| currentLevel == 9 || currentLevel == 10){
			t = 280;
		}
		InvokeRepeating ("timer", 1f, 1f);
	}

	void timer(){
		if (gameObject.activeSelf == true) {
			// The count drops only while this object is active, and PickCharacter and Picked
			// switch it off and on around boarding.
			t--;
		}
		// For example, t of 125 shows 2:05.
		txt.text = (t / 60).ToString () + ":" + (t % 60).ToString ("00");
		if (t <= 0) {
			txt.text = "0 : 0";
			print ("gameover");
			UIController.GetComponent<UIController> ().levelFailed ();
			CancelInvoke ("timer");
		}
	}
}
