// Stand-in for Unity's scene loading and player loop: the host registers a builder per scene index,
// loads scenes through Application.LoadLevel and runs frames of a given length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		internal class Repeat {
			public MonoBehaviour script;
			public string method;
			public float wait, rate;
		}

		class Routine {
			public IEnumerator steps;
			public float wait;
		}

		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Repeat> repeats = new List<Repeat> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)> ();
		static int loads;

		public static void Register (int scene, Action build) { builders [scene] = build; }

		// Takes an object built by the host out of the scene, as a prefab that Instantiate copies.
		public static void Prefab (GameObject asset) {
			objects.Remove (asset);
			foreach (Transform child in asset.transform.children) {
				Prefab (child.gameObject);
			}
		}

		internal static IEnumerable<GameObject> Active () { return objects.Where (g => g.activeInHierarchy).ToList (); }

		// Ends the current scene with its objects, coroutines and invokes, and builds the new one.
		internal static void Load (int scene) {
			objects.Clear ();
			repeats.Clear ();
			routines.Clear ();
			touching.Clear ();
			loads++;
			builders [scene] ();
			Wake ();
		}

		public static void Frame (float seconds) {
			int load = loads;
			List<Routine> waiting = routines.ToList ();
			List<Repeat> due = repeats.ToList ();
			Time.deltaTime = seconds * Time.timeScale;
			Wake ();
			foreach (MonoBehaviour script in Scripts ()) {
				if (script.started && script.enabled && script.gameObject.activeInHierarchy) {
					script.Call ("Update");
				}
				if (loads != load) {
					return;
				}
			}
			foreach (Routine r in waiting) {
				r.wait -= Time.deltaTime;
				if (r.wait <= 0f && routines.Contains (r)) {
					Step (r);
				}
			}
			foreach (Repeat r in due) {
				r.wait -= Time.deltaTime;
				while (r.wait <= 0f && repeats.Contains (r)) {
					r.wait += r.rate;
					r.script.Call (r.method);
				}
			}
			if (loads == load) {
				Triggers ();
			}
		}

		internal static void Run (IEnumerator steps) {
			if (steps != null) {
				Routine r = new Routine { steps = steps };
				routines.Add (r);
				Step (r);
			}
		}

		static void Step (Routine r) {
			try {
				if (r.steps.MoveNext ()) {
					r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0f;
					return;
				}
			} catch (Exception e) {
				Console.Error.WriteLine (e);
			}
			routines.Remove (r);
		}

		static List<MonoBehaviour> Scripts () { return objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList (); }

		// Awake once when a script's object is first active, then Start once while it is enabled.
		static void Wake () {
			foreach (MonoBehaviour script in Scripts ().Where (s => !s.awoken && s.gameObject.activeInHierarchy)) {
				script.awoken = true;
				script.Call ("Awake");
			}
			foreach (MonoBehaviour script in Scripts ().Where (s => s.awoken && !s.started && s.enabled && s.gameObject.activeInHierarchy)) {
				script.started = true;
				script.Call ("Start");
			}
		}

		// Enter on the first frame two enabled boxes overlap, Stay on the later ones, Exit when they part.
		static void Triggers () {
			List<BoxCollider> boxes = Active ().SelectMany (g => g.components.OfType<BoxCollider> ()).Where (b => b.enabled).ToList ();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)> ();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (boxes [i].Overlaps (boxes [j])) {
						now.Add ((boxes [i], boxes [j]));
					}
				}
			}
			HashSet<(BoxCollider, BoxCollider)> before = touching;
			touching = now;
			foreach ((BoxCollider a, BoxCollider b) in now) {
				Send (before.Contains ((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
			}
			foreach ((BoxCollider a, BoxCollider b) in before.Where (p => !now.Contains (p))) {
				Send ("OnTriggerExit", a, b);
			}
		}

		static void Send (string message, BoxCollider a, BoxCollider b) {
			a.gameObject.SendMessage (message, b);
			b.gameObject.SendMessage (message, a);
		}
	}
}
