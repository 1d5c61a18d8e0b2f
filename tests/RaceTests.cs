/*
 * Drives races started from the menu and checks the car set-up taken from the garage, the
 * countdown, steering and braking by touch or tilt, and the AI cars. It also covers laps and
 * rewards, respawning, the speedometer, camera culling and pause. Race applies optional garage
 * commands, starts the race with the accelerometer on or off and returns the player's car script
 * 0.2 s after RaceStart, so later waits count from there.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RaceTests
{
	static RaceCarScript Race(string garage = "", bool accelerometer = true)
	{
		Run("wait 1\n" + garage + "\nclick RaceStart\nwait 0.2", "Menu2", accelerometer);
		return Get<RaceCarScript>("Player");
	}

	static float Steer(RaceCarScript car) { return car.FrontLeftWheel.steerAngle; }

	[Fact]
	public void RaceStartsWithTheChosenCarAndLetsGoAfterTheCountdown()
	{
		// Car 1 with Tire1 and one speed level gives a top speed of 250 × 1.13, and the
		// speedometer's top speed must match it.
		var car = Race("click CarRight\nclick BuyCar\nclick TabTires\nclick Tire1\nclick TabEngine\nclick UpgradeSpeed");
		Assert.Equal("Race0", Application.loadedLevelName);
		Assert.Equal("tire1", Texture("Player/Tire3"));
		Assert.Equal("car1colour0", Texture("Player/Body"));
		Assert.Equal(250 * 1.13f, car.TellMaxSpeed(), 3);
		Assert.Equal(160f, car.brakingTorque);
		Assert.Equal(3.5f, car.handling);
		Assert.Equal(car.TellMaxSpeed(), Get<Speedo>("Speedo").topSpeed);
		// At 2.7 s the countdown reads 1 and the rear wheels have infinite mass, holding the car.
		// By 3.3 s it reads GO!, the mass is 1, and the AI car and speedometer are enabled.
		Then("wait 2.5");
		Assert.Equal("1", Text("Countdown"));
		Assert.Equal(Mathf.Infinity, car.BackLeftWheel.mass);
		Assert.False(Get<AutoCar>("LO").enable);
		Then("wait 0.6");
		Assert.Equal("GO!", Text("Countdown"));
		Assert.Equal(1f, car.BackLeftWheel.mass);
		Assert.True(Get<AutoCar>("LO").enable);
		Assert.True(Get<Speedo>("Speedo").enable);
	}

	[Fact]
	public void ButtonsSteerAndATouchElsewhereBrakesWithoutAnAccelerometer()
	{
		var car = Race("", false);
		// Without an accelerometer, a touch at (50, 50) steers left while the motor drives, and
		// one at (200, 50) steers right. A touch elsewhere, such as (400, 300), applies full
		// braking torque and cuts the motor.
		Then("wait 3\nspeed Player 10\ntouch 50 50\nwait 0.3");
		Assert.True(Steer(car) < 0);
		Assert.Equal(0f, car.FrontLeftWheel.brakeTorque);
		Assert.True(car.BackLeftWheel.motorTorque > 0);
		Then("untouch\ntouch 200 50\nwait 0.5");
		Assert.True(Steer(car) > 0);
		Then("untouch\ntouch 400 300\nwait 0.1");
		Assert.Equal(car.brakingTorque, car.FrontLeftWheel.brakeTorque);
		Assert.Equal(0f, car.BackLeftWheel.motorTorque);
	}

	[Fact]
	public void TiltSteersInTheBandOfTheSpeedAndGearsFollowTheWheels()
	{
		var car = Race();
		// Tilt 0.5 gives a base steer of sin(0.5) × handling², which the speed band then scales:
		// speed 10 uses the low factor in gear 0, 40 the medium factor in gear 1, and 60 the high
		// factor in gear 2.
		float hori = Mathf.Sin(0.5f) * car.handling * car.handling;
		Then("wait 3\ntilt 0.5\nspeed Player 10");
		Assert.Equal(10f, RaceCarScript.CarSpeed(), 3);
		Assert.Equal(car.lowSpeedSteer * hori, Steer(car), 3);
		Assert.Equal(0, car.CurrentGear);
		Then("speed Player 40");
		Assert.Equal(car.medSpeedSteer * hori, Steer(car), 3);
		Assert.Equal(1, car.CurrentGear);
		Then("speed Player 60");
		Assert.Equal(car.highSpeedSteer * hori, Steer(car), 3);
		Assert.Equal(2, car.CurrentGear);
		// Tilt steering does not stop a touch from braking.
		Then("touch 400 300");
		Assert.Equal(car.brakingTorque, car.FrontLeftWheel.brakeTorque);
	}

	[Fact]
	public void AICarsFollowTheirWaypointsShiftAndRespawnWhenStuck()
	{
		Race();
		var ja = Get<AutoCar>("JA");
		// JA at 40 steers right in gear 1, reaches waypoint 1 by 1.6 s and is back at waypoint 0
		// three seconds later, so its waypoints loop.
		Then("wait 3\nspeed JA 40\nspeed LA 1");
		Assert.True(ja.FrontLeftWheel.steerAngle > 0);
		Assert.Equal(1, ja.CurrentGear);
		Then("wait 1.6");
		Assert.Equal(1, ja.currentWaypoint);
		Then("wait 3");
		Assert.Equal(0, ja.currentWaypoint);
		// LA, held at speed 1, is near z −24.6. After 1.5 s more it has been respawned at z 0 with
		// no velocity, level with LO.
		Assert.Equal(-30 + 5.4f, Obj("LA").transform.position.z, 0);
		Then("wait 1.5");
		Assert.Equal(0f, Obj("LA").transform.position.z);
		Assert.Equal(0f, Obj("LA").rigidbody.velocity.magnitude);
		Assert.Equal(0f, Obj("LO").transform.position.z);
		// Dropping JA from 90 to 40 must leave its brakes off.
		Then("speed JA 90\nspeed JA 40");
		Assert.Equal(0f, ja.FrontLeftWheel.brakeTorque);
	}

	[Fact]
	public void LapsEndTheRaceWithThePositionAndItsReward()
	{
		Race();
		// JA and the player each cross twice, and the RespawnBox entry is not a car's crossing.
		// The header line then shows lap 3 with no results yet.
		Then("wait 3\nenter FinishLine JA\nenter FinishLine JA\nenter FinishLine RespawnBox\nenter FinishLine Player\nenter FinishLine Player\nenter HeaderLine Player");
		Assert.Equal("LAP 3/3", Text("Header"));
		Assert.Null(Obj("ResultsPanel"));
		// JA finishes its third lap before the player, so the player places 2nd and earns 600,
		// taking cash to 2600. A further crossing pays nothing.
		Then("enter FinishLine JA\nenter FinishLine LA\nenter FinishLine Player");
		Assert.Equal("POSITION 2\nREWARD $ 600", Text("ResultsText"));
		Assert.Equal(2600, Cash);
		Assert.False(Get<Speedo>("Speedo").enable);
		Then("enter FinishLine Player");
		Assert.Equal(2600, Cash);
	}

	[Fact]
	public void RespawnBoxesAndTheButtonPutTheCarBackNotTwiceIn3Seconds()
	{
		Race();
		// Entering a respawn box stores that box as the car's respawn point, and the hit sends the
		// player back there. The button a second later does nothing, since the car, driven at 20,
		// stays more than 19 past the point. Two seconds after that, three in all, it works again.
		Then("wait 3\nenter RespawnBox Player\nenter RespawnBox JA\nspeed Player 20\nwait 1\nhit RespawnBox Player");
		Vector3 point = Obj("RespawnPoint").transform.position;
		Assert.Equal(point.z, Obj("Player").transform.position.z);
		Assert.Equal(2, Get<AutoCar>("JA").respawnDestination);
		Then("speed Player 20\nwait 1\nclick RespawnButton");
		Assert.True(Obj("Player").transform.position.z > point.z + 19);
		Then("wait 2\nclick RespawnButton");
		Assert.Equal(point.z, Obj("Player").transform.position.z);
	}

	[Fact]
	public void SpeedoFollowsTheCarAndTheCameraCullsByDistance()
	{
		Race();
		var speedo = Get<Speedo>("Speedo");
		Then("wait 3\nspeed Player 50\nwait 0.1");
		Assert.Equal(50f, Field<float>(speedo, "speed"), 3);
		// Layers 11 and 16 to 19 carry their own cull distances, from 40 up to 400.
		Assert.Equal(new[] { 40f, 100f, 200f, 300f, 400f }, new[] { 11, 16, 17, 18, 19 }.Select(i => Get<Camera>("RaceCamera").layerCullDistances[i]));
	}

	[Fact]
	public void PauseStopsTimeAndSoundShowsTheBannerAndTheEndButtonsLoad()
	{
		Race();
		// While paused, two seconds pass with time stopped, so the countdown still reads 3 and
		// audio is muted. Unpausing restores both and removes the banner.
		Then("click PauseButton\nwait 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("3", Text("Countdown"));
		Assert.NotNull(Obj("PausePanel"));
		Assert.NotNull(Obj("Adia_BannerDisplayer"));
		Then("click PauseButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Null(Obj("Adia_BannerDisplayer"));
		var organiser = Organiser.Instance;
		// Repeat reloads Race0 with a new Organiser, and Ok returns to Menu2, each with time and
		// volume back at 1.
		Then("click PauseButton\nclick PausePanel/Repeat\nwait 0.1");
		Assert.Equal("Race0", Application.loadedLevelName);
		Assert.NotSame(organiser, Organiser.Instance);
		Assert.Equal(new[] { 1f, 1f }, new[] { Time.timeScale, AudioListener.volume });
		Then("click PauseButton\nclick PausePanel/Ok\nwait 0.1");
		Assert.Equal("Menu2", Application.loadedLevelName);
		Assert.Equal(new[] { 1f, 1f }, new[] { Time.timeScale, AudioListener.volume });
		// After the race ends, the pause button shows the banner and the interstitial instead of
		// the pause panel and leaves time running. Repeat then restarts at lap 1.
		Then("click RaceStart\nwait 0.2\nenter FinishLine Player\nenter FinishLine Player\nenter FinishLine Player\nclick PauseButton");
		Assert.NotNull(Obj("Adia_BannerDisplayer"));
		Assert.NotNull(Obj("AdiainterstitialDisplayer"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Obj("PausePanel"));
		Then("click Repeat\nwait 0.1");
		Assert.Equal("Race0", Application.loadedLevelName);
		Assert.Equal("LAP 1/3", Text("Header"));
		Then("enter FinishLine Player\nenter FinishLine Player\nenter FinishLine Player\nclick Ok");
		Assert.Equal("Menu2", Application.loadedLevelName);
	}
}
