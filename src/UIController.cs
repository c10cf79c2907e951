/*
 * Controls the gameplay scene through Time.timeScale and panels. The scene starts frozen until
 * HintOk closes the objective panel. Pause and resume toggle the controls, the sound and the audio
 * listener. Failure or completion freezes time and shows its panel. Both end states share
 * CanShowAds, so only the first of them requests the video ad, and the 1500 coins are awarded only
 * if completion comes first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
	public GameObject loading;
	public GameObject PausePanel;
	public GameObject carControls;
	public GameObject objPanel;
	public GameObject CompPanel;
	public GameObject FailPanel;
	public GameObject map;
	public GameObject dashBoard;

	public GameObject sound;
	public Camera cam;


	bool CanShowAds;

	void Start () {
		CanShowAds = true;
		// Time stays at 0 until HintOk, Resume, Menu or Restart sets it to 1.
		Time.timeScale = 0;

		if (PlayerPrefs.GetInt("Sound",1) == 1) {
			sound.SetActive (true);
		} else if (PlayerPrefs.GetInt("Sound",1) == 0) {
			sound.SetActive (false);
			cam.GetComponent<AudioListener> ().enabled = false;
		}
	}
	void CancelBanner(){
		PelderixAdSdk.MelrovikAds.destroyBanners ();
	}

	public void Menu(){
		Time.timeScale = 1;
		loading.SetActive (true);
		Application.LoadLevel (0);
	}

	public void Resume(){
		PausePanel.SetActive (false);
		carControls.SetActive (true);
		// Sound and the listener come back only if the saved preference is on.
		if (PlayerPrefs.GetInt("Sound",1) == 1) {
			sound.SetActive (true);
			cam.GetComponent<AudioListener> ().enabled = true;
		}
		Time.timeScale = 1;
	}

	public void pause(){
		AlternateAdCall.CallInterstitialAd ("Pause");

		PausePanel.SetActive (true);
		carControls.SetActive (false);
		sound.SetActive (false);
		cam.GetComponent<AudioListener> ().enabled = false;
		Time.timeScale = 0;
	}

	public void Restart(){
		Time.timeScale = 1;
		loading.SetActive (true);
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Continue(){
		loading.SetActive (true);
		Application.LoadLevel (1);
	}


	public void HintOk(){
		Time.timeScale = 1;
		objPanel.SetActive (false);
		carControls.SetActive (true);
	}
	public void levelFailed(){
		if(CanShowAds){
			CanShowAds = false;
			// The message is sent only if an object named UnityAds exists in the scene.
			if (GameObject.Find ("UnityAds")) {
				GameObject.Find ("UnityAds").SendMessage ("ShowUnityVideo");
			}
		}
		Time.timeScale = 0;
		carControls.SetActive (false);
		FailPanel.SetActive (true);
		cam.GetComponent<AudioListener> ().enabled = false;
	}

	public IEnumerator levelComplete(){
		// This is a scaled wait; it starts from GameManager while time is running and ends three
		// seconds later, before the game is frozen.
		yield return new WaitForSeconds (3f);
		if(CanShowAds){
			PlayerPrefs.SetInt ("coins",PlayerPrefs.GetInt("coins",0) + 1500);
			CanShowAds = false;
			if (GameObject.Find ("UnityAds")) {
				GameObject.Find ("UnityAds").SendMessage ("ShowUnityVideo");
			}
		}
		Time.timeScale = 0;
		carControls.SetActive (false);
		CompPanel.SetActive (true);
		cam.GetComponent<AudioListener> ().enabled = false;
	}
}
