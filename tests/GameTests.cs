/*
 * Plays the game through Scenes and Player as the command loop does: each test loads a scene,
 * presses buttons with Player.Tap and lets time pass with Player.Run, then checks objects,
 * PlayerPrefs, Time.timeScale and the printed lines. The constructor resets the static state the
 * tests share (saved prefs, time scale, scene builders and the captured console), so no test
 * inherits another's prefs, time scale or output. City, Pickup and Drop chain the steps of a
 * level. City writes the chosen level and weather before loading; Pickup and Drop each drive to
 * the active bay, then wait with the car left alone.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The jobs of the game, played through the example's scenes, taps and frames, then the rules they
/// rest on.
/// </summary>
public class GameTests {
	/// <summary>
	/// Captures everything written to Console during one test, for Printed to count.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		// Prefs live in a static dictionary, so without this they would persist from the previous
		// test.
		PlayerPrefs.DeleteAll ();
		// Several tests end paused or on a finished level with the scale at 0.
		Time.timeScale = 1f;
		Scenes.Register ();
		System.Console.SetOut (output);
	}

	static GameObject Find (string name) { return GameObject.Find (name); }
	static T Script<T> () where T : class { return UnityEngine.Object.FindObjectOfType (typeof (T)) as T; }
	static GameObject Car { get { return GameObject.FindGameObjectWithTag ("Car"); } }
	/// <summary>
	/// The same two conditions under which Player's steering leaves the car in place.
	/// </summary>
	static bool Frozen { get { return Car.GetComponent<Rigidbody> ().constraints == RigidbodyConstraints.FreezePosition || Car.GetComponent<Rigidbody> ().isKinematic; } }
	/// <summary>
	/// Counts whole lines equal to the pattern. For example, "pick" does not count a line reading
	/// "pickup". The optional \r lets CRLF output match. The argument is a regular expression.
	/// </summary>
	int Printed (string line) { return Regex.Matches (output.ToString (), "^" + line + "\r?$", RegexOptions.Multiline).Count; }

	/// <summary>
	/// Writes the prefs before loading so they are in place when the scene is built and its scripts
	/// wake. Scene 2 is the first car's city.
	/// </summary>
	static GameManager City (int level, int weather = 0, int scene = 2) {
		PlayerPrefs.SetInt ("LevelSelected", level);
		PlayerPrefs.SetInt ("SelectedWeather", weather);
		Application.LoadLevel (scene);
		return Script<GameManager> ();
	}

	/// <summary>
	/// The car covers 10 × 0.125 = 1.25 units a frame. It reaches the first bay's parking point at
	/// z 30 after 24 frames, 3 of the 6 seconds, and the next point 30 units on takes the same 3
	/// seconds of Drop.
	/// </summary>
	static void Pickup () { Player.Run (6f, true); Player.Run (5f, false); }
	static void Drop () { Player.Run (7f, true); Player.Run (4f, false); }

	[Fact]
	public void MainMenu_ShowsOneInterstitial_SwitchesSound_AndOpensScenes () {
		Application.LoadLevel (0);
		Player.Run (3f, false);
		Assert.Equal (1, Printed ("ShowingMenuAd"));
		Assert.Equal (1, Printed ("Chartboost: interstitial shown"));
		Player.Tap ("Settings");
		Assert.True (Find ("soundPanel") && !Find ("Play") && !Find ("Shop"));
		Player.Tap ("SoundOff");
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound", 1));
		Assert.True (!Find ("music") && !Find ("soundPanel") && Find ("Play"));
		Player.Tap ("Settings");
		Player.Tap ("SoundOn");
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound", 0));
		Assert.True (Find ("music"));
		Player.Tap ("Rate");
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details", output.ToString ());
		Player.Tap ("Shop");
		Assert.Equal (7, Application.loadedLevel);
		// Shop left for the showroom, so the menu is loaded again before Play.
		Application.LoadLevel (0);
		Player.Tap ("Play");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void LevelSelection_OpensUnlockedLevels_AndLoadsTheCarsScene () {
		PlayerPrefs.SetInt ("UnlockedLevels", 2);
		Application.LoadLevel (1);
		Assert.False (Find ("Level3").GetComponent<Button> ().interactable);
		Assert.True (Find ("Level3").transform.GetChild (0).gameObject.activeSelf);
		Assert.False (Find ("Level2").transform.GetChild (0).gameObject.activeSelf);
		// The button is not interactable, so Click skips its listeners and nothing is saved.
		Player.Tap ("Level3");
		Assert.False (PlayerPrefs.HasKey ("LevelSelected"));
		Player.Tap ("Level2");
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelSelected", 0));
		Assert.True (Find ("weatherPanel") && !Find ("levelPanel"));
		Player.Tap ("Go");
		Assert.Equal (0, PlayerPrefs.GetInt ("SelectedWeather", -1));
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void LevelSelection_ClampsTheWeather_AndBackLeavesPanelThenScene () {
		Application.LoadLevel (1);
		Player.Tap ("Level1");
		// Prev on the first weather stays on day. Three Forwards from day stop at rain, the last
		// of the three.
		Player.Tap ("Prev");
		Assert.True (Find ("day"));
		for (int i = 0; i < 3; i++) {
			Player.Tap ("Forward");
		}
		Assert.True (Find ("rain") && !Find ("night"));
		Player.Tap ("Back");
		Assert.True (Find ("levelPanel") && !Find ("weatherPanel"));
		Player.Tap ("Back");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void LevelSelection_LoadsSceneTwoToSixForCarsOneToFive () {
		for (int car = 1; car <= 5; car++) {
			PlayerPrefs.SetInt ("carSelected", car);
			Application.LoadLevel (1);
			Player.Tap ("Level1");
			Player.Tap ("Go");
			// Car n loads scene n + 1.
			Assert.Equal (car + 1, Application.loadedLevel);
		}
	}

	[Fact]
	public void LevelStart_SetsWeatherLevelAndCar_AndWaitsForHintOk () {
		PlayerPrefs.SetInt ("Sound", 0);
		GameManager gm = City (3, 2);
		// Level 3 holds (3 + 3) / 2 = 3 passengers.
		Assert.Equal ("0 / 3", gm.passengerLeft.text);
		Assert.True (gm.levels [2].activeSelf && !gm.levels [0].activeSelf);
		Assert.Equal (gm.levels [2].transform.GetChild (0).position, Car.transform.position);
		Assert.Same (gm.night, RenderSettings.skybox);
		Assert.Equal (new Color (0.55f, 0.55f, 0.55f), RenderSettings.ambientLight);
		Assert.True (gm.RainObjs.activeSelf && gm.RainObjs1.activeSelf);
		Assert.True (!Find ("music") && !Find ("cam1").GetComponent<AudioListener> ().enabled);
		// Driving does nothing before HintOk, since carControls starts inactive.
		Player.Run (2f, true);
		Assert.Equal (new Vector3 (0f, 0f, 0f), Car.transform.position);
		Player.Tap ("HintOk");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Find ("carControls") && !Find ("objPanel"));
	}

	[Fact]
	public void LevelStart_DayAndNightLightingWithoutRain () {
		GameManager gm = City (1, 0);
		Assert.Same (gm.day, RenderSettings.skybox);
		Assert.Equal (new Color (1f, 1f, 1f), RenderSettings.ambientLight);
		gm = City (1, 1);
		Assert.Same (gm.night, RenderSettings.skybox);
		Assert.Equal (new Color (0.6f, 0.6f, 0.6f), RenderSettings.ambientLight);
		Assert.False (gm.RainObjs.activeSelf);
	}

	[Fact]
	public void PassengersAndCountdownPerLevel () {
		int[] passengers = { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6 };
		// The timer text one second after HintOk. Levels 1–2, 3–5 and 6–10 share a reading.
		string[] oneSecondIn = { "1:59", "1:59", "3:39", "3:39", "3:39", "4:39", "4:39", "4:39", "4:39", "4:39" };
		for (int level = 1; level <= 10; level++) {
			GameManager gm = City (level);
			Player.Tap ("HintOk");
			Player.Run (1f, false);
			Assert.Equal (passengers [level - 1], gm.totalCharacters);
			Assert.Equal (oneSecondIn [level - 1], Find ("timer").GetComponent<Text> ().text);
		}
	}

	[Fact]
	public void Pickup_ParksAfterThreeSeconds_AndThePassengerWalksInAndBoards () {
		GameManager gm = City (1);
		Player.Tap ("HintOk");
		// The bay is reached at 3 s and the remaining 3 s fill the parking bar.
		Player.Run (6f, true);
		Assert.Equal (1, Printed ("pick"));
		Assert.True (Frozen && Find ("pick") && Find ("cam2") && !Find ("cam1") && !Find ("carControls") && !Find ("timer"));
		// The steering target has already moved on to the drop point.
		Assert.True (GameObject.FindGameObjectWithTag ("arrowLook").transform.parent.GetComponent<EndPoint> ());
		GameObject passenger = GameObject.FindGameObjectWithTag ("Character");
		float x = passenger.transform.position.x;
		Player.Run (0.5f, false);
		// The passenger walks toward the car at 1 unit a second along x.
		Assert.Equal (x - 0.5f, passenger.transform.position.x, 3);
		Player.Run (4.5f, false);
		Assert.Equal (1, gm.pickedCharacters);
		Assert.True (!passenger.activeSelf && passenger.GetComponent<Animator> ().GetBool ("car"));
		Assert.True (!Frozen && Find ("carControls") && Find ("timer") && Find ("cam1") && !Find ("cam2") && !Find ("pick"));
		Assert.Equal (new Vector3 (0f, 0f, 0f), Find ("door").transform.localPosition);
	}

	[Fact]
	public void Pickup_BarResetsWhenTheCarLeavesEarly () {
		City (1);
		Player.Tap ("HintOk");
		// Only 1 of these 4 seconds is spent on the bay, so the bar is partly filled.
		Player.Run (4f, true);
		Image bar = Find ("ParkingImage").GetComponent<Image> ();
		Assert.InRange (bar.fillAmount, 0.1f, 0.9f);
		// Back at the origin, the car is 30 units from the bay, outside its 5-unit reach in z.
		Car.transform.position = new Vector3 (0f, 0f, 0f);
		Player.Run (3f, false);
		Assert.Equal (0f, bar.fillAmount);
		Assert.False (Frozen);
	}

	[Fact]
	public void Pickup_BlocksASecondPassengerWhileOneBoards () {
		GameManager gm = City (1);
		Player.Tap ("HintOk");
		Player.Run (7.75f, true);
		Assert.Equal (1, gm.pickedCharacters);
		GameObject passenger = GameObject.FindGameObjectWithTag ("Character");
		// A copy of a passenger placed at the seat, the car's child 0, while one is boarding.
		UnityEngine.Object.Instantiate (passenger, Car.transform.GetChild (0).position, Car.transform.rotation);
		Player.Run (4f, false);
		Assert.Equal (1, gm.pickedCharacters);
	}

	[Fact]
	public void DropOff_LetsThePassengerOut_ThenShowsTheNextBay () {
		GameManager gm = City (1);
		Player.Tap ("HintOk");
		Pickup ();
		Player.Run (6.5f, true);
		Assert.Equal (1, gm.droppedCharacters);
		Assert.Equal ("1 / 2", gm.passengerLeft.text);
		GameObject passenger = Find ("passenger");
		// The drop point's dropPos: local x 4 on the drop at z 60.
		Assert.Equal (new Vector3 (4f, 0f, 60f), passenger.transform.position);
		Assert.True (passenger.GetComponent<Animator> ().GetBool ("exit") && passenger.tag == "Untagged");
		Assert.False (passenger.GetComponent<character> ().enabled || passenger.GetComponent<BoxCollider> ().enabled);
		Assert.True (Frozen && !Find ("carControls") && !GameObject.FindGameObjectWithTag ("arrowLook"));
		Assert.Equal (new Vector3 (2f, 0f, 0.5f), Find ("door").transform.localPosition);
		Player.Run (2f, false);
		Assert.True (!Frozen && Find ("carControls") && passenger.activeSelf);
		Player.Run (2f, false);
		Assert.False (passenger.activeSelf);
		// The second pickup bay, at 60 × 1 + 30.
		Assert.Equal (90f, GameObject.FindGameObjectWithTag ("arrowLook").transform.position.z);
	}

	[Fact]
	public void DoorClosesToEachCarScenesPose () {
		Vector3[] poses = {
			new Vector3 (0f, 0f, 0f), new Vector3 (0.258f, 0.241f, 0.193f), new Vector3 (0.463f, 0.179f, 0.097f),
			new Vector3 (0.83f, 0.22f, 0.15f), new Vector3 (0.24f, 0.21f, 0.23f)
		};
		for (int scene = 2; scene <= 6; scene++) {
			City (1, 0, scene);
			Player.Tap ("HintOk");
			Pickup ();
			Assert.Equal (poses [scene - 2], Find ("door").transform.localPosition);
			// Moved away so the next check proves that Drop puts it back.
			Find ("door").transform.localPosition = new Vector3 (5f, 5f, 5f);
			Drop ();
			Assert.Equal (poses [scene - 2], Find ("door").transform.localPosition);
		}
	}

	[Fact]
	public void LevelComplete_UnlocksTheNextLevel_AndPaysOnce () {
		City (1);
		Player.Tap ("HintOk");
		Pickup ();
		Drop ();
		Pickup ();
		// The last drop sits at z 120, 30 units and 3 seconds past the second pickup at z 90.
		Player.Run (7f, true);
		Assert.Equal (2, PlayerPrefs.GetInt ("UnlockedLevels", 1));
		Assert.False (Find ("CompPanel"));
		Player.Run (3f, false);
		Assert.True (Find ("CompPanel") && !Find ("carControls"));
		Assert.Equal (0f, Time.timeScale);
		// Frames at scale 0 carry zero deltaTime, so waits and repeats do not advance until the
		// scale is restored.
		Time.timeScale = 1f;
		Player.Run (4f, false);
		Assert.Equal (1500, PlayerPrefs.GetInt ("coins", 0));
		Assert.Equal (1, Printed ("Unity Ads: video shown"));
		Player.Tap ("Continue");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void LevelComplete_NeverLowersTheUnlock () {
		PlayerPrefs.SetInt ("UnlockedLevels", 5);
		GameManager gm = City (1);
		// 2 is level 1's total, so the next frame completes the level. The saved unlock of 5 must
		// not drop to 2.
		gm.droppedCharacters = 2;
		Player.Run (0.125f, false);
		Assert.Equal (5, PlayerPrefs.GetInt ("UnlockedLevels", 1));
	}

	[Fact]
	public void Countdown_ShowsMinutesAndSeconds_StandsStillWhileBoarding_AndFailsOnce () {
		GameManager gm = City (6);
		Text text = Find ("timer").GetComponent<Text> ();
		Player.Run (2f, false);
		Assert.Equal ("", text.text);
		Player.Tap ("HintOk");
		Player.Run (1f, false);
		Assert.Equal ("4:39", text.text);
		// An inactive timer gets no Update, so its text stands still.
		gm.timer.SetActive (false);
		Player.Run (3f, false);
		Assert.Equal ("4:39", text.text);
		gm.timer.SetActive (true);
		// From 4:39, which is 279 s, another 214 s leaves 65 s, shown as 1:05.
		Player.Run (214f, false);
		Assert.Equal ("1:05", text.text);
		Player.Run (65f, false);
		Assert.Equal ("0 : 0", text.text);
		Assert.True (Find ("FailPanel") && !Find ("carControls"));
		// Completing the level after failing must not pay coins.
		gm.droppedCharacters = gm.totalCharacters;
		Time.timeScale = 1f;
		Player.Run (4f, false);
		Assert.Equal (1, Printed ("gameover"));
		Assert.Equal (1, Printed ("Unity Ads: video shown"));
		Assert.Equal (0, PlayerPrefs.GetInt ("coins", 0));
	}

	[Fact]
	public void InGameMenu_PausesResumesRestartsAndLeaves () {
		City (1);
		Player.Tap ("HintOk");
		Player.Tap ("Pause");
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Find ("PausePanel") && !Find ("carControls") && !Find ("cam1").GetComponent<AudioListener> ().enabled);
		Player.Tap ("Resume");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (!Find ("PausePanel") && Find ("carControls") && Find ("cam1").GetComponent<AudioListener> ().enabled);
		Player.Run (2f, true);
		Player.Tap ("Pause");
		Player.Tap ("Restart");
		Assert.Equal (2, Application.loadedLevel);
		// Restart rebuilds scene 2: the car is back at z 0 and the hint waits with time stopped.
		Assert.True (Find ("objPanel") && Car.transform.position.z == 0f && Time.timeScale == 0f);
		Player.Tap ("HintOk");
		Player.Tap ("Pause");
		Player.Tap ("Menu");
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void Guidance_ArrowMinimapAndShowroomCar () {
		City (1);
		Player.Tap ("HintOk");
		// The active target, the first bay's parking point, is at (0, 0, 30).
		Car.transform.position = new Vector3 (30f, 0f, 30f);
		Player.Run (0.125f, false);
		Assert.Equal (new Vector3 (270f, 270f, 0f), Find ("arrow").transform.eulerAngles);
		Assert.Equal (new Vector3 (0f, 50f, 30f), Find ("minimap").transform.position);
		Application.LoadLevel (7);
		Player.Run (1f, false);
		// The showroom car turns 8 degrees in one second of frames.
		Assert.Equal (8f, Car.transform.eulerAngles.y, 3);
	}
}
