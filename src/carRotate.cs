/*
 * Spins this object about its local up axis at 8 degrees per second.
 */
using UnityEngine;

public class carRotate : MonoBehaviour {
	
	void Start () {
	
	}
	

	void Update () {
		transform.Rotate (Vector3.up * Time.deltaTime * 8f);

	}
}
