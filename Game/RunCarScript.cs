using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runner car with lane clamping, tilt steering, and a timed police chase in game mode 1, where
/// hitting civilians starts a chase.
/// </summary>
public class RunCarScript : MonoBehaviour {
	
	//Using runnercar now as a race car
	//Kinda lazy. I know

	//Essentially, game mode 0 - Rambo(Racing?) game mode, where cops shoot on sight
	//Mode one - Traffic mode, where cops need to be dodged

	private bool isDead = false;
	[SerializeField] private GameObject visibleComponents;
	[SerializeField] private Transform policeCar;
	[SerializeField] private float distance;
	private float distanceTravelled = 0;

	//If has been chased by cops for some time
	[SerializeField] private bool isBeingChased = false;
	//Count of number of times it has been chased
	private int chaseCount = 0;

	//If has already collided before
	bool doubleCollision = false;

	//For shakes
	[SerializeField] private CamFollow camFollow;

	//As a direct function of how often user has been chased, this will reduce. 
	//So it becomes more and more likely user will get some chase alerts
	private float chaseTime;
	

	public Transform sight;
	
	public AudioSource policeSiren;
	public AudioSource carCrash;

	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;

	public Transform centreOfMass;

	public static float speed;
	public float EngineRPM;

	private static float VERTI;
	private static float HORI;

	private float counterSteer;
	
	private int controls;

	//Torque to use when being chased
	public float normalTorque;
	public float nitroTorque;
	//Torque to use depending on the health level of the car
	public float torque;
	public float speedLimit;
	public float steeringAngle;
	public float pitchConstant;

	//Customisation properties
	[SerializeField] private Renderer carBody;
	[SerializeField] private Renderer[] tires;
	
	[SerializeField] private Texture2D[] bodyColors;
	[SerializeField] private Texture2D[] tireTextures;

	private int trafficMode;
	private int gameMode;
	
	private int health = 100;
	private float maxSpeed = 85.0f;
	private float handling = 20f;
	private float brakingTorque = 750f;


	//Just setters
	public void SetGameMode(int gameMode_) {
		gameMode = gameMode_;
	}

	public void SetTrafficMode(int trafficMode_) {
		trafficMode = trafficMode_;
	}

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

	// Use this for initialization
	public void Start () {

		//Initial chase time
		chaseTime = 10f;

		//First set the police car eagerly in position
		distance = 5.5f;
		policeCar.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 10);
		//Also set the centre of mass
		rigidbody.centerOfMass = centreOfMass.localPosition;
		
		
	}

	// Update is called once per frame
	public void Update () {

		// Past 7.5 either side the car snaps back to 7, leaving 0.5 of margin so it does not
		// re-trigger every frame.
		if (transform.position.x > 7.5f) {
			transform.position = new Vector3(7f, transform.position.y, transform.position.z);
		} else if (transform.position.x < -7.5f) {
			transform.position = new Vector3(-7f, transform.position.y, transform.position.z);
		}

		// Keeps the height between 0.5 and 1, resetting it to 1 once it goes outside that range.
		if (transform.position.y < 0.5f || transform.position.y > 1f) {
			transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
		}

		if (gameMode == 1) {

			//The heat palpitations
			if(isBeingChased) {
				//First alert to the wrung ears
				policeSiren.volume = Mathf.MoveTowards(policeSiren.volume, 1, Time.deltaTime);
				// Unscaled time keeps the camera moving at real-time speed during slow motion, and
				// stays defined while a pause holds timeScale at zero.
				camFollow.distance = Mathf.MoveTowards(camFollow.distance, -9.5f, 2*Time.unscaledDeltaTime);
				camFollow.height = Mathf.MoveTowards(camFollow.height, 8f, 2*Time.unscaledDeltaTime);
				policeCar.localPosition = new Vector3(policeCar.localPosition.x, policeCar.localPosition.y,
				                                      Mathf.MoveTowards(policeCar.localPosition.z, -distance, 14f*Time.deltaTime));
			} else {
				
				policeSiren.volume = Mathf.MoveTowards(policeSiren.volume, 0, Time.deltaTime);
				camFollow.distance = Mathf.MoveTowards(camFollow.distance, -7f, 2*Time.unscaledDeltaTime);
				camFollow.height = Mathf.MoveTowards(camFollow.height, 7f, 2*Time.unscaledDeltaTime);
				policeCar.localPosition = new Vector3(policeCar.localPosition.x, policeCar.localPosition.y,
				                                      Mathf.MoveTowards(policeCar.localPosition.z, -12f, 7f*Time.deltaTime));
			}
		}

		//Stabilise the car on jumps
		if (transform.eulerAngles.y > 30f && transform.eulerAngles.y < 180f) {
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 30f, transform.eulerAngles.z);
		} else if (transform.eulerAngles.y < 330f && transform.eulerAngles.y > 180f) {
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, -30f, transform.eulerAngles.z);
		}

		speed = rigidbody.velocity.magnitude;

		//Take inputs

		//check for player touches
		if(Input.touchCount > 0) {
			VERTI = -1;
		} else {
			VERTI = 1;
		}

		torque = normalTorque;

		// Asin of a tilt of ±1 gives ±π/2, so HORI spans about ±2.5; a reading outside [-1,1]
		// is clamped to it first.
		HORI = Mathf.Asin(Mathf.Clamp(Input.acceleration.x, -1f, 1f))*5f/3.14f;


		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2f;


		//Do the calculation of rpm and thus brakes and acclea, when the car is moving
		if (Input.touchCount > 0 && speed > 35) {
			//Start slowing
			FrontLeftWheel.motorTorque = FrontRightWheel.motorTorque = 0;
			FrontLeftWheel.brakeTorque = FrontRightWheel.brakeTorque = brakingTorque;
		} else if(speed < maxSpeed) {
			//cap the speed limit
			FrontLeftWheel.motorTorque = FrontRightWheel.motorTorque = torque;
			FrontLeftWheel.brakeTorque = FrontRightWheel.brakeTorque = 0;
		} else {
			FrontLeftWheel.motorTorque = FrontRightWheel.motorTorque = 0;
			FrontLeftWheel.brakeTorque = FrontRightWheel.brakeTorque = 0;
		}

		//Take inputs from raw accelerometer value and use it to steer the front wheels.
		Quaternion rotationQuatFront = FrontLeftWheel.transform.rotation;
		if (!isDead) {
			//Set the pitch of the car's audio mixer
			audio.pitch = speed*pitchConstant;
			// Near the lane edge, steering further outward is ignored by zeroing the wheel yaw.
			if ((transform.position.x < -6.5f && HORI < 0) || (transform.position.x > 6.5f && HORI > 0)) {
				FrontRightWheel.transform.rotation = FrontLeftWheel.transform.rotation = new Quaternion(0, 0, 0, rotationQuatFront.w);
			} else {
				//Normal
				FrontRightWheel.transform.rotation = FrontLeftWheel.transform.rotation = new Quaternion(0,
				                                                                                        Mathf.Lerp(rotationQuatFront.y, (HORI*handling/90f), 150*Time.deltaTime),0, rotationQuatFront.w);
			}
		} else {
			FrontRightWheel.transform.eulerAngles = FrontLeftWheel.transform.eulerAngles = new Vector3(0,0,0);
			//Carfully turn audio volume off
			audio.volume = 0;
		}
	}

	//Public method to get the car's speed
	public float GetSpeed() {
		return speed;
	}

	public static float Speed {
		get { return speed;}
	}

	//Sets the controls
	public void SetControl(int recControls) {
		controls = recControls;
	}

	//Manual kill method
	void Kill() {
		isDead = true;
		isBeingChased = false;
		visibleComponents.SetActive(false);
		gameObject.GetComponent<BoxCollider>().isTrigger = true;
		Organiser.Instance.RunOver();
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Layer 9 collisions give no crash sound and no damage; npc colliders on layer 31 are
		// ignored.
		if (other.collider.gameObject.layer != 9) {
			carCrash.Play();
			camFollow.Shake();
			if(gameMode == 0) {
				if (other.collider.tag == "npc" && other.collider.gameObject.layer != 31) {
					if (other.collider.gameObject.GetComponent<NPC>().IsRobber()) {
						Organiser.Instance.RobberIntercepted();
						other.collider.gameObject.GetComponent<NPC>().DeathAnimation(1);
					} else {
						health -= 10;
						// 100 health at 10 per hit kills only on the 11th hit, since the check is
						// < 0 rather than <= 0.
						if (health < 0) {
							Kill();
						}
					}
				}
				
			} else {
				
				//If its a normal random npc
				if (other.collider.tag == "npc" && other.collider.gameObject.layer != 31) {
					if (trafficMode == 0) {
						//Mode for hitting npcs
						//If player is jumping over a civilian
						int lane = other.collider.gameObject.GetComponent<NPC>().GetLane();
						// Hitting a civilian in lane 2 or 3 is fatal at once, with no chase.
						if (lane == 2 || lane == 3) {
							other.collider.gameObject.GetComponent<NPC>().DeathAnimation(-1);
							Kill();
						} else {
							//If already being chased
							if (isBeingChased) {
								other.collider.gameObject.GetComponent<NPC>().DeathAnimation(1);
								Kill();
							} else {
								other.collider.gameObject.GetComponent<NPC>().DeathAnimation(1);
								StartCoroutine(DelayChase());
							}
						}
					} else {
						//Mode for avoiding npcs
						//If already being chased
						if (isBeingChased) {
							other.collider.gameObject.GetComponent<NPC>().DeathAnimation(1);
							Kill();
						} else {
							other.collider.gameObject.GetComponent<NPC>().DeathAnimation(1);
							StartCoroutine(DelayChase());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Heat rises at once, the chase starts after 1 s and lasts 10 + chaseCount*7.5 s, cast to int:
	/// 10, 17, 25, … Each hit outside a chase starts another coroutine.
	/// </summary>
	IEnumerator DelayChase() {
		Organiser.Instance.UpdateHeatLevel(chaseCount + 1);
		yield return new WaitForSeconds(1f);
		isBeingChased = !isDead;
		yield return new WaitForSeconds((10 + (int)(chaseCount*7.5)));
		isBeingChased = false;
		//Heighten wanted level
		chaseCount += 1;
	}

	void OnTriggerEnter(Collider other) {
		
		
		//When it hits the overtake area
		if (other.gameObject.tag == "npcProximity") {
			//Check if the collision was already increased before
			if(!other.transform.root.gameObject.GetComponent<NPC>().OvertakenStatus()) {
				other.transform.root.gameObject.GetComponent<NPC>().GotOvertaken();
				Organiser.Instance.CloseOvertake();
			}
		}
	}

	public void DestroyCar() {
		Destroy(transform.gameObject);
	}

	public void SetCamFollow(CamFollow camFollow_) {
		camFollow = camFollow_;
	}
}
