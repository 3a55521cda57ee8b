// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour,
// only what src/ and the example host call. The objects live in Host's one world.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);
		public static GameObject Instantiate(GameObject original, Transform parent) => Host.Copy(original, parent);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject kept = target as GameObject ?? ((Component)target).gameObject;
			// A child object marks its whole root as kept, unlike Unity, which keeps only root
			// objects and warns for others.
			kept.transform.root.gameObject.kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Host.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, kept, destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public static GameObject Find(string name) => Host.Matches(name).FirstOrDefault(g => g.activeInHierarchy);

		public void SetActive(bool value)
		{
			// Only Awake reaches components not yet awoken; OnEnable and OnDisable are never sent,
			// unlike Unity.
			activeSelf = value;
			if (value)
				foreach (Component c in Tree().SelectMany(g => g.components).ToList()) Host.Awake(c);
		}

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// a RectTransform takes the place of the Transform (before the object is given a parent)
			if (c is Transform t) components[0] = transform = t;
			else components.Add(c);
			Host.Awake(c);
			return c;
		}

		/// <summary>
		/// A missing receiver is silently skipped, unlike Unity, whose default logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) => Host.Send(this, methodName, value);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
	}

	// no rotation: a position is its parent's position plus the local one scaled by the parent's scale
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// keeps the local position, as Instantiate with a parent does
		public Transform parent
		{
			get => parentTransform;
			// Keeping the local position moves the object in the world when the old and new
			// parents differ, unlike Unity's parent setter, which keeps the world position.
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 scale = parent.lossyScale, way = value - parent.position;
				localPosition = new Vector3(way.x / scale.x, way.y / scale.y, way.z / scale.z);
			}
		}

		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(t => t.gameObject.name == name);
		public Vector3 TransformDirection(Vector3 direction) => direction;
		public void Translate(Vector3 translation) => position += translation;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(string methodName, object value = null) => Host.StartCoroutine(this, methodName, value);

		public void StopCoroutine(string methodName)
		{
			foreach (Host.Routine r in Host.routines)
				if (r.owner == this && r.name == methodName) r.stopped = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Host.Routine r in Host.routines)
				if (r.owner == this) r.stopped = true;
		}

		public static void print(object message) => Debug.Log(message);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
