/*
 * Drives the level-select scene. Buttons for levels up to the saved unlock count are enabled.
 * Choosing a level stores LevelSelected and swaps to a weather panel, where arrows step through
 * three weather choices. Confirming saves SelectedWeather and loads the gameplay scene that
 * matches the saved car. Back returns from the weather panel to the level panel, or from the level
 * panel to scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
	public Button[] btns;
	public Sprite[] sprites;
	public Sprite[] sprites1;
	public Sprite backSpr;
	public Sprite backSpr1;
	public Button backBtn;
	public GameObject loading;

	public GameObject levelPanel;
	public GameObject weatherPanel;

	int levelsUnlock;

	public GameObject[] weather;
	int w;

	void Start () {
		AlternateAdCall.CallInterstitialAd ("LevelSelection");
		PelderixAdSdk.MelrovikAds.getBanner (
			"LevelSelection",
			PelderixAdSdk.MelrovikAds.BannerTopLeftPosition,
			true
		);

		unlockLevels ();
	}

	public void SelectWeather(){
		// carSelected 1 to 5 maps to scenes 2 to 6; any other value loads nothing but still shows
		// the loading screen.
		PlayerPrefs.SetInt ("SelectedWeather", w);
		if(PlayerPrefs.GetInt("carSelected",1) == 1){
			Application.LoadLevel (2);
		}
		else if(PlayerPrefs.GetInt("carSelected",1) == 2){
			Application.LoadLevel (3);
		}
		else if(PlayerPrefs.GetInt("carSelected",1) == 3){
			Application.LoadLevel (4);
		}
		else if(PlayerPrefs.GetInt("carSelected",1) == 4){
			Application.LoadLevel (5);
		}
		else if(PlayerPrefs.GetInt("carSelected",1) == 5){
			Application.LoadLevel (6);
		}
		loading.SetActive (true);
	}


	public void Levels(int sender){
		PelderixAdSdk.MelrovikAds.destroyBanners ();
		PlayerPrefs.SetInt("LevelSelected",sender);
		levelPanel.SetActive (false);
		weatherPanel.SetActive (true);
	}

	public void forward(){
		// w stays within 0 to 2, so weather needs at least three entries, and only the current one
		// is active.
		if (w < 2) {
			weather [w].SetActive (false);
			w++;
			weather [w].SetActive (true);
		}
	}
	public void prev(){
		if (w > 0) {
			weather [w].SetActive (false);
			w--;
			weather [w].SetActive (true);
		}
	}

	public void changeSpr(int i){
		// i is 1-based, so button 1 uses sprites[0].
		btns [i - 1].GetComponent <Image> ().sprite = sprites [i - 1];
	}

	public void changeSpr1(){
		// Restores the sprites of all ten buttons from sprites1, so both arrays need at least ten
		// entries.
		for (int a = 0; a < 10; a++) {
			btns [a].GetComponent <Image> ().sprite = sprites1 [a];
		}
	}

	public void back(){
		if (levelPanel.activeSelf == true) {
			PelderixAdSdk.MelrovikAds.destroyBanners ();
			Application.LoadLevel (0);
		} else {
			if (weatherPanel.activeSelf == true) {
				changeBackSpr1 ();
				changeSpr1 ();
				levelPanel.SetActive (true);
				weatherPanel.SetActive (false);
			}
		}
	}

	public void changeBackSpr(){
		backBtn.GetComponent <Image> ().sprite = backSpr;
	}

	public void changeBackSpr1(){
		backBtn.GetComponent <Image> ().sprite = backSpr1;
	}

	void unlockLevels(){
		levelsUnlock = PlayerPrefs.GetInt ("UnlockedLevels",1);
		for (int a = 0; a <10; a++) {
			// With UnlockedLevels at 3, buttons 0 to 2 hide their first child and become
			// clickable; the rest show it and stay disabled.
			if(a < levelsUnlock){
				btns [a].transform.GetChild(0).gameObject.SetActive (false);
				btns [a].interactable = true;
			}
			else {
				btns [a].transform.GetChild(0).gameObject.SetActive (true);
				btns [a].interactable = false;
			}
		}
	}
}
