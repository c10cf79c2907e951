/*
 * Walks a passenger toward the car's door once it enters a trigger named pick. Start takes the
 * first child of the object tagged Car as the door, and Update moves toward it at one unit per
 * second while the walk flag is set.
 */
using UnityEngine;

public class character : MonoBehaviour {
	public GameObject car;
	public GameObject carDoor;
	bool move;

	void Start(){
		car = GameObject.FindGameObjectWithTag ("Car");
		carDoor = car.transform.GetChild (0).gameObject;
	}

	void Update(){
		if (move == true) {
			transform.position = Vector3.MoveTowards (transform.position, carDoor.transform.position, Time.deltaTime);
		}
	}

	void CharacterMove(){
		move = true;
		GetComponent<Animator> ().SetBool ("walk",true);
	}


	void OnTriggerEnter(Collider col){
		if (col.gameObject.name == "pick") {
			CharacterMove ();
		}
	}
}
