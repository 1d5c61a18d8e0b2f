/*
 * Rotates this object every frame by dir, scaled by frame time multiplied by the time scale.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {

	[SerializeField] private Vector3 dir;

	[SerializeField] private float rate;

	void Update() {
		rate = Time.deltaTime*Time.timeScale;
		transform.Rotate(dir.x * rate, dir.y * rate, dir.z * rate);
	}
}
