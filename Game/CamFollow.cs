using UnityEngine;

/// <summary>
/// Run camera: follows its target from distance (along z, negative is behind) and height, and
/// jolts briefly on Shake.
/// </summary>
public class CamFollow : MonoBehaviour {

	public Transform target;
	public float distance = -7f;
	public float height = 7f;

	[SerializeField] private float shakeTime = 0.3f;
	[SerializeField] private float shakeAmount = 0.4f;
	private float shakeLeft;

	void LateUpdate() {
		Vector3 offset = new Vector3(0, height, distance);
		if (shakeLeft > 0) {
			shakeLeft -= Time.deltaTime;
			offset += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
		}
		transform.position = target.position + offset;
	}

	public void Shake() {
		shakeLeft = shakeTime;
	}
}
