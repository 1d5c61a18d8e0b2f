/*
 * Gives the tests a player's view of the game. Run starts a scene on Host, and Then feeds it
 * newline-separated commands while capturing console output. The small lookups find objects by
 * name and read their components, texts, textures, cash and private fields.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host as a player would and reads what the game shows.
public static class Play
{
	// Starts the scene, runs the host's commands and returns what the game printed.
	public static string Run(string commands, string scene = "Menu2", bool accelerometer = true)
	{
		Host.Start(scene, accelerometer);
		return Then(commands);
	}

	public static string Then(string commands)
	{
		var output = new StringWriter();
		var console = Console.Out;
		// Console.Out is process-wide, which is why tests run one at a time. The writer is
		// synchronized so output from any thread lands in one buffer, and finally restores the old
		// writer even when a command throws.
		Console.SetOut(TextWriter.Synchronized(output));
		try
		{
			foreach (string line in commands.Split('\n')) Host.Do(line.Trim());
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static GameObject Obj(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<TextMesh>(name)?.text ?? Get<GUIText>(name).text; }
	public static string Texture(string name) { return Get<Renderer>(name).material.mainTexture.name; }
	public static int Cash { get { return Manager.Instance.GetCash(); } }

	public static T Field<T>(object o, string name)
	{
		// Walks up the base types because GetField does not return private fields declared on a
		// base class.
		for (var t = o.GetType(); ; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(o);
		}
	}
}
