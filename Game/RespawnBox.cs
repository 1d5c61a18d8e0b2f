/*
 * Works as a respawn checkpoint for cars whose root object has one of five tags. Entering its
 * trigger passes this box's next point and waypoint index to the car's RespawnUpdate. Colliding
 * with it calls the car's RespawnNow instead. Each handler looks for AutoCar and RaceCarScript
 * components on the root.
 */
using UnityEngine;

public class RespawnBox : MonoBehaviour {

	[SerializeField] private int nextWP;
	[SerializeField] private Transform nextPoint;

	void Start() {
		if (transform.childCount > 0) {
			// When the box has a child, its first child replaces the next point set in the
			// inspector.
			nextPoint = transform.GetChild(0);
		}
	}

	void OnTriggerEnter(Collider other) {
		switch (other.gameObject.transform.root.tag) {
		case "Player":
		case "FE":
		case "LO":
		case "LA":
		case "JA":
				// The two component checks are independent, so a root with both components gets
				// both calls.
				if (other.transform.root.gameObject.GetComponent<AutoCar>()) {
					other.transform.root.gameObject.GetComponent<AutoCar>().RespawnUpdate(nextPoint, nextWP);
				}
				if (other.transform.root.gameObject.GetComponent<RaceCarScript>()) {
					other.transform.root.gameObject.GetComponent<RaceCarScript>().RespawnUpdate(nextPoint, nextWP);
				}
				break;
		default:
				break;
		}
	}

	void OnCollisionEnter(Collision other) {
		switch (other.gameObject.transform.root.tag) {
		case "Player":
		case "FE":
		case "LO":
		case "LA":
		case "JA":
				if (other.transform.root.gameObject.GetComponent<AutoCar>()) {
					other.transform.root.gameObject.GetComponent<AutoCar>().RespawnNow();
				}
				if (other.transform.root.gameObject.GetComponent<RaceCarScript>()) {
					other.transform.root.gameObject.GetComponent<RaceCarScript>().RespawnNow();
				}
				break;
		default:
				break;
		}
	}

}
