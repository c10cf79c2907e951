/*
 * Runs a drop-off zone. While the car's collider stays inside, a radial image fills over about
 * three seconds. When it is full, the car is snapped into the parking spot, a passenger is spawned
 * stepping out, and GameManager's drop count goes up so its Update can detect level completion. A
 * coroutine then closes the door, gives control back after two seconds, hides the passenger two
 * seconds later and activates the next objective unless this point is the last. The door pose it
 * restores depends on the loaded scene index, one per car scene from 2 to 6.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndPoint : MonoBehaviour {
	public GameManager GM;
	public GameObject charctr;
	public GameObject dropPos;
	public GameObject C;
	public GameObject carControls;
	public GameObject car;
	public GameObject door;
	public GameObject doorPos;
	public GameObject parking;
	bool dropped;

	public bool last;
	public GameObject next;

	public Image ParkingImage;

	float rotationX;
	float rotationY;
	float rotationZ;
	public GameObject arr;

	void Start () {
		// Scenes above index 2 look up the door by tag, which replaces the inspector reference;
		// scene 2 keeps the assigned one.
		if (Application.loadedLevel > 2) {
			door = GameObject.FindGameObjectWithTag ("door");
		}
	}


	void OnTriggerStay(Collider col){
		if(col.gameObject.name == "CarCollider"){
			ParkingImage.gameObject.SetActive (true);
			// At one third per second the fill reaches 1 after about three seconds;
			// Image.fillAmount clamps at 1, so the exact equality is reached rather than overshot.
			ParkingImage.fillAmount += (1f / 3f) * Time.deltaTime;

			if (ParkingImage.fillAmount == 1f) {
				park ();
			}
		}
	}

	void OnTriggerExit(Collider col){
		// Any collider leaving resets the fill, not only the car.
		ParkingImage.fillAmount = 0f;
	}


	void park(){
		// Disabling this trigger stops OnTriggerStay, so the drop runs once.
		gameObject.GetComponent<BoxCollider> ().enabled = false;
		GM.droppedCharacters++;
		ParkingImage.fillAmount =0f;
		ParkingImage.gameObject.SetActive (false);
		parking.SetActive (false);
		rotationX = car.transform.eulerAngles.x;
		// Yaw comes from the parking marker, while pitch and roll stay the car's own, so the car
		// lines up with the spot without tilting.
		rotationY = parking.transform.eulerAngles.y;
		rotationZ = car.transform.eulerAngles.z;

		car.transform.position = new Vector3 (parking.transform.position.x, car.transform.position.y, parking.transform.position.z);
		car.transform.rotation = Quaternion.Euler (rotationX, rotationY, rotationZ);

		print ("characters " + GM.droppedCharacters);

		// The character script is disabled right after spawning so the new passenger does not
		// start walking toward the car door.
		charctr = Instantiate (C, dropPos.transform.position,dropPos.transform.rotation) as GameObject;
		charctr.GetComponent<character>().enabled = false;
		charctr.GetComponent<Animator>().SetBool("exit",true);
		// Clearing the tag keeps Picked, which reacts only to objects tagged Character, from
		// picking this spawned passenger up again.
		charctr.tag = "Untagged";
		charctr.GetComponent<BoxCollider> ().enabled = false;
		carControls.SetActive (false);
		// Freezing position holds the car in the spot while the passenger exits; the coroutine
		// clears the constraint afterwards.
		car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition;
		door.transform.position = doorPos.transform.position;
		door.transform.rotation = doorPos.transform.rotation;
		StartCoroutine (chrctrDropped());
	}

	IEnumerator chrctrDropped(){
		yield return new WaitForSeconds (2f);
		dropped = false;
		if (Application.loadedLevel == 2) {
			door.transform.localPosition = new Vector3 (0f, 0f, 0f);
			door.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		}
		else if (Application.loadedLevel == 3) {
			door.transform.localPosition = new Vector3 (0.258f, 0.241f, 0.193f);
			door.transform.localRotation = Quaternion.Euler (1.52f, 0.34f, 0f);
		}
		else if (Application.loadedLevel == 4) {
			door.transform.localPosition = new Vector3 (0.463f, 0.179f, 0.097f);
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
		// Control returns before the second wait, so the player can drive off while the passenger
		// is still visible.
		carControls.SetActive (true);
		car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		car.GetComponent<Rigidbody> ().isKinematic = false;
		yield return new WaitForSeconds (2f);
		charctr.SetActive (false);
		if (last == false) {
			next.SetActive (true);
		}
	}

	}
