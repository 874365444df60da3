// Stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Object overloads == and the bool conversion so that a destroyed object equals null;
	/// this stub does not, so after Destroy a reference stays non-null and only the internal
	/// destroyed flag tells.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			// A component or other non-GameObject original comes back as the same object in this
			// stub, while Unity clones it, and for a component clones its whole game object.
			if (go == null) return original;
			GameObject clone = go.CloneTree(null);
			clone.name = go.name + "(Clone)";
			clone.AwakeTree();
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			GameObject go = clone as GameObject;
			if (go != null)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return clone;
		}

		public static void Destroy(Object obj)
		{
			// Destroy takes effect at once here, while Unity delays the actual destruction until
			// after the current Update loop.
			if (obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.DestroyTree();
				go.transform.SetParent(null);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static void Destroy(Object obj, float t)
		{
			float when;
			if (obj == null || obj.destroyed || Engine.destroyLater.TryGetValue(obj, out when) && when <= Time.time + t) return;
			Engine.destroyLater[obj] = Time.time + t;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// This stub marks the root of a child's hierarchy, while Unity's DontDestroyOnLoad
			// works only on root objects and warns for others.
			go.transform.root.gameObject.keep = true;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		internal bool asset;
		bool active = true;
		readonly Transform tf;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false)
		{
			Engine.objects.Add(this);
		}

		// Not yet in the scene: the public constructor and Instantiate register it.
		GameObject(string name, bool clone)
		{
			this.name = name;
			tf = new Transform();
			tf.gameObject = this;
			components.Add(tf);
		}

		public Transform transform { get { return tf; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && !asset && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			// Only names are compared here; Unity's GameObject.Find also reads a name with '/' as
			// a path through the hierarchy.
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T) return c as T;
			return null;
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value && activeInHierarchy) AwakeTree();
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) Engine.Call(b, methodName, value);
			}
		}

		internal void AwakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) Engine.Awake(c);
			foreach (Transform child in tf.children.ToArray()) child.gameObject.AwakeTree();
		}

		internal GameObject CloneTree(Transform parent)
		{
			GameObject clone = new GameObject(name, false);
			clone.tag = tag;
			clone.layer = layer;
			clone.active = active;
			Engine.objects.Add(clone);
			Transform t = clone.transform;
			t.localPosition = tf.localPosition;
			t.localRotation = tf.localRotation;
			t.localScale = tf.localScale;
			if (parent != null) t.Attach(parent);
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component copy = c.Clone();
				copy.gameObject = clone;
				copy.awoken = false;
				copy.started = false;
				clone.components.Add(copy);
			}
			foreach (Transform child in tf.children) child.gameObject.CloneTree(t);
			return clone;
		}

		internal void DestroyTree()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in tf.children.ToArray()) child.gameObject.DestroyTree();
		}

		internal void MakeAsset()
		{
			asset = true;
			Engine.objects.Remove(this);
			foreach (Transform child in tf.children) child.gameObject.MakeAsset();
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Method(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && c.methodName == methodName) c.done = true;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal WWW www;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		internal void SetParent(Transform value)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Attach(value);
			position = p;
			rotation = r;
		}

		internal void Attach(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
		}

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// The old form: a world axis through the object's own position, the angle in radians.
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * 57.29578f, axis) * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
