// Stand-in for Unity 4.x's UnityEngine components: no physics simulation and no rendering. A
// Rigidbody's velocity moves its object each frame (Engine.cs); wheel, light, sound and render values
// are plain fields.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Position and rotation through the parents; scale is kept but not applied to points.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Quaternion _localRotation = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized(); } }
		public Transform parent
		{
			get { return _parent; }
			set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		internal IEnumerable<Transform> Hierarchy() { return new[] { this }.Concat(children.SelectMany(c => c.Hierarchy())); }

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;

		// A force on a mass of 1 for one physics step of 0.02 s.
		public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z) * 0.02f; }
	}

	// An axis-aligned box around the object's position, for Physics.Raycast.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class BoxCollider : Collider { }

	public class WheelCollider : Collider
	{
		public float rpm, motorTorque, brakeTorque, steerAngle;
		public float mass = 1;
	}

	public struct WheelHit { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		// Tests the active, solid box colliders that do not hold the origin; the nearest hit wins.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			var dir = direction.normalized;
			foreach (var box in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()))
			{
				// Trigger boxes are skipped, while Unity's raycasts by default also hit triggers.
				if (box.isTrigger || box.destroyed) continue;
				Vector3 min = box.transform.position + box.center - box.size * 0.5f, max = min + box.size;
				float near = 0, far = distance;
				bool inside = true;
				for (int a = 0; a < 3; a++)
				{
					float o = origin[a], d = dir[a], lo = min[a], hi = max[a];
					inside &= o > lo && o < hi;
					if (System.Math.Abs(d) < 1e-6f) { if (o < lo || o > hi) far = -1; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (!inside && near <= far && near < hit.distance) hit = new RaycastHit { collider = box, distance = near };
			}
			return hit.collider != null;
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture2D texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Camera : Behaviour
	{
		public float[] layerCullDistances = new float[32];
	}

	// An image: its encoded bytes as downloaded, and a size.
	public class Texture2D : Object
	{
		public int width, height, anisoLevel;
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = width + "x" + height; }
		/// <summary>
		/// Returns whatever bytes LoadImage stored, or none, rather than encoding pixels as Unity
		/// does. LoadImage keeps the bytes without decoding them or changing width and height,
		/// unlike Unity.
		/// </summary>
		public byte[] EncodeToJPG() { return data ?? new byte[0]; }
		public bool LoadImage(byte[] bytes) { data = bytes; return true; }
	}
}
