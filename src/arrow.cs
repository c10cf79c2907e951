/*
 * Turns this pointer every frame to face the current object tagged arrowLook, keeping only the yaw
 * by forcing x to -90 and z to 0.
 */
using UnityEngine;

public class arrow : MonoBehaviour {

	public GameObject look;
	public GameObject pos;

	void Start () {
		if (GameObject.FindGameObjectWithTag ("arrowLook")) {
			look = GameObject.FindGameObjectWithTag ("arrowLook");
		}
	}
	

	void Update () {
		// The search repeats every frame so a newly active tagged target is used; if none is
		// found, the previous look stays.
		if (GameObject.FindGameObjectWithTag ("arrowLook")) {
			look = GameObject.FindGameObjectWithTag ("arrowLook");
		}

		transform.LookAt (look.transform.position);
		Vector3 tmp = transform.rotation.eulerAngles;
		tmp.x = -90;
		tmp.z = 0;
		transform.rotation = Quaternion.Euler (tmp);

	}
}
