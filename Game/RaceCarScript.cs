using UnityEngine;

/// <summary>
/// Drives a car from touch buttons or tilt, picks a gear from front-wheel rpm, and brakes when the
/// engine rpm and the throttle sign disagree.
/// </summary>
public class RaceCarScript : MonoBehaviour {

	private Transform respawnPoint;
	private float respawnReq;
	private float dragMulti;

	private static float carSpeed;
	public Transform sight;

	WheelHit hit;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	public Transform centreOfMass;

	public float[] GearRatio;
	public int CurrentGear = 0;

	private float currentRPM = 0;
	
	[SerializeField]
	private double EngineTorque;
	public double MaxEngineRPM = 3000.0f;
	public double MinEngineRPM = 1000.0f;
	private double EngineRPM = 0.0f;
	public float speed;
	public float brakingTorque = 160f;
	public float handling = 3f;
	public float maxSpeed = 220f;

	//Use some constants from the input class instead of a variables
	private static float VERTI;
	private static float HORI;
	private int controls;

	//Create rect for the screen touch section
	private Rect leftButton;
	private Rect rightButton;
	private Rect brakeButton;

	public float lowSpeed;
	public float lowSpeedSteer;
	public float medSpeed;
	public float medSpeedSteer;
	public float highSpeedSteer;

	public AudioClip[] crash;
	public GUIText debug;

	[SerializeField] private Renderer carBody;
	[SerializeField] private Renderer[] tires;

	[SerializeField] private Texture2D[] bodyColors;
	[SerializeField] private Texture2D[] tireTextures;

	// Use this for initialization
	public void Start () {
		//Set centre of gravity
		rigidbody.centerOfMass = centreOfMass.localPosition;
		//Set the drag multi
		dragMulti = 1f;
		respawnReq = Time.time;
		
		HoldCar();
	}

	/// <summary>
	/// Returns 1 only when r1 lies strictly inside r2; a touch is passed as a zero-size rect, so a
	/// point exactly on a button edge counts as outside.
	/// </summary>
	private int IsInsideRect(Rect r1, Rect r2) {
		if (r1.x > r2.x && r1.y > r2.y && (r1.width + r1.x < r2.width + r2.x)
		    && (r1.height + r1.y < r2.height + r2.y)) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Each level adds 13% of the current value, so calling this twice compounds: maxSpeed 220 with
	/// speedLevel 2 becomes 220 + 220*2*0.13 = 277.2, and a second call starts from 277.2.
	/// </summary>
	public void Customise(int carColor_, int carTire_, int speedLevel_, int brakeLevel_, int handlingLevel_) {
		Debug.Log("Customisation received : " + carColor_ + " - " + carTire_ + " - " + speedLevel_ + " - " + brakeLevel_ + " - " + handlingLevel_);
		
		//First the color

		carBody.material.mainTexture = bodyColors[carColor_];
		foreach (Renderer tire in tires) {
			tire.material.mainTexture = tireTextures[carTire_];
		}

		//Just the speed level
		maxSpeed += maxSpeed*speedLevel_*0.13f;
		brakingTorque += brakingTorque*brakeLevel_*0.13f;
		handling += handling*handlingLevel_*0.13f;
	}

	// Update is called once per frame
	public void Update () {
		speed = rigidbody.velocity.magnitude;
		carSpeed = speed;
		//Set drag to control overspeed
		rigidbody.drag = dragMulti*0.05f;

		// controls == 1 means on-screen buttons; any other value falls through to tilt steering.
		if (controls == 1) {
			int braking;
			//Check for player touches
			if (Input.touchCount > 0) {
				//Start braking only after the user lifts his thumb
				braking = 0;
				// Set to 1 when any touch lands on a steer button, so that thumb is not read as a
				// brake press.
				int tempThumb = 0;
				foreach (Touch touch in Input.touches) {

					//If the left has been hit
					if(IsInsideRect(new Rect(touch.position.x, touch.position.y, 0,0),
					                leftButton) == 1) {
						
						tempThumb = 1;
						
						//Move slowly towards target point
						HORI = Mathf.MoveTowards(HORI, -1.1f, 3*Time.deltaTime);
					}
					//If the right has been hit
					if(IsInsideRect(new Rect(touch.position.x, touch.position.y, 0,0),
					                     rightButton) == 1) {
						tempThumb = 1;
						//Move slowly towards target point
						HORI = Mathf.MoveTowards(HORI, 1.1f, 3*Time.deltaTime);
					}
					//If the a button has been touched
					if(IsInsideRect(new Rect(touch.position.x, touch.position.y, 0,0),
					                     brakeButton) == 1) {
						braking = 1;
					}
				}

				//Check if anything finger at all
				if (tempThumb == 0) {
					//At least one
					if(Input.touchCount >= 1) {
						// A touch that is on no steer button is taken as the brake finger.
						braking = 1;
					}
					
				} else if(tempThumb == 1 && Input.touchCount >= 2) {
					// With one thumb steering, a second finger anywhere means brake.
					braking = 1;
				}

				//If the angle is negative, then it should accelerate
				//Start slowing down if thumb is held down, even if either left
				//Or right button is being touched
				
				
				if (braking == 1) {
					VERTI = -1;
				} else {
					VERTI = 1;
				}
				
				
			} else {
				//Return to normal
				HORI = Mathf.Lerp(HORI, 0f, 0.5f);
				VERTI = 1;
			}
		} else {
			//Take input from the accelerometer
			//The horizontal
			//No negation
			HORI = Mathf.Sin(Input.acceleration.x)*handling;
			if(Input.touchCount > 0) {
				VERTI = -1;
			} else {
				VERTI = 1;
			}
		}

		//Now get the rpm from the wheels
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2f * GearRatio[CurrentGear];
		ShiftGears();

		//Set the pitch of the car's audio mixer
		audio.pitch = ((float) (EngineRPM / MaxEngineRPM) + 1) * Time.timeScale;

		//If the speed is greater than max, then increase drag
		if (speed > maxSpeed) {
			dragMulti = 50f;
		} else { 
			dragMulti = 1f;
		}

		//Apply the motor torque to the rear wheels to give a rear-wheel drive car
		//If the RPM is low and the raw input is negative then apply brakes instead
		//Wait, if the RPM is less than 0 then slow down
		if (EngineRPM*VERTI < 0) {
			FrontLeftWheel.brakeTorque = brakingTorque;
			FrontRightWheel.brakeTorque = brakingTorque;
			BackLeftWheel.motorTorque = 0;
			BackRightWheel.motorTorque = 0;
		} else {
			FrontLeftWheel.brakeTorque = 0f;
			FrontRightWheel.brakeTorque = 0f;
			// Dividing by the gear ratio gives less torque in gears with a larger ratio; a zero
			// ratio would make this infinite.
			BackLeftWheel.motorTorque = (float) EngineTorque/GearRatio[CurrentGear] * VERTI;
			BackRightWheel.motorTorque = (float) EngineTorque/GearRatio[CurrentGear] * VERTI;
		}

		if (carSpeed < lowSpeed) {
			FrontLeftWheel.steerAngle = FrontRightWheel.steerAngle = lowSpeedSteer * HORI * handling;
		} else if(carSpeed < medSpeed) {
			FrontLeftWheel.steerAngle = FrontRightWheel.steerAngle = medSpeedSteer * HORI * handling;
		} else {
			FrontLeftWheel.steerAngle = FrontRightWheel.steerAngle = highSpeedSteer * HORI * handling;
		}
	}

	/// <summary>
	/// Upshift picks the first (lowest index) gear that brings rpm under the maximum; downshift
	/// picks the last gear that lifts rpm above the minimum. If none match, the gear is kept.
	/// </summary>
	public void ShiftGears() {
		//Basic function to shift gears
		if (EngineRPM >= MaxEngineRPM) {
			int shift = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++) {
				if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM) {
					shift = i;
					break;
				}
			}
			CurrentGear = shift;
		}
		if (EngineRPM <= MinEngineRPM) {
			int shift = CurrentGear;
			for (int i = GearRatio.Length - 1; i >= 0; i--) {
				if (FrontLeftWheel.rpm * GearRatio[i] > MinEngineRPM) {
					shift = i;
					break;
				}
			}
			CurrentGear = shift;
		}
	}

	///In-game accessible public methods
	public float MaxSpeed() {
		return maxSpeed;
	}
	
	public static float CarSpeed() {
		return carSpeed;
	}
	
	//Returns the player vision array to unity classes
	public Transform GetSight() {
		return sight;
	}

	//Sets the controls
	public void SetControl(int recControls) {
		controls = recControls;
	}

	public void SetLeftButton(Rect left) {
		leftButton = left;
	}

	public void SetRightButton(Rect right) {
		rightButton = right;
	}

	public void SetBrakeButton(Rect brake) {
		brakeButton = brake;
	}

	/// <summary>
	/// Infinite wheel mass keeps the car pinned in place until LetGo restores a mass of 1.
	/// </summary>
	public void HoldCar() {
		BackRightWheel.mass = BackLeftWheel.mass = FrontRightWheel.mass = FrontLeftWheel.mass = Mathf.Infinity;
	}

	public void LetGo() {
		BackRightWheel.mass = BackLeftWheel.mass = FrontRightWheel.mass = FrontLeftWheel.mass = 1;
	}

	public float TellMaxSpeed() {
		return maxSpeed;
	}

	public void RespawnUpdate(Transform recRespawnPoint, int recRespawnDestination) {
		respawnPoint = recRespawnPoint;
	}

	/// <summary>
	/// Respawns are spaced at least 3 seconds apart, counted from Start or the last respawn;
	/// respawnPoint must be set by RespawnUpdate first.
	/// </summary>
	public void RespawnNow() {
		if (Time.time - respawnReq > 3.0f) {
			rigidbody.velocity = new Vector3(0,0,0);
			// A random integer 0 to 3 is added to the height, since the int overload of
			// Random.Range excludes its upper bound.
			transform.position = new Vector3(respawnPoint.position.x, respawnPoint.position.y + Random.Range(0,4), respawnPoint.position.z);
			transform.rotation = respawnPoint.rotation;
			respawnReq = Time.time;
		}
	}
}
