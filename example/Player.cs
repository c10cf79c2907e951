using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example's start: loads scene 0 and plays the game from commands read one a line, as a player
/// would (see README.md), printing one line of state after each.
/// </summary>
public static class Player {
	public const float FrameLength = 0.125f;
	const float CarSpeed = 10f;
	static readonly string[] keys = { "Sound", "carSelected", "LevelSelected", "SelectedWeather", "UnlockedLevels", "coins" };

	public static void Main () {
		Scenes.Register ();
		Application.LoadLevel (0);
		Console.WriteLine (State ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length != 2) {
				continue;
			}
			if (words [0] == "tap") {
				Tap (words [1]);
			} else if (words [0] == "drive" || words [0] == "wait") {
				Run (float.Parse (words [1], CultureInfo.InvariantCulture), words [0] == "drive");
			} else {
				continue;
			}
			Console.WriteLine (State ());
		}
	}

	// Presses the active button of that name; the button itself ignores a press while locked.
	public static void Tap (string name) {
		GameObject go = GameObject.Find (name);
		if (go && go.GetComponent<Button> ()) {
			go.GetComponent<Button> ().Click ();
		}
	}

	// Lets that much time pass in frames; when driving, the car first steers toward the active
	// "arrowLook" object in each frame, while the controls are on and the car is neither frozen
	// nor kinematic, as physics moves no kinematic body.
	public static void Run (float seconds, bool drive) {
		for (int frame = 0; frame < Math.Round (seconds / FrameLength); frame++) {
			if (drive) {
				Steer ();
			}
			Engine.Frame (FrameLength);
		}
	}

	static void Steer () {
		GameObject car = GameObject.FindGameObjectWithTag ("Car");
		GameObject target = GameObject.FindGameObjectWithTag ("arrowLook");
		if (target && GameObject.Find ("carControls") && car.GetComponent<Rigidbody> ().constraints != RigidbodyConstraints.FreezePosition && !car.GetComponent<Rigidbody> ().isKinematic) {
			Vector3 goal = new Vector3 (target.transform.position.x, car.transform.position.y, target.transform.position.z);
			car.transform.position = Vector3.MoveTowards (car.transform.position, goal, CarSpeed * FrameLength * Time.timeScale);
		}
	}

	public static string State () {
		List<string> parts = new List<string> { "scene " + Application.loadedLevel };
		parts.Add ("text: " + string.Join (", ", Scenes.texts.Select (t => t.text)));
		parts.Add ("on: " + string.Join (", ", Scenes.panels.Where (p => p.activeInHierarchy).Select (p => p.name)));
		parts.Add ("tap: " + string.Join (", ", Scenes.buttons.Where (b => b.gameObject.activeInHierarchy && b.interactable).Select (b => b.gameObject.name)));
		GameObject car = GameObject.FindGameObjectWithTag ("Car");
		if (car) {
			Vector3 at = car.transform.position;
			parts.Add (string.Format (CultureInfo.InvariantCulture, "car: x {0:0.#} z {1:0.#} yaw {2:0.#}", at.x, at.z, car.transform.eulerAngles.y));
		}
		parts.Add ("prefs: " + string.Join (" ", keys.Where (PlayerPrefs.HasKey).Select (k => k + "=" + PlayerPrefs.GetInt (k, 0))));
		return string.Join (" | ", parts);
	}
}
