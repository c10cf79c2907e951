/*
 * Keeps this object at its own x and y and copies the target's z every frame, so it tracks
 * movement along one axis only.
 */
using UnityEngine;

public class MiniMapFollow : MonoBehaviour {

	public GameObject target;
	float tempX;
	float tempY;
	float tempZ;

	float rotateY;
	float rotateZ;

	void Start () {
	
	}
	
	void Update () {
		tempX = transform.position.x;
		tempZ = target.transform.position.z;
		tempY = transform.position.y;
		transform.position = new Vector3 (tempX, tempY, tempZ);
	}
}
