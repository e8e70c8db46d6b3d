// Stand-in for the Unity engine's player loop: scenes, script messages in Unity's order, Instantiate,
// Destroy, coroutines, time, PlayerPrefs, Resources and logging. The host (example/) registers the
// scenes and assets, starts a scene and runs frames; nothing here is Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double lastFrame;
		static float fixedTime;
		static bool building, assets;
		static string pendingScene;
		static AsyncOperation pendingAsync;

		/// <summary>The host's scenes by name: each builds its objects in code.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		internal static string NewObjectScene => assets ? null : ActiveScene;
		internal static bool Live(GameObject g) => !building && !g.destroyed && g.scene.name != null;
		internal static IEnumerable<GameObject> Live() => objects.Where(Live).ToList();

		/// <summary>Every object of the running game that is in a scene, oldest first.</summary>
		public static IEnumerable<GameObject> SceneObjects => Live();

		/// <summary>Destroys every object of the previous game and resets the engine's state.</summary>
		public static void NewGame()
		{
			foreach (var g in objects)
				Mark(g);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			later.Clear();
			Physics.contacts.Clear();
			Resources.assets.Clear();
			pendingScene = null;
			pendingAsync = null;
			ActiveScene = null;
			QuitRequested = false;
			Time.timeScale = 1;
			Time.time = 0;
			Time.frameCount = 0;
			Input.Clear();
			GUI.Clear();
			Advertisements.Advertisement.Reset();
			LightmapSettings.lightmaps = new LightmapData[0];
		}

		/// <summary>Builds prefabs and other assets: objects made here belong to no scene and get no messages.</summary>
		public static void Assets(Action build)
		{
			assets = true;
			try { build(); }
			finally { assets = false; }
		}

		/// <summary>Loads a scene at once, as at start-up.</summary>
		public static void Load(string scene)
		{
			if (!Scenes.TryGetValue(scene, out var build))
			{
				Debug.LogError($"Scene '{scene}' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (var g in Live().Where(g => g.transform.parent == null && g.scene.name != "DontDestroyOnLoad"))
				DestroyNow(g);
			ActiveScene = scene;
			var before = new HashSet<GameObject>(objects);
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (var g in objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList())
				if (Live(g) && g.activeInHierarchy)
					Activate(g);
		}

		/// <summary>Plays frames for the given seconds of real time, calling input before each frame.</summary>
		public static void Run(float seconds, Action input = null)
		{
			lastFrame = clock.Elapsed.TotalSeconds - FrameTime;
			var end = clock.Elapsed.TotalSeconds + seconds;
			do
			{
				input?.Invoke();
				Frame();
			}
			while (clock.Elapsed.TotalSeconds < end && !QuitRequested);
		}

		static double FrameTime => 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

		/// <summary>One frame, paced to Application.targetFrameRate.</summary>
		public static void Frame()
		{
			while (clock.Elapsed.TotalSeconds < lastFrame + FrameTime)
				System.Threading.Thread.Sleep(1);
			var now = clock.Elapsed.TotalSeconds;
			var dt = (float)Math.Min(now - lastFrame, 0.333);
			lastFrame = now;
			Time.frameCount++;
			Input.NextFrame();
			var actions = later.ToList();
			later.Clear();
			actions.ForEach(Guard);
			foreach (var b in Behaviours(false).Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			fixedTime += dt * Time.timeScale;
			for (int step = 0; fixedTime >= Time.fixedDeltaTime && step < 17; step++)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			fixedTime = Math.Min(fixedTime, Time.fixedDeltaTime);
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Each("Update");
			ResumeCoroutines();
			GUI.BeginPass();
			Each("OnGUI");
			GUI.EndPass();
			EndOfFrame();
		}

		/// <summary>Ends the game as quitting the player does.</summary>
		public static void Quit()
		{
			foreach (var b in Behaviours(true))
				Send(b, "OnApplicationQuit");
			foreach (var g in Live().Where(g => g.transform.parent == null))
				DestroyNow(g);
			QuitRequested = true;
		}

		internal static void Later(Action action) => later.Add(action);

		/// <summary>An exception is logged and the frame goes on.</summary>
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool all) => Live().Where(g => all || g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => all || b.enabled && b.awoken).ToList();

		static void Each(string message)
		{
			foreach (var b in Behaviours(false))
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Send(b, message);
		}

		static void EndOfFrame()
		{
			var queue = destroyQueue.ToList();
			destroyQueue.Clear();
			queue.ForEach(DestroyNow);
			if (pendingAsync != null && (pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + 0.1f)) >= 0.9f)
			{
				pendingScene = pendingAsync.scene;
				pendingAsync.isDone = true;
				pendingAsync.progress = 1;
				pendingAsync = null;
			}
			if (pendingScene != null)
			{
				var scene = pendingScene;
				pendingScene = null;
				Load(scene);
			}
		}

		internal static void LoadLater(string scene) => pendingScene = scene;

		internal static AsyncOperation LoadAsync(string scene)
		{
			pendingAsync = new AsyncOperation { scene = scene };
			return pendingAsync;
		}

		internal static Component Attach(GameObject g, Component c)
		{
			c.owner = g;
			g.components.Add(c);
			return c;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var found))
			{
				for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(type, name)] = found;
			}
			return found;
		}

		/// <summary>Calls a script message by name; an exception is logged and the frame goes on.</summary>
		internal static void Send(MonoBehaviour b, string message, object argument = null)
		{
			var m = FindMethod(b.GetType(), message);
			if (m == null || b.destroyed)
				return;
			try
			{
				if (m.Invoke(b, m.GetParameters().Length == 1 ? new[] { argument } : null) is IEnumerator routine)
					b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || b.awoken)
				return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				Send(b, "OnEnable");
		}

		/// <summary>Awake (once) and OnEnable for the scripts of an object that became active, children included.</summary>
		internal static void Activate(GameObject g)
		{
			if (!Live(g))
				return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (g.destroyed || !g.activeInHierarchy)
					return;
				if (!b.awoken)
					Wake(b);
				else if (b.enabled)
					Send(b, "OnEnable");
			}
			foreach (var child in g.transform.children.ToList())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			if (!Live(g) || !g.activeInHierarchy)
				return;
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList())
				Send(b, "OnDisable");
			coroutines.RemoveAll(c => c.owner.gameObject == g);
			foreach (var child in g.transform.children.ToList())
				Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed)
				return;
			if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.enabled && b.gameObject.activeInHierarchy)
						Send(b, "OnDisable");
					Send(b, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (!(o is GameObject g))
			{
				o.destroyed = true;
				return;
			}
			Deactivate(g);
			var tree = Tree(g).ToList();
			foreach (var b in tree.SelectMany(x => x.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList())
				Send(b, "OnDestroy");
			g.transform.parentTransform?.children.Remove(g.transform);
			g.transform.parentTransform = null;
			tree.ForEach(Mark);
			objects.RemoveAll(x => x.destroyed);
		}

		static void Mark(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

		// Instantiate: new instances (field initialisers run), serialised fields copied, references inside
		// the hierarchy pointed at the copies, then Awake and OnEnable as for a new object.
		internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			var source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			var wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map, pairs);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (var (from, to) in pairs)
				{
					foreach (var f in SerializedFields(from.GetType()))
						f.SetValue(to, Copy(f.GetValue(from), map));
					InitSerialized(to);
				}
			}
			finally { building = wasBuilding; }
			if (copy.activeInHierarchy)
				Activate(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localScl = source.transform.localScl;
			if (source.transform is RectTransform r)
				((RectTransform)copy.transform).sizeDelta = r.sizeDelta;
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var to = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = to;
				pairs.Add((c, to));
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyTree(child.gameObject, map, pairs);
				childCopy.transform.SetParent(copy.transform, false);
				childCopy.transform.localPos = child.localPos;
				childCopy.transform.localRot = child.localRot;
			}
			return copy;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType)
						&& !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						array.SetValue(Copy(a.GetValue(i), map), i);
					return array;
				case IList list:
					var copy = (IList)Activator.CreateInstance(list.GetType());
					foreach (var item in list)
						copy.Add(Copy(item, map));
					return copy;
			}
			var type = value.GetType();
			if (type.IsEnum || type.IsPrimitive || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
				return value;
			var clone = Activator.CreateInstance(type, true);
			foreach (var f in SerializedFields(type))
				f.SetValue(clone, Copy(f.GetValue(value), map));
			return clone;
		}

		/// <summary>Serialised list and array fields are never null, as after Unity's deserialisation.</summary>
		internal static void InitSerialized(Component c)
		{
			foreach (var f in SerializedFields(c.GetType()).Where(f => f.GetValue(c) == null))
				if (f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(f.FieldType) && !f.FieldType.IsInterface)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var state = new CoroutineState { owner = owner, handle = new Coroutine() };
			state.stack.Push(routine);
			coroutines.Add(state);
			Step(state);
			return state.handle;
		}

		static void ResumeCoroutines()
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame < Time.frameCount && Ready(c))
					Step(c);
			}
		}

		static bool Ready(CoroutineState c)
		{
			switch (c.wait)
			{
				case WaitForSeconds w:
					return Time.time >= c.until;
				case AsyncOperation op:
					return op.isDone;
				case Coroutine other:
					return other.done;
				default:
					return true;
			}
		}

		static void Step(CoroutineState c)
		{
			c.frame = Time.frameCount;
			while (c.stack.Count > 0)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					c.stack.Clear();
				}
				if (!moved)
				{
					if (c.stack.Count > 0)
						c.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = top.Current;
				if (c.wait is WaitForSeconds w)
					c.until = Time.time + w.seconds;
				return;
			}
			c.handle.done = true;
			coroutines.Remove(c);
		}

		class CoroutineState
		{
			public MonoBehaviour owner;
			public Coroutine handle;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame;
		}
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Only sets the flag that ends Engine.Run; unlike a Unity player quitting, it sends no
		/// OnApplicationQuit and destroys nothing, which Engine.Quit does.
		/// </summary>
		public static void Quit() => Engine.QuitRequested = true;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes that the host may change; in Unity, width and height are read-only and
		/// report the actual screen.
		/// </summary>
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
		public static void LogError(object message) => Console.WriteLine("error: " + message);
		/// <summary>
		/// Prints only the first stack frame to the console, whereas Unity logs the full trace.
		/// </summary>
		public static void LogException(Exception e) => Console.WriteLine($"error: {e.GetType().Name}: {e.Message}\n  {e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()}");
		/// <summary>
		/// Both DrawRay overloads draw nothing in this stub, while Unity draws the ray in the Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Kept as JSON in a file beside the program, so it survives restarts.</summary>
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// Writes the file on every set, whereas Unity keeps changes in memory until
			// PlayerPrefs.Save or a normal quit.
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>For the host: an asset that Resources.Load finds by name.</summary>
		public static void Register(string path, Object asset) => assets[path] = asset;

		/// <summary>A registered asset, else Resources/NAME.csv beside the program as a TextAsset.</summary>
		public static Object Load(string path)
		{
			if (assets.TryGetValue(path, out var asset))
				return asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}

		/// <summary>
		/// Finds only components on objects not yet destroyed, whereas Unity's also returns loaded
		/// assets of the type, such as materials.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.GetComponents<T>()).ToArray();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public Scene(string name) { this.name = name; }
		public string name { get; }
	}

	public static class SceneManager
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName) => Engine.LoadLater(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
		public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
	}
}
