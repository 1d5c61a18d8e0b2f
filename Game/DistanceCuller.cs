/*
 * At start, gives the camera on this object per-layer cull distances: inspector values for layers
 * 16–19 and a fixed 40 for layer 11.
 */
using UnityEngine;

public class DistanceCuller : MonoBehaviour {

	public float d1;
	public float d2;
	public float d3;
	public float d4;

	private void Start () {
		// Assign a cull distance for each layer
		float[] distances = new float[32];
		distances[16] = d1;
		distances[17] = d2;
		distances[18] = d3;
		distances[19] = d4;
		distances[11] = 40.0f;
		// Layers left at zero fall back to the camera's far clip plane.
		camera.layerCullDistances = distances;
	}
}
