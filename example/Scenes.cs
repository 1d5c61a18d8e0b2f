// The scenes the host builds: the objects each scene needs, with blank textures for the art.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Register maps level names to the builders here. A builder runs when its level loads and creates
/// that scene's objects, wiring each script by field name through Script.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Passed as packageName to the three ad scripts in the menu.
	/// </summary>
	const string Package = "com.examplestudio.speedstreettokyo";
	/// <summary>
	/// The race scenes are Race0 to Race2, and the menu makes one track image per race.
	/// </summary>
	public const int Tracks = 3;
	// Per garage car: top speed, braking and handling in the race and in the run, growing with its menu bars.
	static readonly float[][] RaceStats = { new[] { 220f, 160f, 3f }, new[] { 250f, 160f, 3.5f }, new[] { 250f, 200f, 4f } };
	/// <summary>
	/// Rows are indexed by garage car id: in the run, car 1 gets maxSpeed 100, brakingTorque 750
	/// and handling 25. Race and Run build one player car per row.
	/// </summary>
	static readonly float[][] RunStats = { new[] { 85f, 750f, 20f }, new[] { 100f, 750f, 25f }, new[] { 100f, 850f, 30f } };

	public static void Register()
	{
		Engine.scenes["Splash"] = Splash;
		Engine.scenes["Loader"] = Loader;
		Engine.scenes["Menu2"] = Menu;
		// All three race names share one builder, so those scenes differ only in name.
		for (int t = 0; t < Tracks; t++) Engine.scenes["Race" + t] = Race;
		Engine.scenes["Run"] = Run;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var o = new GameObject(name);
		// A null parent leaves the object at the root, where x, y, z are world coordinates; with a
		// parent they are relative to it.
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	// Adds the script and sets its fields, given as name, value pairs.
	static T Script<T>(GameObject o, params object[] fields) where T : Component
	{
		var script = o.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			var t = typeof(T);
			System.Reflection.FieldInfo f;
			while ((f = t.GetField((string)fields[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)) == null) t = t.BaseType;
			f.SetValue(script, fields[i + 1]);
		}
		return script;
	}

	static Texture2D Tex(string name) { return new Texture2D(8, 8) { name = name }; }
	/// <summary>
	/// Names count from 0: Texs("tire", 3) gives tire0, tire1 and tire2.
	/// </summary>
	static Texture2D[] Texs(string name, int count) { return Enumerable.Range(0, count).Select(i => Tex(name + i)).ToArray(); }
	/// <summary>
	/// With enabled false the renderer starts hidden, as the next arrows and the cover do.
	/// </summary>
	static Renderer Rend(GameObject o, bool enabled = true) { var r = o.AddComponent<Renderer>(); r.enabled = enabled; return r; }
	static TextMesh Text(GameObject o, string text) { var t = o.AddComponent<TextMesh>(); t.text = text; return t; }
	static GUIText Gui(string name, GameObject parent = null, string text = "") { var t = Obj(name, parent).AddComponent<GUIText>(); t.text = text; return t; }
	/// <summary>
	/// Sets the Linkers field whose name is flag to true; Linker("Quit", "quit") gives a Linkers
	/// with quit set.
	/// </summary>
	static Linkers Linker(string name, string flag, GameObject parent = null) { return Script<Linkers>(Obj(name, parent), flag, true); }
	/// <summary>
	/// pointsTo is one of the menu point names made at the top of Menu.
	/// </summary>
	static GameObject Nav(string name, string pointsTo) { return Script<MenuNagivation>(Obj(name), "pointsTo", pointsTo).gameObject; }

	static GameObject Inactive(GameObject o) { o.SetActive(false); return o; }

	static BoxCollider Box(GameObject o, bool trigger = false, float sx = 1, float sy = 1, float sz = 1)
	{
		var b = o.AddComponent<BoxCollider>();
		b.isTrigger = trigger;
		b.size = new Vector3(sx, sy, sz);
		return b;
	}

	static void Splash()
	{
		var splash = Obj("Splash");
		splash.AddComponent<GUITexture>().texture = Tex("splash");
		var black = Obj("BlackLayer").AddComponent<GUITexture>();
		// The black overlay starts fully transparent.
		black.color = new Color(0, 0, 0, 0);
		Script<SplashLoader>(splash, "blackLayer", black, "gameLogo", Tex("logo"));
	}

	static void Loader()
	{
		var bar = Obj("LoaderBar").AddComponent<GUITexture>();
		// The bar starts with zero width, 10 pixels high and 20 up.
		bar.pixelInset = new Rect(0, 20, 0, 10);
		Script<GameLoader>(Obj("Loader"), "loaderText", Gui("LoaderText"), "loaderBar", bar);
	}

	static void Menu()
	{
		Obj("Listener").AddComponent<Listener>();
		string[] points = { "MainMenu", "GameSelection", "TrackSelection", "ModeSelection", "CarSelection", "Offers" };
		// The six menu points lie 20 apart along x, from MainMenu at 0 to Offers at 100; the
		// navigation buttons name them in pointsTo.
		for (int i = 0; i < points.Length; i++) Obj(points[i], null, i * 20);
		var camera = Obj("MenuCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>();

		// Main menu and navigation
		Nav("PlayButton", "GameSelection");
		Nav("GarageButton", "CarSelection");
		Nav("BackButton", "MainMenu");
		// The next button starts inactive and its arrow hidden; both game selectors share them.
		var gameNext = Inactive(Nav("GameNext", "MainMenu"));
		var gameNextArrow = Rend(Obj("GameNextArrow"), false);
		GameObject[] gameHigh = { Inactive(Obj("RaceHighlight")), Inactive(Obj("RunHighlight")) };
		GameObject[] gameArrow = { Obj("RaceArrow"), Obj("RunArrow") };
		string[] games = { "SelectRace", "SelectRun" };
		// Selector k gets its own highlight and arrow and, through 1 - k, the other selector's, so
		// each one holds both pairs.
		for (int k = 0; k < 2; k++)
			Script<GameSelecter>(Obj(games[k]), "type", k, "highlight", gameHigh[k], "otherHighlight", gameHigh[1 - k], "arrow", gameArrow[k],
				"otherArrow", gameArrow[1 - k], "next", gameNext, "nextArrow", gameNextArrow);

		// Track selection
		var window = Rend(Obj("TrackWindow"));
		var trackImg = Texs("track", Tracks);
		// The saved track picks the window's first image and the central's index, so GetTrack must
		// give 0 to Tracks - 1.
		int track = Manager.Instance.GetTrack();
		window.material.mainTexture = trackImg[track];
		var central = Script<MenuOptionsCentral>(window.gameObject, "size", Tracks, "index", track, "trackImg", trackImg, "window", window);
		// Type 0 togglers hold the track central, with dir -1 on the left and 1 on the right. The
		// car togglers below, type 1, get no central.
		Script<MenuOptionsToggler>(Obj("TrackLeft"), "type", 0, "dir", -1, "menuOptionsCentral", central);
		Script<MenuOptionsToggler>(Obj("TrackRight"), "type", 0, "dir", 1, "menuOptionsCentral", central);
		Linker("RaceStart", "raceStarter");

		// Run mode selection: the start button shows once a mode is chosen
		var runStart = Inactive(Linker("RunStart", "runStarter").gameObject);
		var runStartArrow = Rend(Obj("RunStartArrow"), false);
		// Three modes, each with a highlight that starts inactive and an arrow.
		var modeHigh = Enumerable.Range(0, 3).Select(k => Inactive(Obj("Mode" + k + "Highlight"))).ToArray();
		var modeArrow = Enumerable.Range(0, 3).Select(k => Obj("Mode" + k + "Arrow")).ToArray();
		// (k + 2) % 3 gives each mode the previous mode's highlight and arrow: mode 0 gets 2's, 1
		// gets 0's and 2 gets 1's.
		for (int k = 0; k < 3; k++)
			Script<RunDetailsSelector>(Obj("Mode" + k), "type", k, "highlight", modeHigh[k], "otherHighlight", modeHigh[(k + 2) % 3],
				"arrow", modeArrow[k], "otherArrow", modeArrow[(k + 2) % 3], "next", runStart, "nextArrow", runStartArrow);

		// Garage: the cars, their stats, tabs of tires, colours and upgrades, cash
		var tireTex = Texs("tire", 3);
		// Each garage car c holds its own tire and body renderers, the colour textures
		// car{c}colour0 to 3, the shared tire textures and two price labels under its lock
		// message.
		for (int c = 0; c < 3; c++)
		{
			var car = Obj("MenuCar" + c);
			var lockMsg = Obj("LockMsg" + c, car);
			Script<MenuCar>(car, "tires", Rend(Obj("Tires" + c, car)), "body", Rend(Obj("Body" + c, car)), "carId", c,
				"colorTex", Texs("car" + c + "colour", 4), "tireTex", tireTex, "lockMsg", lockMsg,
				"nextObj", Script<MenuNagivation>(Obj("CarNext" + c, car), "pointsTo", "GameSelection").gameObject,
				"priceLabel", new[] { Text(Obj("Price" + c, lockMsg), ""), Text(Obj("PriceShadow" + c, lockMsg), "") });
		}
		Script<MenuOptionsToggler>(Obj("CarLeft"), "type", 1, "dir", -1);
		Script<MenuOptionsToggler>(Obj("CarRight"), "type", 1, "dir", 1);
		Obj("BuyCar").AddComponent<CarUnlocker>();
		Script<CashDisplayer>(Obj("Cash"), "tm", new[] { Text(Obj("CashText"), ""), Text(Obj("ShopCashText"), "") });
		Script<CarStats>(Obj("CarStats"), "param", 2);
		string[] stats = { "StatSpeed", "StatBrakes", "StatHandling" };
		for (int s = 0; s < 3; s++)
		{
			var stat = Obj(stats[s]);
			// Types 2, 3 and 4 are speed, brakes and handling, the same numbers as the upgrade
			// items' purchase below. Each stat has five bar renderers.
			Script<MenuStats>(stat, "type", s + 2, "bars", Enumerable.Range(0, 5).Select(b => Rend(Obj(stats[s] + "Bar" + b, stat))).ToArray());
		}
		var cover = Rend(Obj("Cover"), false);
		string[] tabNames = { "Tires", "Color", "Engine" };
		// The array goes to each tab while still being filled; being one shared array, every tab
		// sees all three once the loop ends.
		var tabs = new CarParamsTab[3];
		for (int t = 0; t < 3; t++)
		{
			var subMenu = Obj(tabNames[t] + "Menu");
			Script<ParentDisable>(Obj(tabNames[t] + "Close", subMenu));
			tabs[t] = Script<CarParamsTab>(Obj("Tab" + tabNames[t]), "subMenu", subMenu, "cover", cover, "carParams", tabs, "index", t);
		}
		Color[] palette = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(0, 0, 0) };
		// Purchase 0 is tires with modId 0 to 2, 1 is colours with modId 0 to 3, and 2 to 4 are
		// the upgrades with modId 0. Only colour items get a renderer of their own and a cols
		// array, their palette colour three times.
		for (int i = 0; i < 3; i++) Customiser("Tire" + i, "TiresMenu", 0, i, null);
		for (int i = 0; i < 4; i++) Customiser("Color" + i, "ColorMenu", 1, i, Enumerable.Repeat(palette[i], 3).ToArray());
		string[] upgrades = { "UpgradeSpeed", "UpgradeBrakes", "UpgradeHandling" };
		for (int u = 0; u < 3; u++) Customiser(upgrades[u], "EngineMenu", u + 2, 0, null);
		// Runs after every tab's submenu has its items.
		foreach (var tab in tabs) tab.HideSubMenu();

		// Dialogs, links and services
		var dialog = Obj("DialogBox");
		var panel = Obj("DialogPanel", dialog);
		Script<DialogBox>(dialog, "panel", panel, "message", Text(Obj("DialogText", panel), "Do you really want to quit?"),
			"yes", Obj("DialogYes", panel).AddComponent<DialogButton>(), "no", Obj("DialogNo", panel).AddComponent<DialogButton>());
		// The panel goes inactive only after DialogBox holds it and its buttons, so the dialog
		// starts hidden.
		panel.SetActive(false);
		Obj("PopUp").AddComponent<MenuPopUp>();
		Linker("Fb", "fb");
		Linker("Rate", "rate");
		Linker("Website", "website");
		Linker("Quit", "quit");
		Linker("MoreGames", "moreGamesSpon");
		Linker("MenuLogo", "menuLogoSpon");
		Linker("AndroidPromo", "androidPromo");
		Linker("RewardVideo", "rewardVideo");
		Linker("BuyCash", "buy");
		Script<ClickLogger>(Obj("Leaderboard"), "clickName", "leaderboard");
		Script<GPGSUser>(Obj("SignIn"), "type", 0);
		var picture = Obj("PlayerPicture");
		Rend(picture);
		Script<GPGSUser>(picture, "type", 1);

		// Ads and offers
		Script<FI_BannerAd>(Obj("FI_BannerAd"), "packageName", Package);
		Script<FI_InterstitialAd>(Obj("FI_InterstitialAd"), "packageName", Package);
		Script<FireImpactManager>(Obj("FireImpactManager"), "packageName", Package);
		for (int k = 0; k < 2; k++)
		{
			// Offers is the menu point made above; GameObject.Find sees it because it is active.
			var tile = Obj("Offer" + k, GameObject.Find("Offers"));
			var details = Obj("Offer" + k + "Details", tile);
			Script<UnlockOffer>(tile, "tile", Rend(tile), "details", details, "titleTXM", Text(Obj("Offer" + k + "Title", details), ""), "index", k);
		}

		// Effects
		var square = Obj("MenuSquare");
		// A translucent white square.
		Rend(square).material.color = new Color(1, 1, 1, 0.2f);
		square.AddComponent<MenuSquare>();
		Script<TextFlasher>(Obj("TapToPlay"), "flashDuration", 0.5f, "c1", new Color(1, 0, 0), "c2", new Color(1, 1, 1));
		// Finds the object just made and gives it the TAP TO PLAY text.
		Text(GameObject.Find("TapToPlay"), "TAP TO PLAY");
		Script<SimpleRotate>(Obj("Turntable"), "dir", new Vector3(0, 45, 0));
	}

	static void Customiser(string name, string menu, int purchase, int modId, Color[] cols)
	{
		var item = Obj(name, GameObject.Find(menu));
		if (cols != null) Rend(item);
		Script<CarCustomiser>(item, "purchase", purchase, "modId", modId, "custLock", Rend(Obj(name + "Lock", item)),
			"highlight", Rend(Obj(name + "Highlight", item)), "cols", cols);
	}

	// The race and run screens: results and pause panels, each with repeat and ok, and the pause button.
	static object[] Hud()
	{
		var results = EndButtons("ResultsPanel");
		var text = Gui("ResultsText", results);
		Linker("PauseButton", "resumepause");
		// Each panel goes inactive only after its buttons and text are inside, so they start
		// hidden with it.
		return new object[] { "resultsPanel", Inactive(results), "resultsText", text, "pausePanel", Inactive(EndButtons("PausePanel")) };
	}

	static GameObject EndButtons(string panel)
	{
		var o = Obj(panel);
		Linker("Repeat", "repeat", o);
		Linker("Ok", "ok", o);
		return o;
	}

	/// <summary>
	/// The body box is 2 by 1.5 by 4.5. COM is made before any other child, so callers read it back
	/// with GetChild(0) as the centre of mass.
	/// </summary>
	static GameObject Car(string name, string tag, float x, float z)
	{
		var car = Obj(name, null, x, 0.5f, z);
		car.tag = tag;
		car.AddComponent<Rigidbody>();
		Box(car, false, 2, 1.5f, 4.5f);
		Obj("COM", car, 0, -0.3f, 0);
		return car;
	}

	static WheelCollider Wheel(GameObject car, string name, float x, float z) { return Obj(name, car, x, 0, z).AddComponent<WheelCollider>(); }

	static void Race()
	{
		var route = Obj("Waypoints");
		// Four waypoints at x -2 and z 40, 80, 120 and 160.
		for (int w = 0; w < 4; w++) Obj("WP" + w, route, -2, 0.5f, 40 * (w + 1));
		var grid = Obj("Grid", null, 0, 0.5f, 0);

		var players = new RaceCarScript[RaceStats.Length];
		// One player per garage car, all tagged Player at z -10, each with its own stats row,
		// colour textures and camera.
		for (int c = 0; c < players.Length; c++)
		{
			var player = Car("Player", "Player", 0, -10);
			player.AddComponent<AudioSource>();
			// The wheels are made while the arguments are evaluated, after COM, so GetChild(0) is
			// still COM. Row c gives car 2 maxSpeed 250, brakingTorque 200 and handling 4.
			players[c] = Script<RaceCarScript>(player, "FrontLeftWheel", Wheel(player, "FL", -1, 1.5f), "FrontRightWheel", Wheel(player, "FR", 1, 1.5f),
				"BackLeftWheel", Wheel(player, "BL", -1, -1.5f), "BackRightWheel", Wheel(player, "BR", 1, -1.5f),
				"centreOfMass", player.transform.GetChild(0), "GearRatio", new[] { 4.3f, 2.7f, 1.9f, 1.4f, 1.1f }, "EngineTorque", 600.0,
				"lowSpeed", 20f, "lowSpeedSteer", 30f, "medSpeed", 50f, "medSpeedSteer", 15f, "highSpeedSteer", 8f, "carBody", Rend(Obj("Body", player)),
				"tires", Enumerable.Range(0, 4).Select(i => Rend(Obj("Tire" + i, player))).ToArray(), "bodyColors", Texs("car" + c + "colour", 4),
				"tireTextures", Texs("tire", 3), "sight", Obj("Sight", player, 0, 0, 3).transform,
				"maxSpeed", RaceStats[c][0], "brakingTorque", RaceStats[c][1], "handling", RaceStats[c][2]);
			// The camera rides 3 above and 8 behind its player.
			var camera = Obj("RaceCamera", player, 0, 3, -8);
			camera.AddComponent<Camera>();
			Script<DistanceCuller>(camera, "d1", 100f, "d2", 200f, "d3", 300f, "d4", 400f);
		}

		string[] tags = { "JA", "FE", "LA", "LO" };
		var ai = new AutoCar[4];
		for (int k = 0; k < 4; k++)
		{
			// The four AI cars line up at x -3, -1, 1 and 3 and z -20, -25, -30 and -35, each
			// tagged with its name.
			var car = Car(tags[k], tags[k], -3 + 2 * k, -20 - 5 * k);
			// dummyVector is COM, child 0; every AI car follows the Waypoints route and respawns
			// at Grid.
			ai[k] = Script<AutoCar>(car, "FrontLeftWheel", Wheel(car, "FL", -1, 1.5f), "FrontRightWheel", Wheel(car, "FR", 1, 1.5f),
				"dummyVector", car.transform.GetChild(0), "GearRatio", new[] { 4.3f, 2.7f, 1.9f, 1.4f, 1.1f }, "steerConst", 30f,
				"waypointParent", route.transform, "respawnPoint", grid.transform);
		}

		Script<Lapper>(Obj("FinishLine"));
		// Finds the finish line just made and gives it a trigger 20 wide and 5 high.
		Box(GameObject.Find("FinishLine"), true, 20, 5, 1);
		Script<HeaderChange>(Obj("HeaderLine", null, 0, 0, 5));
		// The respawn box at z 100 is solid, not a trigger; its RespawnPoint child sits 20 back,
		// at world z 80.
		var respawnBox = Obj("RespawnBox", null, 0, 0, 100);
		Obj("RespawnPoint", respawnBox, 0, 0, -20);
		Box(respawnBox, false, 20, 5, 1);
		Script<RespawnBox>(respawnBox, "nextWP", 2);
		var speedo = Script<Speedo>(Obj("Speedo"), "dialTex", Tex("dial"), "needleTex", Tex("needle"), "stopAngle", -120f, "topSpeedAngle", 120f);
		Linker("RespawnButton", "respawn");
		Linker("InGameLogo", "inGameLogSpon");

		// Hud's pairs come first, then the race pairs, all set on one Organiser.
		Script<Organiser>(Obj("Organiser"), Hud().Concat(new object[] { "header", Gui("Header"), "countdown", Gui("Countdown"),
			"raceCars", players, "aiCars", ai, "speedo", speedo }).ToArray());
	}

	static void Run()
	{
		var players = new RunCarScript[RunStats.Length];
		for (int c = 0; c < players.Length; c++)
		{
			// Run players start at x 1.75. Each carries a police car child and, under Visible, its
			// body and tire renderers.
			var player = Car("Player", "Player", 1.75f, 0);
			player.AddComponent<AudioSource>();
			var visible = Obj("Visible", player);
			var police = Police(Obj("PoliceCar", player));
			players[c] = Script<RunCarScript>(player, "visibleComponents", visible, "policeCar", police.transform,
				"FrontLeftWheel", Wheel(player, "FL", -1, 1.5f), "FrontRightWheel", Wheel(player, "FR", 1, 1.5f),
				"centreOfMass", player.transform.GetChild(0), "policeSiren", Obj("SirenSound", player).AddComponent<AudioSource>(),
				"carCrash", Obj("CrashSound", player).AddComponent<AudioSource>(), "normalTorque", 400f, "pitchConstant", 0.02f,
				"carBody", Rend(Obj("Body", visible)), "tires", Enumerable.Range(0, 4).Select(i => Rend(Obj("Tire" + i, visible))).ToArray(),
				"bodyColors", Texs("car" + c + "colour", 4), "tireTextures", Texs("tire", 3),
				"maxSpeed", RunStats[c][0], "brakingTorque", RunStats[c][1], "handling", RunStats[c][2]);
			// The siren starts silent.
			players[c].policeSiren.volume = 0;
			// A trigger 20 wide sits 20 behind each player, tagged npcKiller.
			var killer = Obj("npcKiller", player, 0, 0, -20);
			killer.tag = "npcKiller";
			Box(killer, true, 20, 5, 1);
		}

		var camera = Obj("RunCamera");
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<CamFollow>();

		string[] kinds = { "NpcSedan", "NpcVan", "NpcPolice" };
		var prefabs = new GameObject[3];
		for (int k = 0; k < 3; k++)
		{
			// The three NPC kinds are templates for Generator. Being kinematic, Engine's frame
			// never moves them by velocity; being inactive once built, their scripts get no
			// messages.
			var npc = prefabs[k] = Car(kinds[k], "npc", 0, 0);
			npc.rigidbody.isKinematic = true;
			var prox = Obj("prox", npc);
			prox.tag = "npcProximity";
			// A 6 by 2 by 5 trigger around each NPC, tagged npcProximity.
			Box(prox, true, 6, 2, 5);
			// COM is child 0; the sensor sits 2.5 ahead.
			Script<NPC>(npc, "sensorPoint", Obj("Sensor", npc, 0, 0, 2.5f).transform, "COM", npc.transform.GetChild(0));
			// Only the police kind gets siren lights.
			if (k == 2) Police(npc);
			npc.SetActive(false);
		}
		Script<Generator>(Obj("Generator"), "npcPrefabs", prefabs);
		// Queuer triggers span the road at z 300 (type 0, num 3) and z 600 (type 1, num 2).
		Box(Script<Queuer>(Obj("Queuer1", null, 0, 0, 300), "type", 0, "num", 3).gameObject, true, 20, 5, 1);
		Box(Script<Queuer>(Obj("Queuer2", null, 0, 0, 600), "type", 1, "num", 2).gameObject, true, 20, 5, 1);

		Script<Organiser>(Obj("Organiser"), Hud().Concat(new object[] { "runCars", players, "camFollow", follow,
			"distanceText", Gui("Distance"), "overtakesText", Gui("Overtakes"), "heatText", Gui("Heat") }).ToArray());
	}

	static GameObject Police(GameObject car)
	{
		// A red lamp of intensity 0.5 and a blue one of 3.
		Script<PoliceSiren>(car, "r", Lamp(car, "Red", 0.5f), "b", Lamp(car, "Blue", 3f));
		return car;
	}

	static Light Lamp(GameObject car, string name, float intensity)
	{
		var light = Obj(name, car).AddComponent<Light>();
		light.intensity = intensity;
		return light;
	}
}
