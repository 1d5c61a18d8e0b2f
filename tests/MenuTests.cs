/*
 * Plays the main menu through Play's scripted commands and checks what each click leaves in the
 * scene and in Manager.Instance. It covers navigation and mode choice, car and track choice, shop
 * purchases, upgrades, the saved garage and the idle animations. Each test starts a fresh scene
 * with Run and goes on with Then, so state from earlier commands in the same test carries over,
 * such as cash already spent. The expected amounts trace from a starting cash of 2000.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	/// <summary>
	/// Counts the enabled renderers under a stat object, because the menu shows a stat's level as a
	/// number of lit bars.
	/// </summary>
	static int Bars(string stat) { return Obj(stat).GetComponentsInChildren<Renderer>().Count(r => r.enabled); }

	[Fact]
	public void NavigationSetsTheDestinationModesAndSubmenus()
	{
		// The two-second wait lets the camera finish its move, since the next assertions compare
		// its x with that of the destination screen.
		Run("click SelectRun\nclick GameNext\nwait 2");
		Assert.Equal("ModeSelection", Get<MenuNagivation>("GameNext").pointsTo);
		Assert.Equal(Obj("ModeSelection").transform.position.x, Obj("MenuCamera").transform.position.x);
		Assert.True(Obj("RunHighlight") && !Obj("RaceHighlight") && !Obj("RunArrow"));
		Then("click Mode2");
		Assert.Equal(0, Manager.Instance.GetGameMode());
		Assert.Equal(1, Manager.Instance.GetTrafficMode());
		Assert.NotNull(Obj("RunStart"));
		Then("click Mode0");
		Assert.Equal(1, Manager.Instance.GetGameMode());
		// Opening the tires tab must close the engine submenu, so only one submenu exists at a
		// time, and the cover renderer stays on behind it.
		Then("click TabEngine\nclick TabTires");
		Assert.NotNull(Obj("TiresMenu"));
		Assert.Null(Obj("EngineMenu"));
		Assert.True(Get<Renderer>("Cover").enabled);
		// The tires menu is only gone after the 0.6-second wait.
		Then("click TiresMenu/TiresClose\nwait 0.6");
		Assert.Null(Obj("TiresMenu"));
	}

	[Fact]
	public void CarToggleShowsTheCarItsLockPriceAndStats()
	{
		Run("click CarRight");
		Assert.Equal(1, Manager.Instance.GetCarId());
		Assert.True(Get<Renderer>("Body1").enabled);
		Assert.False(Get<Renderer>("Body0").enabled);
		Assert.Equal("$ 1000", Text("Price1"));
		Assert.Equal(3, Bars("StatSpeed"));
		// Two steps left from car 1 land on car 2, so the car choice wraps around three cars.
		Then("click CarLeft\nclick CarLeft");
		Assert.Equal(2, Manager.Instance.GetCarId());
		Assert.True(Get<Renderer>("Body2").enabled);
		Assert.Null(Obj("LockMsg0"));
	}

	[Fact]
	public void TrackChoiceWrapsBothWaysAndPicksTheRace()
	{
		// Left from the first track wraps to track2 and right from there wraps back to track0, so
		// there are three tracks.
		Run("click TrackLeft");
		Assert.Equal("track2", Texture("TrackWindow"));
		Then("click TrackRight");
		Assert.Equal("track0", Texture("TrackWindow"));
		Then("click TrackLeft\nclick RaceStart");
		Assert.Equal("Race2", Application.loadedLevelName);
		// Three player crossings finish the race, and Ok returns to the menu, which still shows
		// the last track chosen.
		Then("wait 1\nenter FinishLine Player\nenter FinishLine Player\nenter FinishLine Player\nclick Ok\nwait 0.1");
		Assert.Equal("track2", Texture("TrackWindow"));
		Then("click RaceStart");
		Assert.Equal("Race2", Application.loadedLevelName);
	}

	[Fact]
	public void BuyingACarTakesItsPriceOnlyWhenTheCashAllows()
	{
		// Car 1 costs 1000 of the 2000, both cash texts show the rest, and its lock message goes
		// away.
		Run("click CarRight\nclick BuyCar");
		Assert.Equal(1000, Cash);
		Assert.Equal(new[] { "1000", "1000" }, new[] { Text("CashText"), Text("ShopCashText") });
		Assert.Null(Obj("LockMsg1"));
		// Car 2 is not affordable with the 1000 left, so the click changes nothing and the car
		// stays locked.
		Then("click CarRight\nclick BuyCar");
		Assert.Equal(1000, Cash);
		Assert.Equal(0, Manager.Instance.GetCarAvailability(2));
		Assert.NotNull(Obj("LockMsg2"));
	}

	[Fact]
	public void TiresAndColoursAreBoughtOrChosen()
	{
		// Tire1 costs 300 (2000 to 1700), choosing the owned Tire0 again is free, and colour 3
		// then costs 400 (1700 to 1300).
		Run("click TabTires\nclick Tire1");
		Assert.Equal(1700, Cash);
		Assert.True(Get<Renderer>("Tire1Highlight").enabled);
		Assert.False(Get<Renderer>("Tire1Lock").enabled);
		Assert.False(Get<Renderer>("Tire0Highlight").enabled);
		Assert.Equal("tire1", Texture("Tires0"));
		Then("click Tire0");
		Assert.Equal(1700, Cash);
		Assert.True(Get<Renderer>("Tire0Highlight").enabled);
		Assert.Equal("tire0", Texture("Tires0"));
		Then("click TabColor\nclick Color3");
		Assert.Equal(1300, Cash);
		Assert.Equal("car0colour3", Texture("Body0"));
		Assert.True(Get<Renderer>("Color3Highlight").enabled);
		// The next two colour clicks take 400 together, leaving 900 with colour 2 selected and
		// colour 1 no longer highlighted.
		Then("click Color1\nclick Color2");
		Assert.Equal(900, Cash);
		Assert.Equal(2, Manager.Instance.GetColorId());
		Assert.False(Get<Renderer>("Color1Highlight").enabled);
	}

	[Fact]
	public void UpgradesGoLevelByLevelToTheMaximum()
	{
		// The first speed level costs 400 (2000 to 1600) and the next two 800 together; at level 2
		// the lock comes back on, marking the maximum.
		Run("click TabEngine\nclick UpgradeSpeed");
		Assert.Equal(1600, Cash);
		Assert.Equal(3, Bars("StatSpeed"));
		Assert.False(Get<Renderer>("UpgradeSpeedLock").enabled);
		Then("click UpgradeSpeed\nclick UpgradeSpeed");
		Assert.Equal(800, Cash);
		Assert.Equal(2, Manager.Instance.GetParamLevel(2));
		Assert.Equal(4, Bars("StatSpeed"));
		Assert.True(Get<Renderer>("UpgradeSpeedLock").enabled);
		Assert.False(Get<Renderer>("UpgradeBrakesLock").enabled);
		// Two brakes clicks end with cash at 400 and brakes at level 1.
		Then("click UpgradeBrakes\nclick UpgradeBrakes");
		Assert.Equal(400, Cash);
		Assert.Equal(1, Manager.Instance.GetParamLevel(3));
	}

	[Fact]
	public void ANewManagerReadsTheGarageBackFromPlayerPrefs()
	{
		Run("click CarRight\nclick BuyCar\nclick TabTires\nclick Tire1\nclick TabEngine\nclick UpgradeHandling");
		var old = Manager.Instance;
		// Destroying the manager's object and waiting brings up a new Manager.Instance, which must
		// read back the bought car, the tire, the cash (2000 − 1000 − 300 − 400) and the handling
		// level from saved data.
		Object.Destroy(old.gameObject);
		Then("wait 0.1");
		Assert.NotSame(old, Manager.Instance);
		Assert.Equal(1000 - 300 - 400, Manager.Instance.GetCash());
		Assert.Equal(1, Manager.Instance.GetCarId());
		Assert.Equal(1, Manager.Instance.GetCarAvailability(1));
		Assert.Equal(1, Manager.Instance.GetTireId());
		Assert.Equal(2 + 1, Manager.Instance.GetParamValue(4));
	}

	[Fact]
	public void MenuEffectsAnimate()
	{
		// Samples the square's alpha and the turntable angle at 0.1 s. TapToPlay must be red at
		// 0.6 s and white at 1.1 s, the alpha must have changed, and the turntable must have
		// turned 40 to 50 degrees in that second.
		Run("wait 0.1");
		var square = Get<Renderer>("MenuSquare").material.color.a;
		var rotation = Obj("Turntable").transform.eulerAngles.y;
		Then("wait 0.5");
		Assert.Equal(new Color(1, 0, 0), Get<TextMesh>("TapToPlay").color);
		Then("wait 0.5");
		Assert.Equal(new Color(1, 1, 1), Get<TextMesh>("TapToPlay").color);
		Assert.NotEqual(square, Get<Renderer>("MenuSquare").material.color.a);
		Assert.InRange(Obj("Turntable").transform.eulerAngles.y - rotation, 40, 50);
	}
}
