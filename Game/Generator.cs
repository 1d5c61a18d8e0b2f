using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Run traffic: rows of NPC cars ahead of the player. A car that reaches the npcKiller behind the
/// player comes back ahead of the farthest row; in game mode 0 one car is the robber, and the cars
/// placed keep out of its lane.
/// </summary>
public class Generator : MonoBehaviour {

	public static Generator Instance;

	[SerializeField] private GameObject[] npcPrefabs;
	private Transform player;
	[SerializeField] private int rows = 5;
	[SerializeField] private int carsPerRow = 2;
	[SerializeField] private float rowGap = 40f;
	[SerializeField] private float[] laneX = { -5.25f, -1.75f, 1.75f, 5.25f };

	private NPC[,] cars;
	private float[] rowZ;
	private float farthestZ;
	private List<NPC> queued = new List<NPC>();
	private NPC robber;
	private int robberLane = -1;
	private int trafficMode;

	void Awake() {
		Instance = this;
	}

	void Start() {
		trafficMode = Manager.Instance.GetTrafficMode();
		player = GameObject.FindWithTag("Player").transform;
		cars = new NPC[rows, carsPerRow];
		rowZ = new float[rows];
		farthestZ = player.position.z;
		for (int i = 0; i < rows; i++) {
			farthestZ = rowZ[i] = farthestZ + rowGap;
			for (int j = 0; j < carsPerRow; j++) {
				cars[i, j] = Spawn(Random.Range(0, npcPrefabs.Length), "npc_" + i + "_" + j);
				cars[i, j].SetIdentity(i, j);
				Place(cars[i, j], rowZ[i], i);
			}
		}
		if (Manager.Instance.GetGameMode() == 0) {
			NextRobber();
		}
	}

	void Update() {
		// The robber steers into the lane it picked.
		if (robber) {
			Vector3 p = robber.transform.position;
			robber.transform.position = new Vector3(Mathf.MoveTowards(p.x, laneX[robber.GetLane()], 5f * Time.deltaTime), p.y, p.z);
		}
	}

	NPC Spawn(int type, string carName) {
		GameObject car = (GameObject)Instantiate(npcPrefabs[type], Vector3.zero, Quaternion.identity);
		car.name = carName;
		car.SetActive(true);
		return car.GetComponent<NPC>();
	}

	// Puts the car at z in a lane that no other car of its row and not the robber holds.
	void Place(NPC car, float z, int row) {
		List<int> free = new List<int>();
		for (int lane = 0; lane < laneX.Length; lane++) {
			if (lane != robberLane || car == robber) {
				free.Add(lane);
			}
		}
		for (int j = 0; row >= 0 && j < carsPerRow; j++) {
			NPC other = cars[row, j];
			if (other && other != car) {
				free.Remove(other.GetLane());
			}
		}
		int chosen = free[Random.Range(0, free.Count)];
		car.transform.position = new Vector3(laneX[chosen], 1f, z);
		car.SetLane(chosen);
		car.DecideSpeedAndRotation(trafficMode);
	}

	public void Resurrect(int i, int j) {
		if (i >= rows) {
			Destroy(queued[i - rows].gameObject);
			return;
		}
		// The row moves ahead of the farthest one, unless it is the farthest (its other car came back
		// first) and still ahead of the player.
		if (rowZ[i] < farthestZ || rowZ[i] <= player.position.z) {
			farthestZ = rowZ[i] = farthestZ + rowGap;
		}
		Place(cars[i, j], rowZ[i], i);
	}

	// Lines up num cars of prefab type, one behind the other in one lane ahead of the player.
	public void Queue(int type, int num) {
		int lane = Random.Range(0, laneX.Length);
		if (lane == robberLane) {
			lane = (lane + 1) % laneX.Length;
		}
		for (int k = 0; k < num; k++) {
			NPC car = Spawn(type, "queue_" + queued.Count);
			car.SetIdentity(rows + queued.Count, 0);
			queued.Add(car);
			car.transform.position = new Vector3(laneX[lane], 1f, player.position.z + 60f + k * 10f);
			car.SetLane(lane);
			car.DecideSpeedAndRotation(trafficMode);
		}
	}

	public void SetRobberLane(int lane) {
		robberLane = lane;
	}

	// The intercepted robber's place goes to a new car ahead of the traffic, which becomes the robber.
	public void NextRobber() {
		int i = robber ? robber.i : 0, j = robber ? robber.j : 0;
		Destroy(cars[i, j].gameObject);
		farthestZ = rowZ[i] = farthestZ + rowGap;
		robber = cars[i, j] = Spawn(Random.Range(0, npcPrefabs.Length), "robber");
		robber.SetIdentity(i, j);
		Place(robber, rowZ[i], i);
		StartCoroutine(Flee(robber));
	}

	// The robber flees once its own Start has run.
	IEnumerator Flee(NPC car) {
		yield return null;
		car.SetRobber();
	}
}
