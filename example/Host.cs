// The host does the engine's part: it starts the ad server stand-in, builds the scenes, runs the
// frames and turns its commands into input and physics messages.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Start builds the first scene and runs one frame. Each later command line goes to Do, which
/// changes input or sends a message and then, for most commands, runs one frame so the effect
/// shows.
/// </summary>
public static class Host
{
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	public static void Start(string scene, bool accelerometer)
	{
		Engine.Reset();
		SystemInfo.supportsAccelerometer = accelerometer;
		if (Environment.GetEnvironmentVariable("WWW_HOSTS") == null)
			Environment.SetEnvironmentVariable("WWW_HOSTS", "www.adnetwork.example=127.0.0.1:" + AdNetwork.AdServer.Start(System.IO.Path.Combine(AppContext.BaseDirectory, "AdServer")));
		Scenes.Register();
		Application.LoadLevel(scene);
		// LoadLevel only records the name, and the scene is built at the end of a frame. Without
		// this Frame, no scene object would exist for the first command.
		Engine.Frame();
	}

	// Runs one command; false for quit.
	public static bool Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// For these commands the second word names an active object. If none is found, Get prints
		// a message and the command does nothing and runs no frame. A bare show has one word, so
		// it skips the lookup and lists every object.
		bool named = w.Length > 1 && new[] { "click", "enter", "hit", "speed", "show" }.Contains(w[0]);
		GameObject target = named ? Get(w[1]) : null;
		if (named && target == null) return true;
		switch (w[0])
		{
			case "wait":
				// Seconds become frames at 30 a second: wait 1.5 runs 45 frames, and a value that
				// rounds to zero or below runs none.
				for (int i = (int)Math.Round(float.Parse(w[1], Invariant) * 30); i > 0; i--) Engine.Frame();
				return true;
			case "click": Send(target, "OnMouseUp", null); break;
			case "touch":
				Input.touches = Input.touches.Append(new Touch { position = new Vector2(float.Parse(w[1], Invariant), float.Parse(w[2], Invariant)) }).ToArray();
				break;
			case "untouch": Input.touches = new Touch[0]; break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(w[1], Invariant), 0, 0); break;
			// Frame clears keysDown at its end, so the key counts as pressed only during the one
			// frame run below.
			case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
			case "enter": Send(target, "OnTriggerEnter", Get(w[2]).GetComponent<Collider>()); break;
			case "hit": Send(target, "OnCollisionEnter", new Collision { collider = Get(w[2]).GetComponent<Collider>() }); break;
			case "speed":
				float v = float.Parse(w[2], Invariant);
				// The body moves along its own facing. With no rotation, speed Player 10 sets
				// velocity (0, 0, 10) and, by the rule below, about 191 rpm per wheel.
				target.rigidbody.velocity = target.transform.forward * v;
				// Wheels of radius 0.5 turn v / π times a second.
				foreach (var wheel in target.GetComponentsInChildren<WheelCollider>()) wheel.rpm = v * 60 / (float)Math.PI;
				break;
			case "show":
				if (target != null) Show(target);
				else foreach (var o in Engine.Objects) Console.WriteLine(o.name + Text(o));
				return true;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); return true;
		}
		// Wait, show, quit and unknown words return above without a frame; every other command
		// runs exactly one frame after its change.
		Engine.Frame();
		return true;
	}

	static GameObject Get(string name)
	{
		var o = GameObject.Find(name);
		if (o == null) Console.WriteLine("no active object " + name);
		return o;
	}

	// A message to each script of the object; one that is a coroutine runs as one.
	static void Send(GameObject o, string message, object value)
	{
		// GetComponentsInChildren also returns the children's scripts, so the filter keeps only
		// those on the object itself.
		foreach (var b in o.GetComponentsInChildren<MonoBehaviour>().Where(b => b.gameObject == o))
			if (Engine.Send(b, message, value) is IEnumerator routine) b.StartCoroutine(routine);
	}

	static string Text(GameObject o)
	{
		// A TextMesh's text wins over a GUIText's. Line breaks become " | " so each object prints
		// on one line. An object with neither prints its name alone.
		string text = o.GetComponent<TextMesh>()?.text ?? o.GetComponent<GUIText>()?.text;
		return text == null ? "" : ": " + text.Replace("\n", " | ");
	}

	static void Show(GameObject o)
	{
		Console.WriteLine(o.name + " (tag " + o.tag + ", layer " + o.layer + ", position " + o.transform.position + ", rotation " + o.transform.eulerAngles + ")");
		foreach (var c in o.GetComponentsInChildren<Component>().Where(c => c.gameObject == o && !(c is Transform)))
		{
			Console.WriteLine("  " + c.GetType().Name);
			// Walks from the script's class up to, but not including, MonoBehaviour or Component,
			// so fields of script base classes print too. DeclaredOnly stops a field printing
			// twice. Names with '<' are the hidden fields behind auto-properties.
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.Name.Contains('<')))
					Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
		}
	}

	static string Format(object v)
	{
		// Case order matters: string comes before IEnumerable so text is not split into
		// characters, and Component comes before Object so a component shows its object's name.
		// The Object cases test the object's bool conversion, so one that tests false prints null.
		switch (v)
		{
			case null: return "null";
			case string s: return "\"" + s + "\"";
			case Component c: return c ? c.gameObject.name : "null";
			case UnityEngine.Object o: return o ? o.name : "null";
			case Material m: return "colour " + m.color + ", texture " + Format(m.mainTexture);
			case IFormattable f: return f.ToString(null, Invariant);
			case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
			default: return v.ToString();
		}
	}
}
