/*
 * Sets up a gameplay scene from saved preferences and tracks passenger progress. Awake applies the
 * weather's skybox and ambient light. Start reads the chosen level, derives how many passengers
 * must be delivered, activates that level's root and places the car at its first child. EndPoint
 * and Picked increment the counters. Update redraws the counter text every frame and, the first
 * time the drop count equals the total, unlocks the next level and starts UIController's
 * completion coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	int LevelNum;
	int LevelsUnlock;
	public GameObject[] levels;
	public GameObject car;
	public GameObject startPoint;
	public GameObject UIController;

	public int totalCharacters;
	public int pickedCharacters;
	public int droppedCharacters;
	bool picked;

	public GameObject[] points;
	public GameObject timer;

	public Text passengerLeft;

	public GameObject RainObjs;
	public GameObject RainObjs1;

	bool LevelComp;

	public Material night;
	public Material day;

	void Awake(){
		// Weather 0 is day, 1 is night, and 2 is night with the rain objects; any other value
		// leaves the scene defaults.
		if(PlayerPrefs.GetInt ("SelectedWeather",0) == 0){
			RenderSettings.skybox = day;
			RenderSettings.ambientLight= new Color(1f,1f,1f);	
		}
		else if(PlayerPrefs.GetInt ("SelectedWeather",0) == 1){
			RenderSettings.skybox = night;
			RenderSettings.ambientLight= new Color(0.6f,0.6f,0.6f);	
		}
		else if(PlayerPrefs.GetInt ("SelectedWeather",0) == 2){
			RenderSettings.skybox = night;
			RenderSettings.ambientLight= new Color(0.55f,0.55f,0.55f);	
			RainObjs.SetActive (true);
			RainObjs1.SetActive (true);
		}
	}
	void Start () {
		LevelNum = PlayerPrefs.GetInt ("LevelSelected", 1);

		// Levels pair up: levels 1–2 need 2 passengers, rising to 6 for levels 9–10; a level
		// outside 1–10 keeps the inspector's totalCharacters.
		if(LevelNum == 1 || LevelNum == 2){
			totalCharacters = 2;
		}
		else if(LevelNum == 3 || LevelNum == 4){
			totalCharacters = 3;
		}
		else if(LevelNum == 5 || LevelNum == 6){
			totalCharacters = 4;
		}
		else if(LevelNum == 7 || LevelNum == 8){
			totalCharacters = 5;
		}
		if(LevelNum == 9 || LevelNum == 10){
			totalCharacters = 6;
		}
			pickedCharacters = 0;
			droppedCharacters = 0;

		passengerLeft.text = droppedCharacters.ToString() + " / " + totalCharacters.ToString();
		// LevelNum is 1-based, so level 3 uses levels[2]; the first child of that level is the
		// start point.
		levels [LevelNum -1].gameObject.SetActive (true);
		startPoint = levels [LevelNum -1].transform.GetChild (0).gameObject;

		SetStartPoint();
	}

	void Update(){
		passengerLeft.text = droppedCharacters.ToString() + " / " + totalCharacters.ToString();
		if(droppedCharacters == totalCharacters){
			print("level complete");
			// LevelComp keeps the completion from firing again on later frames while the counts
			// stay equal.
			if(!LevelComp){
				levelComplete ();
				LevelComp = true;
			}
		}
	}

	void levelComplete(){
		LevelsUnlock = PlayerPrefs.GetInt ("UnlockedLevels",1);
		// Example: finishing level 3 with 3 levels unlocked stores 4; replaying level 2 leaves the
		// value as it is.
		if (LevelNum >= LevelsUnlock) {
			PlayerPrefs.SetInt ("UnlockedLevels", LevelNum + 1);
		}
		UIController.GetComponent<UIController> ().StartCoroutine ("levelComplete");
	}



	void SetStartPoint(){
		car.transform.position = startPoint.transform.position;
		car.transform.rotation = startPoint.transform.rotation;
	}

}
