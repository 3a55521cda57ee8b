// Stand-in for the Unity player: the one world of objects, the frame loop, coroutines, scene loading, input, time,
// and the small services src/ calls (Time, Input, Screen, PlayerPrefs, Debug, Random, SceneManager).
// The example host drives it through Host: scenes, Load, Frame, Press, Move, Release, Touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float frame = 1f / 30;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<CanvasRenderer> fades = new List<CanvasRenderer>();
		internal static string sceneToLoad;
		internal static AsyncOperation loading;
		static bool building;
		static int frameCount;
		static GameObject pressed;

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public object wait;
			public int frame;
			public bool stopped;
		}

		static Host()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		// prefabs are not in the scene: nothing finds them and no message reaches them
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		internal static bool Live(GameObject g) => !g.destroyed && !g.transform.root.gameObject.prefab;
		internal static IEnumerable<GameObject> Active() => objects.Where(g => Live(g) && g.activeInHierarchy);

		// by name, or by a path of names such as "Spawner/Chunk3(Clone)/onScreen"
		public static IEnumerable<GameObject> Matches(string path) => objects.Where(g => Live(g) && ("/" + Path(g)).EndsWith("/" + path));
		static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

		public static void Load(string name)
		{
			sceneToLoad = null;
			if (!scenes.ContainsKey(name))
			{
				Console.WriteLine("no scene named " + name);
				return;
			}
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
			SceneManagement.SceneManager.active = name;
			int first = objects.Count;
			building = true;
			scenes[name]();
			building = false;
			Console.WriteLine("Loaded scene " + name);
			foreach (Component c in objects.Skip(first).SelectMany(g => g.components).ToList()) Awake(c);
			if (loading != null) loading.isDone = true;
			loading = null;
			Flush();
		}

		public static void Frame(Action input = null)
		{
			frameCount++;
			// Each frame advances game time by exactly 1/30 s times timeScale, unlike Unity, where
			// deltaTime follows the real time each frame took.
			Time.deltaTime = frame * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.unscaledNow += frame;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runs(b, false))
				{
					b.started = true;
					Call(b, "Start");
				}
			input?.Invoke();
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Runs(b, false)) Call(b, "Update");
			foreach (Routine r in routines.ToList())
			{
				if (r.stopped || r.frame == frameCount) continue;
				if (!Runs(r.owner, true)) r.stopped = true;
				else if (r.wait is not YieldInstruction y || y.done()) Step(r);
			}
			routines.RemoveAll(r => r.stopped);
			fades.RemoveAll(f => f.Advance());
			Flush();
			if (sceneToLoad != null) Load(sceneToLoad);
			Input.down = false;
		}

		static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		static bool Runs(MonoBehaviour b, bool disabledToo) => (disabledToo || b.enabled) && Live(b.gameObject) && b.gameObject.activeInHierarchy && b.gameObject.components.Contains(b);

		// calls a script's method by name, whatever its access; an exception is printed and the game goes on, as in Unity
		public static object Call(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			int count = m.GetParameters().Length;
			if (count > 0 && count != args.Length)
			{
				Console.WriteLine(target.GetType().Name + "." + method + " takes " + count + " values");
				return null;
			}
			try
			{
				return m.Invoke(target, count == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, target, method);
				return null;
			}
		}

		static void Report(Exception e, object target, string method) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + target.GetType().Name + "." + method + ")");

		internal static void Send(GameObject g, string method, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
		}

		internal static void Awake(Component c)
		{
			if (building || c.awoken || !Live(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, object value)
		{
			if (Call(owner, name, value) is not IEnumerator steps) return;
			Routine r = new Routine { owner = owner, name = name, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			r.frame = frameCount;
			try
			{
				if (r.steps.MoveNext())
				{
					r.wait = r.steps.Current;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e, r.owner, r.name);
			}
			r.stopped = true;
		}

		// a live copy of the whole tree: every component with its public field values, references inside the tree pointing at the copies
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, parent, map);
			copy.name += "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (!f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			foreach (Component c in map.Values.OfType<Component>()) Awake(c);
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			g.transform.parent = parent;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach (Component c in original.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children) Clone(child.gameObject, g.transform, map);
			return g;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is not Object[] array) return value;
			Object[] copies = (Object[])array.Clone();
			for (int i = 0; i < copies.Length; i++) copies[i] = (Object)Remap(copies[i], map);
			return copies;
		}

		static void Flush()
		{
			List<Object> queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (Object o in queue) Remove(o);
		}

		static void Remove(Object o)
		{
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = (GameObject)o;
			foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
			g.destroyed = true;
			objects.Remove(g);
			g.transform.parent = null;
		}

		// the finger, in screen pixels; OnMouseUp goes to the object whose collider was under it at the press
		public static void Press(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down = Input.held = true;
			pressed = ColliderAt(Input.mousePosition)?.gameObject;
			Frame();
		}

		public static void Move(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Frame();
		}

		public static void Release()
		{
			GameObject target = pressed;
			pressed = null;
			Input.held = false;
			Frame(() =>
			{
				if (target != null) Send(target, "OnMouseUp");
			});
		}

		// the physics engine's report that two objects' colliders meet or part
		public static void Touch(GameObject a, GameObject b, bool enter)
		{
			string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
			Collider2D ca = Solid(a), cb = Solid(b);
			Frame(() =>
			{
				Send(a, message, cb);
				Send(b, message, ca);
			});
		}

		static Collider2D Solid(GameObject g) => g.GetComponents<Collider2D>().OrderBy(c => !c.enabled).FirstOrDefault();

		static Collider2D ColliderAt(Vector3 screen)
		{
			if (Camera.main == null) return null;
			Vector3 p = Camera.main.ScreenPointToRay(screen).origin;
			// A press hits the enabled collider whose bounds, widened by 0.1 on each side, hold
			// the point, and the smallest area wins; Unity instead raycasts from the camera for
			// mouse events.
			return Active().SelectMany(g => g.GetComponents<Collider2D>())
				.Where(c => c.enabled && Mathf.Abs(p.x - c.bounds.center.x) <= c.bounds.extents.x + 0.1f && Mathf.Abs(p.y - c.bounds.center.y) <= c.bounds.extents.y + 0.1f)
				.OrderBy(c => c.bounds.size.x * c.bounds.size.y).FirstOrDefault();
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		internal static double now, unscaledNow;

		public static float time => (float)now;
		public static float unscaledTime => (float)unscaledNow;
	}

	public class YieldInstruction
	{
		internal Func<bool> done = () => true;
	}

	public class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds)
		{
			double end = Time.now + seconds - 1e-4;
			done = () => Time.now >= end;
		}
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		public WaitForSecondsRealtime(float time)
		{
			double end = Time.unscaledNow + time - 1e-4;
			done = () => Time.unscaledNow >= end;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;

		public AsyncOperation() { done = () => isDone; }
	}

	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition;
		internal static bool down, held;

		/// <summary>
		/// The button number is ignored, so every button reads the same state, unlike Unity, which
		/// tracks each button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => down;
		public static bool GetMouseButton(int button) => held;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1280×720, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are kept, and only in memory for this run, unlike Unity, which saves the
		/// values between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static System.Random numbers = new System.Random();

		public static int Range(int min, int max) => min < max ? numbers.Next(min, max) : min;
		/// <summary>
		/// Seeds feed System.Random, so a seed gives other numbers than the same seed gives in
		/// Unity.
		/// </summary>
		public static void InitState(int seed) => numbers = new System.Random(seed);
	}
}

namespace UnityEngine.SceneManagement
{
	public record struct Scene(string name);

	public static class SceneManager
	{
		internal static string active;

		public static Scene GetActiveScene() => new Scene(active);
		public static Scene GetSceneByName(string name) => new Scene(name);
		// carried out at the frame's end
		public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return Host.loading = new AsyncOperation();
		}
	}
}
