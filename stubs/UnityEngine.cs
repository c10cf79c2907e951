// Stand-in for the Unity engine (namespace UnityEngine): only the members that the scripts in src/
// call, plus what a host needs to build scenes. No rendering, physics, audio or assets; the player
// loop that runs the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a null reference is false in this stub; in Unity a destroyed object also tests
		/// false.
		/// </summary>
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null); }

		// Clones a GameObject with its own copies of its components and children.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only GameObjects can be cloned here, since any other Object fails the cast. Unity's
			// Instantiate also clones components and other Objects.
			GameObject clone = ((GameObject)original).Clone (null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static Object FindObjectOfType (Type type) {
			return Engine.Active ().SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes in this stub. Unity also calls OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () where T : class { return components.OfType<T> ().FirstOrDefault (); }

		/// <summary>
		/// Awake waits for the engine's next wake pass in this stub. Unity calls Awake at once when
		/// a script is added to an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public static GameObject Find (string name) { return Engine.Active ().FirstOrDefault (g => g.name == name); }

		/// <summary>
		/// Any string works as a tag in this stub. Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Active ().FirstOrDefault (g => g.tag == tag); }

		/// <summary>
		/// A message with no receiving method is silently dropped here. Unity's default options log
		/// an error for it.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) {
				script.Call (methodName, value);
			}
		}

		internal GameObject Clone (Transform parent) {
			GameObject copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Where (c => !(c is Transform))) {
				copy.components.Add (c.CopyTo (copy));
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }

		internal virtual Component CopyTo (GameObject owner) {
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print (object message) { Console.WriteLine (message); }

		// Runs to the first yield at once; the rest runs in the frames (Engine).
		public void StartCoroutine (IEnumerator routine) { Engine.Run (routine); }

		public void StartCoroutine (string methodName) { StartCoroutine ((IEnumerator)Call (methodName)); }

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.repeats.Add (new Engine.Repeat { script = this, method = methodName, wait = time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName) {
			Engine.repeats.RemoveAll (r => r.script == this && r.method == methodName);
		}

		// Script methods are private and found by name, as Unity does; an exception is logged and the
		// frame goes on, as in Unity's console.
		internal object Call (string methodName, params object[] args) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) {
				return null;
			}
			try {
				return m.Invoke (this, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
				return null;
			}
		}

		internal override Component CopyTo (GameObject owner) {
			MonoBehaviour c = (MonoBehaviour)base.CopyTo (owner);
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Transform GetChild (int index) { return children [index]; }

		// Parent's position plus the local one: no parent rotation or scale.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : Quaternion.Euler (parent.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parent == null ? value : Quaternion.Euler (value.eulerAngles - parent.rotation.eulerAngles); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			double flat = Math.Sqrt (d.x * d.x + d.z * d.z);
			rotation = Quaternion.Euler ((float)(-Math.Atan2 (d.y, flat) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0f);
		}

		public void Rotate (Vector3 eulers) { localRotation = Quaternion.Euler (localRotation.eulerAngles + eulers); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float distance = (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
			return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
		}

		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	// Keeps only its Euler angles, each normalised to 0..360.
	public struct Quaternion {
		Vector3 angles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { angles = new Vector3 (Wrap (x), Wrap (y), Wrap (z)) };
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles { get { return angles; } }

		static float Wrap (float angle) {
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
	}

	// Blank placeholders for the art.
	public class Material : Object { }
	public class Sprite : Object { }

	public static class RenderSettings {
		public static Material skybox;
		public static Color ambientLight;
	}

	public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public bool isKinematic;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool value) && value; }
	}

	public class Camera : Behaviour { }
	public class AudioListener : Behaviour { }

	public class Collider : Component {
		public bool enabled = true;
	}

	// An axis-aligned box around the object's position; the host sets its size.
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3 (1f, 1f, 1f);

		internal bool Overlaps (BoxCollider other) {
			Vector3 a = transform.position + center, b = other.transform.position + other.center;
			return Math.Abs (a.x - b.x) * 2f < size.x + other.size.x && Math.Abs (a.y - b.y) * 2f < size.y + other.size.y
				&& Math.Abs (a.z - b.z) * 2f < size.z + other.size.z;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	// Kept in memory only.
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue) { return ints.TryGetValue (key, out int value) ? value : defaultValue; }
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static bool HasKey (string key) { return ints.ContainsKey (key); }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Application {
		public static int loadedLevel { get; private set; }

		public static void LoadLevel (int index) {
			loadedLevel = index;
			Engine.Load (index);
		}

		/// <summary>
		/// Prints the address instead of opening it, as Unity would.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL " + url); }
	}
}
