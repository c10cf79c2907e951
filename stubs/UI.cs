// Stand-in for Unity's UI classes (namespace UnityEngine.UI): Image, Text and Button, with only the
// members the scripts use and a click for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0f, 1f); }
		}
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public readonly List<Action> onClick = new List<Action> ();

		// A press reaches the listeners only on an active, enabled and interactable button.
		public void Click () {
			if (interactable && enabled && gameObject.activeInHierarchy) {
				onClick.ForEach (listener => listener ());
			}
		}
	}
}
