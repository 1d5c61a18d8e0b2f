/*
 * Plays the endless run scene from the menu and checks its modes, the player's car and the traffic
 * NPCs with their lanes. It also covers chases and crashes, robbers, overtakes, results and the
 * police lights. Start picks a mode button, applies garage commands and returns the player's car
 * 0.2 s after RunStart. Traffic gathers every NPC among Engine.Objects, and private counters are
 * read with Play.Field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RunTests
{
	// Mode 0: chase with traffic mode 1, 1: chase with traffic mode 0, 2: robbers.
	static RunCarScript Start(int mode, string garage = "")
	{
		Run("wait 1\n" + garage + "\nclick Mode" + mode + "\nclick RunStart\nwait 0.2");
		return Get<RunCarScript>("Player");
	}

	static List<NPC> Traffic() { return Engine.Objects.Select(o => o.GetComponent<NPC>()).Where(n => n != null).ToList(); }

	[Fact]
	public void RunStartsWithTheChosenModesCarAndTraffic()
	{
		// Each row holds the expected gameMode and trafficMode for the mode button of that index.
		int[,] modes = { { 1, 1 }, { 1, 0 }, { 0, 1 } };
		for (int mode = 0; mode < 3; mode++)
		{
			var car = Start(mode, "click CarRight\nclick BuyCar\nclick TabColor\nclick Color1");
			Assert.Equal("Run", Application.loadedLevelName);
			Assert.Equal(modes[mode, 0], Field<int>(car, "gameMode"));
			Assert.Equal(modes[mode, 1], Field<int>(car, "trafficMode"));
			Assert.Equal("car1colour1", Texture("Player/Visible/Body"));
			// With car 1 and no upgrades maxSpeed is 100, ten NPCs start beyond z 30, and only
			// Mode2 spawns a robber.
			Assert.Equal(100f, Field<float>(car, "maxSpeed"));
			Assert.Equal("tire0", Texture("Player/Visible/Tire2"));
			Assert.Equal(10, Traffic().Count(n => n.transform.position.z > 30));
			Assert.Equal(mode == 2, Obj("robber") != null);
		}
		// A shake reads past 1 g and still steers.
		Then("tilt 1.5\nwait 0.1");
		Assert.True(Obj("Player/FL").transform.rotation.y > 0);
	}

	[Fact]
	public void TrafficDrivesItsLanesSwapsSpeedsComesBackAndQueues()
	{
		Start(1);
		foreach (var npc in Traffic())
		{
			// Lanes above 1 carry oncoming traffic facing 180 degrees at 10 to 14, and the others
			// face 0 at 25 to 37.5.
			bool oncoming = npc.GetLane() > 1;
			Assert.Equal(oncoming ? 180 : 0, npc.transform.eulerAngles.y, 1);
			Assert.InRange(npc.GetSpeed(), oncoming ? 10 : 25, oncoming ? 14 : 37.5f);
		}
		var first = Get<NPC>("npc_0_0");
		float z = first.transform.position.z;
		Then("wait 1");
		// After one second the car has moved its speed's worth along z, forward or backward
		// depending on its lane.
		Assert.Equal(z + (first.GetLane() > 1 ? -1 : 1) * first.GetSpeed(), first.transform.position.z, 0);
		// Its row's spot is still ahead of the player, yet it comes back ahead of the farthest row (200).
		Then("enter npc_0_0 npcKiller");
		Assert.InRange(first.transform.position.z, 235, 245);

		Start(0);
		NPC behind = Get<NPC>("npc_0_0"), ahead = Get<NPC>("npc_1_0");
		// Two cars 10 apart in one lane, the rear one faster, swap speeds within 0.3 s, so the
		// rear car stops closing in.
		behind.transform.position = new Vector3(-5.25f, 1, 1000);
		ahead.transform.position = new Vector3(-5.25f, 1, 1010);
		behind.SetSpeed(30);
		ahead.SetSpeed(20);
		Then("wait 0.3");
		Assert.Equal(20f, behind.GetSpeed());
		Assert.Equal(30f, ahead.GetSpeed());

		Then("speed Player 40\nwait 1.5\nenter npc_0_0 npcKiller\nenter npc_0_1 npcKiller");
		Assert.InRange(Obj("npc_0_0").transform.position.z, 235, 245);
		Assert.InRange(Obj("npc_0_1").transform.position.z, 235, 245);
		// A row's two cars sent back together never share a lane, each of these times.
		for (int k = 0; k < 10; k++)
		{
			Assert.NotEqual(Get<NPC>("npc_0_0").GetLane(), Get<NPC>("npc_0_1").GetLane());
			Then("enter npc_0_0 npcKiller\nenter npc_0_1 npcKiller");
		}

		// Entering Queuer1 lines up three queue cars in one lane, 10 apart along z, and npcKiller
		// removes a queue car instead of sending it back.
		Then("enter Queuer1 Player");
		var queue = new[] { "queue_0", "queue_1", "queue_2" }.Select(Obj).ToArray();
		Assert.All(queue, q => Assert.Equal(queue[0].transform.position.x, q.transform.position.x));
		Assert.Equal(10, queue[1].transform.position.z - queue[0].transform.position.z, 0);
		Then("enter queue_0 npcKiller");
		Assert.Null(Obj("queue_0"));
	}

	[Fact]
	public void ChaseStartsOnAHitAndASecondHitEndsTheRun()
	{
		var car = Start(0);
		// The first hit raises heat to 1 and plays the crash sound. The chase starts only 1.5 s
		// later, with the siren loud, the camera pulled back and the police car closer, and a
		// second hit ends the run.
		Then("click PauseButton\nwait 0.2\nclick PauseButton\nhit Player npc_0_0");
		Assert.Equal("HEAT 1", Text("Heat"));
		Assert.True(Get<AudioSource>("CrashSound").isPlaying);
		Assert.False(Field<bool>(car, "isBeingChased"));
		Then("wait 1.5");
		Assert.True(Field<bool>(car, "isBeingChased"));
		Assert.True(Get<AudioSource>("SirenSound").volume > 0.3f);
		Assert.True(Get<CamFollow>("RunCamera").distance < -7.5f);
		Assert.True(Obj("PoliceCar").transform.localPosition.z > -10);
		Then("hit Player npc_1_0");
		Assert.StartsWith("DISTANCE", Text("ResultsText"));

		// In Mode1, with traffic mode 0, one hit on an oncoming car ends the run at once and the
		// heat text stays empty.
		Start(1);
		string oncoming = Traffic().First(n => n.GetLane() > 1).name;
		Then("hit Player " + oncoming);
		Assert.StartsWith("DISTANCE", Text("ResultsText"));
		Assert.Equal("", Text("Heat"));
	}

	[Fact]
	public void RobbersChangeLanesAreInterceptedAndCivilianHitsCostHealth()
	{
		Start(2);
		var robber = Get<NPC>("robber");
		// The robber drives at 57.5 and moves at most one lane per 0.1 s, while Generator keeps
		// robberLane in step with it.
		Assert.Equal(57.5f, robber.GetSpeed());
		int lane = robber.GetLane();
		for (int i = 0; i < 30; i++)
		{
			Then("wait 0.1");
			Assert.InRange(robber.GetLane() - lane, -1, 1);
			lane = robber.GetLane();
			Assert.Equal(lane, Field<int>(Generator.Instance, "robberLane"));
		}
		// A car sent back must not take the robber's lane.
		Then("enter npc_3_0 npcKiller\nenter npc_3_1 npcKiller");
		Assert.NotEqual(lane, Get<NPC>("npc_3_0").GetLane());
		// Hitting the robber replaces it with a new one and counts one robber. Ten civilian hits
		// leave the run going, and the eleventh ends it.
		Then("hit Player robber\nwait 0.1");
		Assert.NotSame(robber, Get<NPC>("robber"));
		Assert.Equal(1, Field<int>(Organiser.Instance, "robbers"));
		Then(string.Concat(Enumerable.Repeat("hit Player npc_1_1\n", 10)));
		Assert.Null(Obj("ResultsPanel"));
		Then("hit Player npc_1_1");
		Assert.Contains("ROBBERS 1", Text("ResultsText"));
	}

	[Fact]
	public void PassingCloseCountsOneOvertakePerCar()
	{
		Start(0);
		// Entering the same car's prox trigger twice counts once, and another car's trigger counts
		// again.
		Then("enter Player npc_0_0/prox\nenter Player npc_0_0/prox");
		Assert.Equal("OVERTAKES 1", Text("Overtakes"));
		Then("enter Player npc_0_1/prox");
		Assert.Equal("OVERTAKES 2", Text("Overtakes"));
	}

	[Fact]
	public void RunOverShowsTheResultsAddsTheRewardAndShowsTheInterstitial()
	{
		Start(0);
		// About 3.5 s at speed 30 gives a distance of 100 to 110. The reward is distance / 10 + 50
		// in integer division, so 105 gives 60 and cash 2060.
		Then("speed Player 30\nwait 2\nenter Player npc_0_0/prox\nhit Player npc_1_0\nwait 1.5\nhit Player npc_1_1");
		int distance = Field<int>(Organiser.Instance, "distance");
		Assert.InRange(distance, 100, 110);
		Assert.Equal("DISTANCE " + distance + " m\nOVERTAKES 1\nROBBERS 0\nREWARD $ " + (distance / 10 + 50), Text("ResultsText"));
		Assert.Equal(2000 + distance / 10 + 50, Cash);
		Assert.NotNull(Obj("AdiainterstitialDisplayer"));
		Assert.NotNull(Obj("Adia_BannerDisplayer"));
	}

	[Fact]
	public void PoliceSirenLightsAlternate()
	{
		Start(0);
		Light red = Get<Light>("PoliceCar/Red"), blue = Get<Light>("PoliceCar/Blue");
		// The red and blue lights start at different intensities, and within 0.1 s red has changed
		// and still differs from blue.
		float before = red.intensity;
		Assert.NotEqual(before, blue.intensity);
		Then("wait 0.1");
		Assert.NotEqual(before, red.intensity);
		Assert.NotEqual(red.intensity, blue.intensity);
	}
}
