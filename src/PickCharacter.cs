/*
 * Runs a pickup zone. After about three seconds of the car's collider staying inside, the timer is
 * hidden and the car is frozen and snapped to the parking spot. The view then switches to the
 * second camera and the pick point is enabled, and Picked finishes the boarding from there.
 */
using UnityEngine;

using UnityEngine.UI;

public class PickCharacter : MonoBehaviour {

	public GameObject carControls;
	public GameObject car;
	public GameObject door;
	public GameObject doorPos;
	public GameObject parking;
	public GameObject pickPoint;
	public Camera cam1;
	public Camera cam2;

	float rotationX;
	float rotationY;
	float rotationZ;

	Vector3 eulerAngles;

	public bool last;
	public bool collide;
	public GameObject next;

	public Image ParkingImage;
	public GameManager GM;

	void Start () {
		// Replaces any inspector-assigned GameManager with the one found in the scene.
		GM = FindObjectOfType (typeof(GameManager)) as GameManager;
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.name == "CarCollider"){
		}
	}

	void OnTriggerStay(Collider col){
		if(col.gameObject.name == "CarCollider"){
			ParkingImage.gameObject.SetActive (true);

			ParkingImage.fillAmount += (1f / 3f) * Time.deltaTime;
			// Uses the same three-second fill as EndPoint; fillAmount clamps at 1, so the equality
			// is reached.
			if (ParkingImage.fillAmount == 1f) {
				GM.timer.SetActive (false);
				park ();
			}
		}
	}



	void OnTriggerExit(Collider col){
		ParkingImage.fillAmount = 0f;
	}



	void park(){
		// Freezing position holds the car still during boarding; Picked clears the constraints
		// afterwards.
		car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition;
		collide = false;
		ParkingImage.fillAmount =0f;
		ParkingImage.gameObject.SetActive (false);
		parking.SetActive (false);
		print ("pick");
		pickPoint.SetActive (true);
		rotationX = car.transform.eulerAngles.x;
		rotationY = parking.transform.eulerAngles.y;
		rotationZ = car.transform.eulerAngles.z;
		car.transform.rotation = Quaternion.Euler (rotationX, rotationY, rotationZ);
		car.transform.position = new Vector3 (parking.transform.position.x, car.transform.position.y, parking.transform.position.z);
		cam1.gameObject.SetActive (false);
		cam2.gameObject.SetActive (true);
		carControls.SetActive (false);
		// Disabling the trigger prevents a second pickup from the same zone.
		gameObject.GetComponent<BoxCollider> ().enabled = false;
		if (last == false) {
			next.SetActive (true);
		}
	}

}
