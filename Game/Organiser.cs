/*
 * Drives one game session in either mode. Awake picks the player car that matches the garage car
 * id. Start customises it and then either begins the countdown (mode 2) or hands the car to the
 * camera (other modes). Scene scripts report laps, overtakes, intercepted robbers, heat and the
 * end of a run through public methods. Both modes end in Finish, which shows the results, adds the
 * cash reward and shows whichever ads are loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a race (game mode 2) or a run (modes 0 and 1): sets the player's car up from the Manager,
/// keeps the HUD, pauses, and ends with the results, the reward and the ads.
/// </summary>
public class Organiser : MonoBehaviour {

	public static Organiser Instance;

	[SerializeField] private GUIText header;
	[SerializeField] private GameObject resultsPanel;
	[SerializeField] private GUIText resultsText;
	[SerializeField] private GameObject pausePanel;

	//Race
	[SerializeField] private RaceCarScript[] raceCars = new RaceCarScript[0];
	private RaceCarScript raceCar;
	[SerializeField] private AutoCar[] aiCars;
	[SerializeField] private Speedo speedo;
	[SerializeField] private GUIText countdown;
	[SerializeField] private int totalLaps = 3;
	[SerializeField] private int[] positionRewards = { 1000, 600, 300, 150, 50 };
	/// <summary>
	/// Completed laps keyed by car tag; a tag missing from the dictionary counts as zero laps.
	/// </summary>
	private Dictionary<string, int> laps = new Dictionary<string, int>();

	//Run
	[SerializeField] private RunCarScript[] runCars = new RunCarScript[0];
	private RunCarScript runCar;
	[SerializeField] private CamFollow camFollow;
	[SerializeField] private GUIText distanceText;
	[SerializeField] private GUIText overtakesText;
	[SerializeField] private GUIText heatText;
	[SerializeField] private int robberReward = 500;
	private float startZ;
	private int distance;
	private int overtakes;
	private int robbers;

	private bool paused;
	private bool over;

	void Awake() {
		Instance = this;
		raceCar = Pick(raceCars);
		runCar = Pick(runCars);
	}

	// The scene holds a player car for each garage car: the chosen one takes the road, the others stay off.
	T Pick<T>(T[] cars) where T : Component {
		int id = Manager.Instance.GetCarId();
		for (int i = 0; i < cars.Length; i++) {
			cars[i].gameObject.SetActive(i == id);
		}
		// Whenever the array is not empty, the car id must be below its length; an empty array
		// yields null.
		return cars.Length > 0 ? cars[id] : null;
	}

	void Start() {
		Manager m = Manager.Instance;
		if (m.GetGameMode() == 2) {
			raceCar.Customise(m.GetColorId(), m.GetTireId(), m.GetParamLevel(2), m.GetParamLevel(3), m.GetParamLevel(4));
			if (SystemInfo.supportsAccelerometer) {
				raceCar.SetControl(0);
			} else {
				// Left and right buttons take two strips, each 15% of the width, from the left
				// edge. The brake takes the last 30% of the width. All three are 40% of the screen
				// height, starting at y 0.
				raceCar.SetControl(1);
				raceCar.SetLeftButton(new Rect(0, 0, Screen.width * 0.15f, Screen.height * 0.4f));
				raceCar.SetRightButton(new Rect(Screen.width * 0.15f, 0, Screen.width * 0.15f, Screen.height * 0.4f));
				raceCar.SetBrakeButton(new Rect(Screen.width * 0.7f, 0, Screen.width * 0.3f, Screen.height * 0.4f));
			}
			speedo.SetCar(raceCar.gameObject, raceCar.TellMaxSpeed());
			header.text = "LAP 1/" + totalLaps;
			StartCoroutine(Countdown());
		} else {
			runCar.SetGameMode(m.GetGameMode());
			runCar.SetTrafficMode(m.GetTrafficMode());
			runCar.Customise(m.GetColorId(), m.GetTireId(), m.GetParamLevel(2), m.GetParamLevel(3), m.GetParamLevel(4));
			runCar.SetCamFollow(camFollow);
			camFollow.target = runCar.transform;
			startZ = runCar.transform.position.z;
		}
	}

	IEnumerator Countdown() {
		// Shows 3, 2, 1 one second apart in scaled time, so pausing also pauses the countdown.
		// Then the player and the AI cars are released together.
		for (int i = 3; i > 0; i--) {
			countdown.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
		countdown.text = "GO!";
		raceCar.LetGo();
		speedo.Enable();
		foreach (AutoCar car in aiCars) {
			car.GoCar();
		}
	}

	void Update() {
		if (runCar && !over) {
			// Metres travelled along z since Start, truncated toward zero.
			distance = (int)(runCar.transform.position.z - startZ);
			distanceText.text = distance + " m";
		}
	}

	//Race ***********************

	// Counts the laps of the car with that tag; the player's last lap ends the race.
	public void IncrementLap(string tag) {
		laps[tag] = Laps(tag) + 1;
		// Only the player's final lap finishes the race, and only once.
		if (tag != "Player" || Laps(tag) != totalLaps || over) {
			return;
		}
		// Position is one plus the number of AI cars that have already completed totalLaps.
		// Example: with two AI cars done, position is 3 and the default reward is
		// positionRewards[2] = 300.
		int position = 1;
		foreach (AutoCar car in aiCars) {
			if (Laps(car.tag) >= totalLaps) {
				position++;
			}
		}
		speedo.Disable();
		raceCar.HoldCar();
		int reward = positionRewards[position - 1];
		Finish("POSITION " + position + "\nREWARD $ " + reward, reward);
	}

	public void HeaderChange() {
		// Mathf.Min keeps the header at totalLaps after the final lap.
		header.text = "LAP " + Mathf.Min(Laps("Player") + 1, totalLaps) + "/" + totalLaps;
	}

	int Laps(string tag) {
		return laps.ContainsKey(tag) ? laps[tag] : 0;
	}

	//Run ************************

	public void CloseOvertake() {
		overtakes++;
		overtakesText.text = "OVERTAKES " + overtakes;
	}

	public void RobberIntercepted() {
		robbers++;
		Generator.Instance.NextRobber();
	}

	public void UpdateHeatLevel(int heat) {
		heatText.text = "HEAT " + heat;
	}

	public void RunOver() {
		// Example: 2345 m, 4 overtakes and 1 robber with the default 500 reward give 234 + 200 +
		// 500 = 934.
		int reward = distance / 10 + overtakes * 50 + robbers * robberReward;
		Finish("DISTANCE " + distance + " m\nOVERTAKES " + overtakes + "\nROBBERS " + robbers + "\nREWARD $ " + reward, reward);
	}

	//Both ***********************

	void Finish(string results, int reward) {
		// Setting over freezes the distance display and blocks pausing from now on.
		over = true;
		resultsPanel.SetActive(true);
		resultsText.text = results;
		Manager.Instance.AddCash(reward);
		if (FI_BannerAd.IsLoaded()) {
			FI_BannerAd.ShowAd("BOTTOM_CENTER");
		}
		if (FI_InterstitialAd.IsLoaded()) {
			FI_InterstitialAd.ShowAd();
		}
	}

	// Once the race or run is over, the results stay.
	public void TogglePause() {
		if (over) {
			return;
		}
		paused = !paused;
		// Pausing sets both the time scale and the audio volume to 0; resuming sets both back to
		// 1.
		Time.timeScale = AudioListener.volume = paused ? 0f : 1f;
		pausePanel.SetActive(paused);
		if (!paused) {
			// Resuming removes the banner that was shown during the pause.
			FI_BannerAd.DestroyAd();
		} else if (FI_BannerAd.IsLoaded()) {
			FI_BannerAd.ShowAd("BOTTOM_CENTER");
		}
	}
}
