/*
 * Handles the main menu scene. Start clears banners, requests an interstitial, and polls the
 * Chartboost SDK every 0.4 seconds until an interstitial is cached and shown. Each button swaps
 * its sprite and then loads the level-select scene (1) or the car-select scene (7), or opens an
 * external store page. Settings hides the main buttons behind a sound panel. Choosing on or off
 * stores Sound as 1 or 0, which UIController reads in gameplay, and brings the buttons back.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class MainMenu : MonoBehaviour {

	public Button playBtn;
	public Button moreBtn;
	public Button rateBtn;
	public Button settingsBtn;
	public Button onBtn;
	public Button offBtn;
	public Button shop;

	public Sprite playSpr;
	public Sprite moreSpr;
	public Sprite rateSpr;
	public Sprite settingsSpr;
	public Sprite onSpr;
	public Sprite offSpr;

	public Sprite settingsSpr1;
	public Sprite onSpr1;
	public Sprite offSpr1;
	public Sprite shopSpr;

	public GameObject soundPanel;
	public GameObject sound;

	public static bool FirstTimeAdCall = true;


    public void Start()
    {
		PelderixAdSdk.MelrovikAds.destroyBanners ();
        print("ShowingMenuAd");


        
		AlternateAdCall.CallInterstitialAd ("MainMenu");
		InvokeRepeating ("callChartAds", 0.1f, 0.4f);
    }

	void callChartAds(){
        // Each tick either shows a ready interstitial and stops polling, or asks the SDK to cache
        // one for a later tick.
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
			CancelInvoke ("callChartAds");
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }

	public void Play(){
		playBtn.GetComponent <Image> ().sprite = playSpr;
		Application.LoadLevel (1);
	}
	public void More(){
		moreBtn.GetComponent <Image> ().sprite = moreSpr;
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");

	}
	public void Rate(){
		rateBtn.GetComponent <Image> ().sprite = rateSpr;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.citytransport.cardriving");
		
	}
	public void Settings(){
		// The on and off buttons get their alternate sprites each time the panel opens.
		onBtn.GetComponent <Image> ().sprite = onSpr1;
		offBtn.GetComponent <Image> ().sprite = offSpr1;
		soundPanel.SetActive (true);
		playBtn.gameObject.SetActive (false);
		rateBtn.gameObject.SetActive (false);
		moreBtn.gameObject.SetActive (false);
		shop.gameObject.SetActive (false);
		settingsBtn.gameObject.SetActive (false);
	}
	public void SettingsSpr(){
		settingsBtn.GetComponent <Image> ().sprite = settingsSpr;
	}


	public void soundOn(){
		sound.SetActive (true);
		// UIController reads this preference with a default of 1, so sound is on until it is
		// turned off here.
		PlayerPrefs.SetInt ("Sound", 1);
		settingsBtn.GetComponent <Image> ().sprite = settingsSpr1;
		soundPanel.SetActive (false);
		shop.gameObject.SetActive (true);
		playBtn.gameObject.SetActive (true);
		rateBtn.gameObject.SetActive (true);
		moreBtn.gameObject.SetActive (true);
		settingsBtn.gameObject.SetActive (true);
	}
	/// <summary>
	/// This only swaps the button's sprite; the state change happens in soundOn and soundOff.
	/// </summary>
	public void soundOnSpr(){
		onBtn.GetComponent <Image> ().sprite = onSpr;
	}


	public void soundOff(){
		sound.SetActive (false);
		PlayerPrefs.SetInt ("Sound", 0);
		settingsBtn.GetComponent <Image> ().sprite = settingsSpr1;
		soundPanel.SetActive (false);
		shop.gameObject.SetActive (true);
		playBtn.gameObject.SetActive (true);
		rateBtn.gameObject.SetActive (true);
		moreBtn.gameObject.SetActive (true);
		settingsBtn.gameObject.SetActive (true);
	}

	public void soundOffSpr(){
		offBtn.GetComponent <Image> ().sprite = offSpr;
	}

	public void carSelect(){
		Application.LoadLevel (7);
	}

	public void carSelectSpr(){
		shop.GetComponent <Image> ().sprite = shopSpr;
	}


}
