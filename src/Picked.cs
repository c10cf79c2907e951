/*
 * Completes a pickup. When an object tagged Character enters, it counts the pickup on GameManager,
 * hides the pick point and starts the boarding animation. Startcar opens the door after 1.5
 * seconds. After another 0.6 seconds it hides the passenger and restores driving, the camera and
 * the timer. After 0.2 seconds more it resets the door's local pose for the current car scene. The
 * picked flag blocks a second entry until boarding is done.
 */
using UnityEngine;
using System.Collections;




public class Picked : MonoBehaviour {


	public GameObject carControls;
	public GameObject door;
	public GameObject car;
	public GameObject character;
	public GameObject doorPos;
	public GameObject pickPoint;
	public Camera cam1;
	public Camera cam2;
	public GameManager GM;

	bool picked;
	public GameObject arrow;

	void Start(){
		// Replaces the inspector car with the object tagged Car.
		car = GameObject.FindGameObjectWithTag ("Car");
	}


	void OnTriggerEnter (Collider col) {
		if ((picked == false) && (col.gameObject.tag == "Character")) {
			picked = true;
			GM.pickedCharacters ++;
			print ("Picked " + GM.pickedCharacters);
			pickPoint.SetActive (false);
			character = col.gameObject;
			character.GetComponent<Animator> ().SetBool ("car",true);
			StartCoroutine (Startcar ());
		}
	}

	IEnumerator Startcar(){
		// WaitForSeconds uses scaled time, so these waits stall while Time.timeScale is 0.
		yield return new WaitForSeconds(1.5f);
		door.transform.position=doorPos.transform.position;
		door.transform.rotation = doorPos.transform.rotation;
		yield return new WaitForSeconds(0.6f);
		character.SetActive (false);
		carControls.SetActive (true);
		// The car's Rigidbody sits on the root of this object's hierarchy; clearing the
		// FreezePosition set in PickCharacter.park lets the car drive again.
		transform.root.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		transform.root.GetComponent<Rigidbody> ().isKinematic = false;
		GM.timer.SetActive (true);
		cam1.gameObject.SetActive (true);
		cam2.gameObject.SetActive (false);

		// The flag is reset before the last wait, so another passenger could board while the door
		// is still being reset.
		picked = false;
		yield return new WaitForSeconds (0.2f);
		if(Application.loadedLevel == 2){
			door.transform.localPosition = new Vector3 (0f, 0f, 0f);
			door.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		}
		else if(Application.loadedLevel == 3){
			door.transform.localPosition = new Vector3 (0.258f, 0.241f, 0.193f);
			door.transform.localRotation = Quaternion.Euler (1.52f, 0.34f, 0f);
		}
		else if(Application.loadedLevel == 4){
			door.transform.localPosition = new Vector3 ( 0.463f, 0.179f, 0.097f);
			door.transform.localRotation = Quaternion.Euler (0f, 0.14f, 0f);
		}
		else if(Application.loadedLevel == 5){
			door.transform.localPosition = new Vector3 ( 0.83f, 0.22f, 0.15f);
			door.transform.localRotation = Quaternion.Euler (1.5f, 0.5f, 0f);
		}
		else if(Application.loadedLevel == 6){
			door.transform.localPosition = new Vector3 ( 0.24f, 0.21f, 0.23f);
			door.transform.localRotation = Quaternion.Euler (0f, -0.4f, 0f);
		}
	}
}
