// Stand-in for Unity 4.x's frame loop and its static services (Time, Input, Screen, Application,
// PlayerPrefs, Debug, WWW, GUI). Engine is the stand-in's own driver: the host builds scenes through
// it and calls Frame(); the messages reach the scripts by reflection, private methods too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static string levelToLoad;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; public int frame; }
		static int frameCount;

		// Forgets every object, routine, saved preference, saved file and input.
		public static void Reset()
		{
			foreach (var o in objects)
			{
				o.destroyed = true;
				foreach (var c in o.components) c.destroyed = true;
			}
			objects.Clear(); destroyQueue.Clear(); routines.Clear(); levelToLoad = null;
			Time.time = 0; Time.timeScale = 1; AudioListener.volume = 1;
			PlayerPrefs.values.Clear();
			if (System.IO.Directory.Exists(Application.persistentDataPath)) System.IO.Directory.Delete(Application.persistentDataPath, true);
			Input.touches = new Touch[0]; Input.acceleration = Vector3.zero; Input.keysDown.Clear();
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy).ToList(); } }

		// One frame at 30 a second.
		public static void Frame()
		{
			Time.deltaTime = Time.timeScale * Time.unscaledDeltaTime;
			Time.time += Time.deltaTime;
			frameCount++;
			var all = Behaviours(b => true);
			// Awake, OnEnable and Start wait for the next frame here, while Unity calls Awake and
			// OnEnable as soon as an object is created or instantiated.
			foreach (var b in all.Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake", null); Send(b, "Main", null); Send(b, "OnEnable", null);
			}
			foreach (var b in all.Where(b => !b.started && b.enabled && Alive(b)))
			{
				b.started = true;
				if (Send(b, "Start", null) is IEnumerator start) StartRoutine(b, start);
			}
			// No FixedUpdate message is ever sent, unlike Unity, which calls it each physics step.
			foreach (var b in Behaviours(b => b.started && b.enabled)) if (Alive(b)) Send(b, "Update", null);
			foreach (var r in routines.ToList())
				if (!Alive(r.owner)) routines.Remove(r);
				else if (r.until <= Time.time && r.frame < frameCount) Step(r);
			foreach (var body in Objects.SelectMany(o => o.components.OfType<Rigidbody>()).Where(r => !r.isKinematic))
				body.transform.position += body.velocity * Time.deltaTime;
			foreach (var b in Behaviours(b => b.started && b.enabled)) if (Alive(b)) Send(b, "LateUpdate", null);
			foreach (var b in Behaviours(b => b.started && b.enabled)) if (Alive(b)) Send(b, "OnGUI", null);
			Input.keysDown.Clear();
			EndOfFrame();
		}

		static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which)
		{
			return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && which(b)).ToList();
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				var go = (GameObject)o;
				foreach (var t in go.transform.Hierarchy().Reverse().ToList()) Remove(t.gameObject);
				go.transform.parent = null;
			}
			if (levelToLoad == null) return;
			string level = levelToLoad;
			levelToLoad = null;
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Object.Destroy(o);
			EndOfFrame();
			if (!scenes.ContainsKey(level)) { Debug.Log("Level '" + level + "' couldn't be loaded"); return; }
			Application.loadedLevelName = level;
			scenes[level]();
		}

		static void Remove(GameObject go)
		{
			foreach (var c in go.components.ToList()) RemoveComponent(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (c.gameObject.activeInHierarchy) Send(b, "OnDisable", null);
				Send(b, "OnDestroy", null);
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		internal static void Activated(GameObject go, bool active)
		{
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour>().Where(b => b.awoken && b.gameObject.activeInHierarchy == active))
				Send(b, active ? "OnEnable" : "OnDisable", null);
		}

		internal static void Load(string level) { levelToLoad = level; }

		// Calls a script's method by name, as Unity sends its messages; an exception is printed and the
		// game goes on.
		public static object Send(MonoBehaviour b, string method, object value)
		{
			var key = (b.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + method + ")");
				return null;
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { routines.Remove(r); return; }
			}
			catch (Exception e)
			{
				Debug.Log(e.GetType().Name + ": " + e.Message + " (" + r.owner.GetType().Name + " coroutine)");
				routines.Remove(r);
				return;
			}
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
			r.frame = frameCount;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		// Instantiate: the copies of the hierarchy's objects and components.
		internal static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			foreach (var child in source.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					if (f.FieldType == typeof(bool) && (f.Name == "awoken" || f.Name == "started")) continue;
					if (v is Material m) v = new Material { color = m.color, mainTexture = m.mainTexture };
					else if (v is Array a && a.GetType().GetElementType().IsSubclassOf(typeof(Object)))
					{
						var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) copy.SetValue(Mapped(a.GetValue(i), map), i);
						v = copy;
					}
					else v = Mapped(v, map);
					f.SetValue(to, v);
				}
		}

		static object Mapped(object v, Dictionary<object, object> map) { return v != null && map.TryGetValue(v, out object c) ? c : v; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		/// <summary>
		/// unscaledDeltaTime stays 1/30 s, so each frame advances game time by exactly that, unlike
		/// Unity, which measures the real frame time.
		/// </summary>
		public static float time, deltaTime, unscaledDeltaTime = 1 / 30f, timeScale = 1;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>
	/// Only Escape is defined, unlike Unity's full key list.
	/// </summary>
	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class SystemInfo
	{
		public static bool supportsAccelerometer = true;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 854 by 480 screen, where Unity reports the device's resolution.
		/// </summary>
		public static int width = 854, height = 480;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-persistent");
		// Unloads what DontDestroyOnLoad did not keep and builds the level at the end of the frame.
		public static void LoadLevel(string name) { Engine.Load(name); }
		public static float GetStreamProgressForLevel(int levelIndex) { return 1; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Only prints and the process goes on, while a Unity player would quit.
		/// </summary>
		public static void Quit() { Console.WriteLine("Quit"); }
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out var v) ? (float)v : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out var v) ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix;
		/// <summary>
		/// Draws nothing, and RotateAroundPivot below leaves GUI.matrix unchanged, while Unity
		/// draws and rotates.
		/// </summary>
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	// A real HTTP GET, done when constructed. The setting WWW_HOSTS ("host=127.0.0.1:port,...")
	// sends the requests for a named host to another address; the URL in the code stays as written.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public byte[] bytes = new byte[0];
		public string error;
		readonly string url;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				var uri = new UriBuilder(url);
				foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
					if (pair.Split('=')[0] == uri.Host)
					{
						string[] address = pair.Split('=')[1].Split(':');
						uri.Host = address[0];
						uri.Port = int.Parse(address[1]);
					}
				// The request blocks until it ends or the 10 s timeout passes, while Unity's WWW
				// runs in the background and reports through isDone.
				var response = client.GetAsync(uri.Uri).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// The bytes are kept undecoded in an 8 by 8 texture named after the URL, while Unity's
		/// gives the decoded image at its own size.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8) { data = bytes, name = url }; } }
	}
}
