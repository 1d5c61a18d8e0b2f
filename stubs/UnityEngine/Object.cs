// Stand-in for Unity 4.x's UnityEngine (objects, game objects, components): not the engine, only
// the members the game's scripts call. Messages and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Game objects and components are plain objects here, and each new game object goes into
	/// Engine's object list as it is built; the few members thinner than Unity's are noted where
	/// they differ.
	/// </summary>
	public class SerializeField : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Removes the game object, with its children, at the end of the frame.
		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }

		/// <summary>
		/// The cast makes a Component argument throw InvalidCastException here, where Unity accepts
		/// a component and keeps its game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).transform.root.gameObject.keep = true; }

		// Copies the game object's hierarchy with its components' fields; references inside the copied
		// hierarchy point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Engine.Copy((GameObject)original, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Engine.Activated(this, value);
		}

		public Component AddComponent(string type) { return AddComponent(Engine.FindType(type)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			return transform.Hierarchy().SelectMany(t => t.gameObject.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
		}

		// Calls the method of that name on every script of the object, like Unity's SendMessage.
		public void SendMessage(string method, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, method, value);
		}

		// Finds an active object by name; a path "a/b" walks down from an object a.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			Transform t = Engine.objects.FirstOrDefault(o => o.name == path[0] && o.activeInHierarchy)?.transform;
			foreach (string part in path.Skip(1))
				t = t?.children.FirstOrDefault(c => c.gameObject.name == part && c.gameObject.activeInHierarchy);
			return t?.gameObject;
		}

		public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it calls no OnEnable or OnDisable, as Unity does when a
		/// behaviour is enabled or disabled.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing here, where Unity returns a Coroutine that another coroutine can yield
		/// on.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
		public void StartCoroutine(string method) { StartCoroutine((IEnumerator)Engine.Send(this, method, null)); }

		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			StartCoroutine(Repeat(method, time, repeatRate));
		}

		IEnumerator Repeat(string method, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Engine.Send(this, method, null);
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}
}
