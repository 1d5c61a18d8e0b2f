using UnityEngine;

public class AutoCar:MonoBehaviour
{
	//Car Wheel
	public WheelCollider FrontLeftWheel;//front left
	public WheelCollider FrontRightWheel;//front right
	public float positionError;//the error about car distance to main waypoint. increase it slightly if car needs to fail less. Randomized on start
	//Main Controls
	public Transform dummyVector;//for center of mass
	public bool enable=false;
	public float[] GearRatio;//cars need to shift the gear. Here we determine before it shifts.
	public int CurrentGear=0;//current gear, 0 is starting gear. if it has a lot of gears, start from a lower gear
	public Transform respawnPoint;//if car gets stuck over 3 seconds it spawns on the latest waypoint. This waypoint is that
	public int respawnDestination;
	public float EngineTorque=600f;
	public float MaxEngineRPM=3000f;
	public float MinEngineRPM=1000f;//IF it goes above MaxEngineRPM, it shifts gear up. If it goes below MinEngineRPM, it shifts gear down.
	private float EngineRPM;
	public Transform[] waypoints;
	public Transform waypointParent;
	public int currentWaypoint=0;//starting waypoint, this is temporary, we will update it with code.
	public float speed;//temporary. how fast is it going is not important, when we need speed, we also need the vector.
	public float[] stuckSpeed;//checks if car is stuck by calculating its total speed since 1.5 seconds ago. if it's close to zero, car is stuck.

	//Steering
	private float inputSteer;
	private float inputTorque;
	public float steerConst;//const steer, not torque

	//Car Decision
	public bool isLeft;
	public bool isPlayer=false;//if its player, it wont auto spawn


	public virtual void  Start()
	{
		this.stuckSpeed = new float[3];
		this.rigidbody.centerOfMass = this.dummyVector.localPosition;
		// The int overload of Range excludes the max, so this gives 5 to 12.
		this.positionError = 9 + Random.Range(-4,4);
		// Int overload again: adds -2 to 1.
		this.EngineTorque += Random.Range(-2,2);
		this.stuckSpeed[0] = this.stuckSpeed[1] = this.stuckSpeed[2] = -1;
		// Infinite wheel mass holds the car in place; GoCar and EnableAutoRun set it back to 1.
		this.HoldCar();
	}

	/// <summary>
	/// Rolling window of three speed samples, with -1 marking an empty slot.
	/// </summary>
	public virtual void  StuckCheck()
	{
		// A speed is never negative, so a sample of 0 from a fully stopped car fills its slot too.
		if(this.stuckSpeed[0] < 0)
		{
			this.stuckSpeed[0] = this.rigidbody.velocity.magnitude;
		}
		else
		{
			if(this.stuckSpeed[1] < 0)
			{
				this.stuckSpeed[1] = this.rigidbody.velocity.magnitude;
			}
			else
			{
				if(this.stuckSpeed[2] < 0)
				{
					this.stuckSpeed[2] = this.rigidbody.velocity.magnitude;
					// The first full window needs a total of at least 10, e.g. samples 4, 3, 2
					// give 9, and the car respawns.
					if(this.stuckSpeed[0] + this.stuckSpeed[1] + this.stuckSpeed[2] < 10)
					{
						this.RespawnNow();
					}
				}
				else
				{
					// Once full, samples shift down and the limit drops to 3, e.g. 1 + 0.5 + 1 =
					// 2.5 respawns.
					this.stuckSpeed[2] = this.stuckSpeed[1];
					this.stuckSpeed[1] = this.stuckSpeed[0];
					this.stuckSpeed[0] = this.rigidbody.velocity.magnitude;
					if(this.stuckSpeed[0] + this.stuckSpeed[1] + this.stuckSpeed[2] < 3)
					{
						this.RespawnNow();
					}
				}
			}
		}
	}

	public virtual void  Update()
	{
		if(this.enable)
		{
			this.rigidbody.drag = this.rigidbody.velocity.magnitude / 250;
			this.NavigateTowardsWaypoint();
			this.speed = this.rigidbody.velocity.magnitude;
			// Average front wheel rpm times the current ratio; GearRatio must not be empty and
			// CurrentGear must index it.
			this.EngineRPM = (this.FrontLeftWheel.rpm + this.FrontRightWheel.rpm) / 2 * this.GearRatio[this.CurrentGear];
			this.ShiftGears();
			// Above 80 the motor torque keeps its last value and the brakes are applied; at 80 or
			// below they are released.
			if(this.gameObject.rigidbody.velocity.magnitude <= 80)
			{
				this.FrontLeftWheel.motorTorque = this.EngineTorque / this.GearRatio[this.CurrentGear] * this.inputTorque;
				this.FrontRightWheel.motorTorque = this.EngineTorque / this.GearRatio[this.CurrentGear] * this.inputTorque;
				this.FrontLeftWheel.brakeTorque = this.FrontRightWheel.brakeTorque = 0;
			}
			else
			{
				this.FrontLeftWheel.brakeTorque = 700f;
				this.FrontRightWheel.brakeTorque = 700f;
			}
			this.FrontLeftWheel.steerAngle = this.steerConst * this.inputSteer;
			this.FrontRightWheel.steerAngle = this.steerConst * this.inputSteer;
		}
	}

	public virtual void  ShiftGears()
	{
		// Picks the first gear, lowest index first, whose ratio keeps the left wheel below
		// MaxEngineRPM. If none does, the gear stays as it is.
		if(this.EngineRPM >= this.MaxEngineRPM)
		{
			var upGear = this.CurrentGear;
			for(int i = 0; i < this.GearRatio.Length; i++)
			{
				if(this.FrontLeftWheel.rpm * this.GearRatio[i] < this.MaxEngineRPM)
				{
					upGear = i;
					break;
				}
			}
			this.CurrentGear = upGear;
		}
		// Searches from the top gear for the highest ratio that keeps the left wheel above
		// MinEngineRPM.
		if(this.EngineRPM <= this.MinEngineRPM)
		{
			var downGear = this.CurrentGear;
			for(int j = this.GearRatio.Length - 1; j >= 0; j--)
			{
				if(this.FrontLeftWheel.rpm * this.GearRatio[j] > this.MinEngineRPM)
				{
					downGear = j;
					break;
				}
			}
			this.CurrentGear = downGear;
		}
	}

	public virtual void  NavigateTowardsWaypoint()
	{
		// The target sits 2 units along world x from the waypoint, at the car's own height, so
		// height differences never affect steering.
		var relativeWaypointPosition = this.transform.InverseTransformPoint(new Vector3(this.waypoints[this.currentWaypoint].position.x + 2, this.transform.position.y, this.waypoints[this.currentWaypoint].position.z));
		// Sideways offset over distance, always in -1..1; steerConst scales it into a wheel angle.
		this.inputSteer = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
		// Drive only when nearly facing the point; sharper turns coast with zero torque.
		if(Mathf.Abs(this.inputSteer) < 0.3f)
		{
			this.inputTorque = relativeWaypointPosition.z / relativeWaypointPosition.magnitude - Mathf.Abs(this.inputSteer);
		}
		else
		{
			this.inputTorque = 0;
		}
		// Advance only when within positionError and almost level with the point along the car's
		// forward axis, then wrap to 0 after the last waypoint.
		if(relativeWaypointPosition.magnitude < this.positionError && Mathf.Abs(relativeWaypointPosition.z) < 2)
		{
			this.currentWaypoint++;
			if(this.currentWaypoint >= this.waypoints.Length)
			{
				this.currentWaypoint = 0;
			}
		}
		if(this.gameObject.rigidbody.velocity.magnitude <= 70)
		{
			this.gameObject.rigidbody.drag = 0.3f;
		}
		else
		{
			this.gameObject.rigidbody.drag = 0.8f;
		}
	}

	public virtual void  NextWaypoint()
	{
		this.currentWaypoint++;
	}

	public virtual void  GoCar()
	{
		this.enable = true;
		// Child order under the parent defines the driving order of the route.
		this.waypoints = new Transform[this.waypointParent.childCount];
		for(int i = 0; i < this.waypointParent.childCount; i++)
		{
			this.waypoints[i] = this.waypointParent.GetChild(i).transform;
		}
		this.FrontLeftWheel.mass = this.FrontRightWheel.mass = 1;
	}

	public virtual void  EnableAutoRun(Transform recWaypoints)
	{
		this.enable = true;
		this.waypoints = new Transform[recWaypoints.childCount];
		this.FrontLeftWheel.mass = this.FrontRightWheel.mass = 1;
		for(int i = 0; i < recWaypoints.childCount; i++)
		{
			this.waypoints[i] = recWaypoints.GetChild(i).transform;
		}
	}

	public virtual void  HoldCar()
	{
		this.FrontLeftWheel.mass = this.FrontRightWheel.mass = Mathf.Infinity;
	}

	public virtual void  RespawnUpdate(Transform recRespawnPoint, int recRespawnDestination)
	{
		this.respawnPoint = recRespawnPoint;
		this.respawnDestination = recRespawnDestination;
	}

	public virtual void  RespawnNow()
	{
		if(! this.isPlayer)
		{
			this.rigidbody.velocity = Vector3.zero;
			// Adds a random lift of 0 to 3 whole units above the respawn point.
			this.transform.position = new Vector3(this.respawnPoint.position.x, this.respawnPoint.position.y + Random.Range(0,4), this.respawnPoint.position.z);
			this.transform.rotation = this.respawnPoint.rotation;
			// Resumes at the waypoint index given to RespawnUpdate, not at the one it was heading
			// to.
			this.currentWaypoint = this.respawnDestination;
		}
	}

	public virtual void  Main()
	{
		// Samples every 1.5 s after a 6 s grace period, so three samples cover the last 4.5 s.
		this.InvokeRepeating("StuckCheck",6f,1.5f);
	}
}
