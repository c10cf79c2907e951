/*
 * Builds each scene in code when Engine loads its index. Register ties indices 0 to 7 to the
 * builders, and every builder first empties the three report lists. It then creates objects
 * through Make, Panel, MakeText and MakeButton and wires them into the scripts' public fields.
 * City sets the static car, door, camera, control and GameManager fields before it calls Level,
 * which reads them, so Level is only meaningful inside a City build. Each new GameObject joins the
 * engine's object list in its constructor, so a scene holds exactly what its builder made since
 * the last load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds in code the objects, names, tags and links that the scripts
/// look up, as the editor's scenes hold them. Sprites and materials are blank placeholders.
/// </summary>
public static class Scenes {
	// What the state line reports: the panels and other objects that turn on and off, the texts and
	// the buttons of the current scene.
	public static readonly List<GameObject> panels = new List<GameObject> ();
	public static readonly List<Text> texts = new List<Text> ();
	public static readonly List<Button> buttons = new List<Button> ();

	/// <summary>
	/// Shared by every pickup and drop box. Against the car's 2 by 4 collider, boxes overlap when
	/// the centres are less than the half-sums apart: (2 + 6) / 2 = 4 in x and (4 + 6) / 2 = 5 in
	/// z. So a bay at z 30 is touched while the car's z lies strictly between 25 and 35.
	/// </summary>
	static readonly Vector3 baySize = new Vector3 (6f, 4f, 6f);
	/// <summary>
	/// Set by City on every build and read by Level, so a later build overwrites them.
	/// </summary>
	static GameObject car, door, doorPos, pick, controls, template;
	static Camera cam1, cam2;
	static Image parkingImage;
	static GameManager gm;

	/// <summary>
	/// Scenes 2 to 6 share one builder. A later Register call for the same index replaces the
	/// earlier builder.
	/// </summary>
	public static void Register () {
		Engine.Register (0, Menu);
		Engine.Register (1, LevelSelect);
		for (int scene = 2; scene <= 6; scene++) {
			Engine.Register (scene, City);
		}
		Engine.Register (7, Showroom);
	}

	static void Menu () {
		// Comes first so the state line lists only this scene's panels, texts and buttons.
		Clear ();
		MainMenu menu = Make ("MainMenu").AddComponent<MainMenu> ();
		// Runs before wiring, so the sprite fields that the sprite-swap listeners use are not
		// null.
		Blanks (menu);
		menu.soundPanel = Panel ("soundPanel", null, false);
		menu.sound = Panel ("music", null, true);
		menu.playBtn = MakeButton ("Play", null, menu.Play);
		menu.moreBtn = MakeButton ("More", null, menu.More);
		menu.rateBtn = MakeButton ("Rate", null, menu.Rate);
		menu.settingsBtn = MakeButton ("Settings", null, menu.SettingsSpr, menu.Settings);
		menu.onBtn = MakeButton ("SoundOn", menu.soundPanel, menu.soundOnSpr, menu.soundOn);
		menu.offBtn = MakeButton ("SoundOff", menu.soundPanel, menu.soundOffSpr, menu.soundOff);
		menu.shop = MakeButton ("Shop", null, menu.carSelectSpr, menu.carSelect);
	}

	static void LevelSelect () {
		Clear ();
		LevelSelection select = Make ("LevelSelection").AddComponent<LevelSelection> ();
		Blanks (select);
		select.loading = Panel ("loading", null, false);
		select.levelPanel = Panel ("levelPanel", null, true);
		select.weatherPanel = Panel ("weatherPanel", null, false);
		select.btns = new Button [10];
		for (int i = 1; i <= 10; i++) {
			// A per-iteration copy. If the lambdas captured the loop variable, every button would
			// see its final value 11.
			int level = i;
			select.btns [i - 1] = MakeButton ("Level" + i, select.levelPanel, () => select.changeSpr (level), () => select.Levels (level));
			// The lock is the button's only child, which is why it is reached as child 0.
			Make ("lock", select.btns [i - 1].gameObject);
		}
		select.weather = new GameObject[] {
			Panel ("day", select.weatherPanel, true), Panel ("night", select.weatherPanel, false), Panel ("rain", select.weatherPanel, false)
		};
		MakeButton ("Forward", select.weatherPanel, select.forward);
		MakeButton ("Prev", select.weatherPanel, select.prev);
		MakeButton ("Go", select.weatherPanel, select.SelectWeather);
		select.backBtn = MakeButton ("Back", null, select.changeBackSpr, select.back);
	}

	// Scenes 2..6, one per car; from 3 on, EndPoint finds the door by its tag.
	static void City () {
		Clear ();
		car = Make ("car", null, true, "Car");
		car.AddComponent<Rigidbody> ();
		GameObject seat = Make ("seat", car);
		seat.transform.localPosition = new Vector3 (1.5f, 0f, 0f);
		seat.AddComponent<BoxCollider> ();
		Picked picked = seat.AddComponent<Picked> ();
		Make ("CarCollider", car).AddComponent<BoxCollider> ().size = new Vector3 (2f, 2f, 4f);
		// Only scene 2 leaves the door untagged.
		door = Make ("door", car, true, Application.loadedLevel > 2 ? "door" : "Untagged");
		doorPos = Make ("doorPos", car);
		doorPos.transform.localPosition = new Vector3 (2f, 0f, 0.5f);
		doorPos.transform.localRotation = Quaternion.Euler (0f, 60f, 0f);
		// Off at build time. Its 12 by 4 by 12 box takes part in triggers only once it is switched
		// on.
		pick = Make ("pick", car, false);
		pick.AddComponent<BoxCollider> ().size = new Vector3 (12f, 4f, 12f);
		Make ("arrow", car).AddComponent<arrow> ();
		cam1 = Make ("cam1").AddComponent<Camera> ();
		cam1.gameObject.AddComponent<AudioListener> ();
		cam2 = Make ("cam2", null, false).AddComponent<Camera> ();
		// Starts off. Player's steering moves the car only while an active "carControls" exists.
		controls = Panel ("carControls", null, false);
		parkingImage = Panel ("ParkingImage", null, false).AddComponent<Image> ();
		parkingImage.fillAmount = 0f;

		UIController ui = Make ("UIController").AddComponent<UIController> ();
		ui.carControls = controls;
		ui.cam = cam1;
		ui.sound = Panel ("music", null, true);
		ui.loading = Panel ("loading", null, false);
		ui.dashBoard = Make ("dashBoard");
		ui.objPanel = Panel ("objPanel", null, true);
		MakeButton ("HintOk", ui.objPanel, ui.HintOk);
		MakeButton ("Pause", ui.dashBoard, ui.pause);
		ui.PausePanel = Panel ("PausePanel", null, false);
		MakeButton ("Resume", ui.PausePanel, ui.Resume);
		ui.CompPanel = Panel ("CompPanel", null, false);
		MakeButton ("Continue", ui.CompPanel, ui.Continue);
		ui.FailPanel = Panel ("FailPanel", null, false);
		// Each panel gets its own Restart and Menu. Find returns the first active match, so a tap
		// reaches the button on whichever panel is open.
		foreach (GameObject panel in new[] { ui.PausePanel, ui.CompPanel, ui.FailPanel }) {
			MakeButton ("Restart", panel, ui.Restart);
			MakeButton ("Menu", panel, ui.Menu);
		}
		ui.map = Make ("minimap");
		ui.map.transform.localPosition = new Vector3 (0f, 50f, 0f);
		ui.map.AddComponent<MiniMapFollow> ().target = car;
		Make ("UnityAds").AddComponent<UnityAdsVideo> ();

		gm = Make ("GameManager").AddComponent<GameManager> ();
		// Also fills the public Material fields, so the day and night materials are distinct
		// objects that the lighting tests compare by reference.
		Blanks (gm);
		gm.car = car;
		gm.UIController = ui.gameObject;
		gm.RainObjs = Panel ("RainObjs", null, false);
		gm.RainObjs1 = Panel ("RainObjs1", null, false);
		gm.passengerLeft = MakeText (Make ("passengerLeft"));
		gm.timer = Make ("timer");
		Timer timer = gm.timer.AddComponent<Timer> ();
		timer.txt = MakeText (gm.timer);
		timer.UIController = ui.gameObject;
		// Built like a bay's passenger and then taken out of the scene. Find never returns it and
		// its script never wakes; drop points receive it as C.
		template = Passenger (null, new Vector3 (0f, 0f, 0f));
		Engine.Prefab (template);

		// Wired here and not at the seat because the GameManager did not exist when Picked was
		// added.
		picked.carControls = controls;
		picked.door = door;
		picked.doorPos = doorPos;
		picked.pickPoint = pick;
		picked.cam1 = cam1;
		picked.cam2 = cam2;
		picked.GM = gm;

		// Built last, because Level reads controls, car, door, pick, cameras, parkingImage, gm and
		// template.
		gm.levels = new GameObject [10];
		for (int level = 1; level <= 10; level++) {
			gm.levels [level - 1] = Level (level);
		}
	}

	// A level root: child 0 the start point, then pickup bay, drop point, next pickup bay ... 30
	// units apart along z; only the first bay is on.
	static GameObject Level (int level) {
		GameObject root = Make ("level" + level, null, false);
		Make ("start", root);
		// Integer division: level 1 gives 2, level 2 gives 2, level 3 gives 3, level 10 gives 6.
		int passengers = (level + 3) / 2;
		EndPoint drop = null;
		for (int i = 0; i < passengers; i++) {
			// For level 1 this places pickups at z 30 and 90 and drops at z 60 and 120. Only the
			// pickup at z 30 starts on.
			PickCharacter bay = Bay ("pickup", root, 60f * i + 30f, i == 0).AddComponent<PickCharacter> ();
			// Only active objects are found by tag, so the parking point of the bay that is on
			// becomes the steering target.
			bay.parking = Make ("parking", bay.gameObject, true, "arrowLook");
			Passenger (bay.gameObject, new Vector3 (4f, 0f, 0f));
			bay.carControls = controls;
			bay.car = car;
			bay.door = door;
			bay.doorPos = doorPos;
			bay.pickPoint = pick;
			bay.cam1 = cam1;
			bay.cam2 = cam2;
			bay.ParkingImage = parkingImage;
			// Links the previous drop to this pickup. The first pass has no previous drop.
			if (drop) {
				drop.next = bay.gameObject;
			}
			drop = Bay ("drop", root, 60f * i + 60f, false).AddComponent<EndPoint> ();
			bay.next = drop.gameObject;
			drop.parking = Make ("parking", drop.gameObject, true, "arrowLook");
			drop.dropPos = Make ("dropPos", drop.gameObject);
			drop.dropPos.transform.localPosition = new Vector3 (4f, 0f, 0f);
			drop.GM = gm;
			drop.C = template;
			drop.carControls = controls;
			drop.car = car;
			drop.door = Application.loadedLevel == 2 ? door : null;
			drop.doorPos = doorPos;
			drop.ParkingImage = parkingImage;
			// The final drop's next stays null.
			drop.last = i == passengers - 1;
		}
		return root;
	}

	static GameObject Bay (string name, GameObject root, float z, bool active) {
		GameObject bay = Make (name, root, active);
		bay.transform.localPosition = new Vector3 (0f, 0f, z);
		bay.AddComponent<BoxCollider> ().size = baySize;
		return bay;
	}

	static GameObject Passenger (GameObject bay, Vector3 at) {
		GameObject passenger = Make ("passenger", bay, true, "Character");
		passenger.transform.localPosition = at;
		passenger.AddComponent<character> ();
		passenger.AddComponent<Animator> ();
		passenger.AddComponent<BoxCollider> ();
		return passenger;
	}

	// Scene 7: only the showroom car is in the project.
	static void Showroom () {
		Clear ();
		// Tagged "Car" so the state line and the tests read its yaw.
		Make ("showroomCar", null, true, "Car").AddComponent<carRotate> ();
	}

	static void Clear () {
		panels.Clear ();
		texts.Clear ();
		buttons.Clear ();
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		GameObject go = new GameObject (name) { tag = tag };
		// The implicit bool of Object makes a null parent leave the object at the root.
		go.transform.parent = parent ? parent.transform : null;
		// Applied last. An inactive object also hides its children, because activeInHierarchy
		// checks every parent.
		go.SetActive (active);
		return go;
	}

	static GameObject Panel (string name, GameObject parent, bool active) {
		GameObject panel = Make (name, parent, active);
		panels.Add (panel);
		return panel;
	}

	static Text MakeText (GameObject go) {
		Text text = go.AddComponent<Text> ();
		texts.Add (text);
		return text;
	}

	// The pointer-down sprite swap, where the script has one, comes before the click.
	static Button MakeButton (string name, GameObject parent, params Action[] listeners) {
		GameObject go = Make (name, parent);
		go.AddComponent<Image> ();
		Button button = go.AddComponent<Button> ();
		button.onClick.AddRange (listeners);
		buttons.Add (button);
		return button;
	}

	// Blank placeholders for the art the editor would link.
	static void Blanks (MonoBehaviour script) {
		// GetFields without flags returns only public fields, so private art fields stay null.
		foreach (FieldInfo field in script.GetType ().GetFields ()) {
			if (field.FieldType == typeof (Sprite)) {
				field.SetValue (script, new Sprite { name = field.Name });
			} else if (field.FieldType == typeof (Sprite[])) {
				// Ten sprites, each named after the field.
				field.SetValue (script, Array.ConvertAll (new int [10], i => new Sprite { name = field.Name }));
			} else if (field.FieldType == typeof (Material)) {
				field.SetValue (script, new Material { name = field.Name });
			}
		}
	}
}
