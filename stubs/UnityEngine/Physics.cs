// Stand-in for the Unity engine: plain physics. Bodies fall and rest on the ground plane y = 0;
// boxes that start to overlap get OnCollisionEnter or OnTriggerEnter. No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's ForceMode also has Acceleration and VelocityChange; this stub has only these two.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
		}

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddRelativeForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(transform.rotation * new Vector3(x, y, z), mode);
		}
	}

	/// <summary>
	/// Every collider here is a box built from center and size whose extents ignore the transform's
	/// rotation (see Overlaps), while Unity's Collider is a base class whose shape comes from
	/// subclasses, and a BoxCollider turns with its object.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.TransformPoint(center), b = other.transform.TransformPoint(other.center);
			Vector3 sa = Vector3.Scale(size, transform.lossyScale), sb = Vector3.Scale(other.size, other.transform.lossyScale);
			return System.Math.Abs(a.x - b.x) * 2 < System.Math.Abs(sa.x) + System.Math.Abs(sb.x)
				&& System.Math.Abs(a.y - b.y) * 2 < System.Math.Abs(sa.y) + System.Math.Abs(sb.y)
				&& System.Math.Abs(a.z - b.z) * 2 < System.Math.Abs(sa.z) + System.Math.Abs(sb.z);
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> ignored = new HashSet<long>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) ignored.Add(LayerPair(layer1, layer2));
			else ignored.Remove(LayerPair(layer1, layer2));
		}

		// The same key for either order of the two layers.
		static long LayerPair(int a, int b)
		{
			return (long)System.Math.Min(a, b) << 32 | (long)System.Math.Max(a, b);
		}

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}

		internal static void Step()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody rb = go.rigidbody;
				if (rb != null && !rb.isKinematic)
				{
					if (rb.useGravity) rb.velocity = rb.velocity + gravity * Time.fixedDeltaTime;
					Vector3 p = go.transform.position + rb.velocity * Time.fixedDeltaTime;
					if (p.y < 0)
					{
						p.y = 0;
						if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
					}
					go.transform.position = p;
				}
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).enabled) colliders.Add((Collider)c);
			}

			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.body, rb = b.body;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (ignored.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			}
			touching = now;

			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				Collider a = pair.Key, b = pair.Value;
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
				else
				{
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			}
		}
	}
}
