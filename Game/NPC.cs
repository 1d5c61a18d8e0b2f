/*
 * Moves a traffic car forward at its own speed each frame and keeps it within x -7 to 7. Callers
 * set it up through SetIdentity, SetLane and DecideSpeedAndRotation. A sensor coroutine hands
 * speed between cars so a faster car slows behind a slower one, and SetRobber makes the car hop
 * lanes and report each lane to the shared Generator.
 */
using UnityEngine;
using System.Collections;

public class NPC : MonoBehaviour {

	public float speed;
	
	/// <summary>
	/// i and j are handed back to Generator.Resurrect when the car enters an npcKiller trigger.
	/// </summary>
	public int i;
	public int j;
	private Generator generator;

	public Transform sensorPoint; //end of the car
	private RaycastHit sensor;

	[SerializeField]
	private int lane;

	public bool overtaken;

	[SerializeField]
	private Transform COM;

	public bool isRobber;

	[SerializeField]
	private bool shift;

	[SerializeField]
	private bool isMoving;

	// Use this for initialization
	void Start () {

		rigidbody.centerOfMass = COM.localPosition;
		overtaken = false;
		generator = Generator.Instance;
		StartCoroutine("Sensor");

	}

	public void DeathAnimation(int dir)
	{

		isMoving = false;
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		// dir picks the sign of the push along z, and the random sideways push lies between -700
		// and 699.
		rigidbody.AddForce(Random.Range(-700, 700), 0, 5000 * dir);

	}

	public void SetRobber()
	{

		isRobber = true;
		speed = 57.5f;
		StartCoroutine("Turn");
        
        
	}

	public void SetLane(int lane_)
	{

		lane = lane_;

	}

	IEnumerator Turn()
	{

		while(true)
		{

			while(true)
			{
				
				// Redraws lanes 0 to 3 until one sits next to the current lane, so from lane 2
				// only 1 or 3 pass.
				int nextLane = Random.Range(0, 99) % 4;

				if(Mathf.Abs(lane - nextLane) == 1)
				{

					lane = nextLane;
					break;

				}

			}

			generator.SetRobberLane(lane);
			
			yield return new WaitForSeconds(Random.Range(1.0f, 2.5f));

		}

	}

	IEnumerator Sensor() // for overtake cars
	{

		// A random start delay under 0.2 seconds spreads the raycasts of many cars over different
		// frames.
		yield return new WaitForSeconds(Random.value / 5);
		
		while(true)
		{

			if(Physics.Raycast(sensorPoint.position, sensorPoint.forward, out sensor, 15))
			{

				if(!isRobber && sensor.collider.transform.tag == "npc" && sensor.collider.gameObject.layer != 31)
				{
				
					float obstacleCarSpeed = sensor.collider.gameObject.GetComponent<NPC>().GetSpeed();

					// Swaps speeds with a slower car ahead: a car at 30 behind one at 20 gives it
					// 30 and drops to 20.
					if(obstacleCarSpeed < speed)
					{
				
						sensor.collider.gameObject.GetComponent<NPC>().SetSpeed(speed);
				
						speed = obstacleCarSpeed;

				}

			}

		}
		
		yield return new WaitForSeconds(0.1f);

		}

	}

	public void SetIdentity (int i_, int j_)
	{

		i = i_;
		j = j_;

	}
	
	public int GetLane()
	{

		return lane;

	}

	public void DecideSpeedAndRotation(int trafficMode_)
	{

		isMoving = true;
		rigidbody.useGravity = false;
		// Kinematic so that Update's Translate moves the car without physics, which DeathAnimation
		// switches back on.
		rigidbody.isKinematic = true;
		overtaken = false;

		if(trafficMode_ == 0)
		{

			if(lane > 1)
			{

				// In mode 0, lanes 2 and 3 turn 180 degrees about y, and the int overload gives
				// speeds 10 to 14.
				transform.rotation = new Quaternion(0, -1, 0, 0);
				speed = Random.Range(10, 15);

			}
            
			else
			{

				transform.rotation = Quaternion.identity;
				speed = Random.Range(25.0f, 37.5f);

			}

		}

		else
		{

			transform.rotation = Quaternion.identity;
			speed = Random.Range(25.0f, 37.5f);

		}

	}

	// Update is called once per frame
	void Update () {

		if(transform.position.x > 7)
			transform.position = new Vector3(7, transform.position.y, transform.position.z);
		else if(transform.position.x < -7)
			transform.position = new Vector3(-7, transform.position.y, transform.position.z);

		if(isMoving)
			transform.Translate(0, 0, speed * Time.deltaTime);
	}
	void OnTriggerEnter(Collider other)
	{

		if(other.gameObject.tag == "npcKiller")
		{

				generator.Resurrect(i, j);

			}

		}

			public bool IsRobber()
	{

		return isRobber;

	}

	public float GetSpeed()
	{

		return speed;

	}

	public void SetSpeed(float speed_)
	{

		speed = speed_;

	}

	public bool OvertakenStatus()
	{

		return overtaken;

	}

	public void GotOvertaken()
	{

		overtaken = true;

	}

}
