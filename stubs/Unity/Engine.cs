// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement): objects, components, scenes and the player loop,
// in Unity's order of calls. The host (example/) builds the scenes and steps the frames; no physics, rendering or sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed, keep;

		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
				go.Kill();
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.keep = true;

		public static Object FindObjectOfType(Type type) =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			clone.SetActive(original.activeSelf);
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Application.Wake(this);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= behaviour.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		internal void Kill()
		{
			foreach (var child in transform.children.ToList())
				child.gameObject.Kill();
			foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken))
				behaviour.Call("OnDestroy");
			destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetAsLastSibling()
		{
			parent.children.Remove(this);
			parent.children.Add(this);
		}

		public void SetParent(Transform newParent)
		{
			var worldPosition = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			position = worldPosition;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				bool wake = value && !on && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy;
				on = value;
				if (wake)
					((MonoBehaviour)this).Call("OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal bool Live => !gameObject.destroyed && enabled && gameObject.activeInHierarchy;

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Application.Routine { owner = this, steps = routine };
			if (r.Advance())
				Application.routines.Add(r);
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Application.timers.Add(new Application.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });

		public void CancelInvoke() => Application.timers.RemoveAll(t => t.owner == this);

		public static void print(object message) => Debug.Log(message);

		// Calls a message method by name, public or not, as Unity does; an exception is logged and the loop goes on.
		internal bool Call(string method, object arg = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			var parameters = m?.GetParameters();
			if (m == null || parameters.Length == 1 && arg != null && !parameters[0].ParameterType.IsInstanceOfType(arg))
				return false;
			try
			{
				if (m.Invoke(this, parameters.Length == 0 ? null : new[] { arg }) is IEnumerator routine)
					StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
			return true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string productName, bundleIdentifier;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<Action> nextFrame = new List<Action>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;

			public bool Advance()
			{
				try
				{
					if (!steps.MoveNext())
						return false;
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					return false;
				}
				until = steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
				return true;
			}
		}

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		public static void OpenURL(string url) => Debug.Log("[OpenURL] " + url);

		public static void LoadLevel(int index) => SceneManager.LoadScene(index);

		// Awake and OnEnable for an object that becomes active, and for its active children.
		internal static void Wake(GameObject go)
		{
			foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (go.destroyed)
					return;
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					behaviour.Call("Awake");
				}
				if (behaviour.enabled && !go.destroyed)
					behaviour.Call("OnEnable");
			}
			foreach (var child in go.transform.children.ToList())
				if (child.gameObject.activeSelf && !go.destroyed)
					Wake(child.gameObject);
		}

		static List<MonoBehaviour> Behaviours() =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

		// The host's frame step: Start, Update, Invoke, coroutines, LateUpdate, then the input of this frame is gone.
		public static void Step(float frameTime)
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			var actions = nextFrame.ToList();
			nextFrame.Clear();
			actions.ForEach(a => a());
			foreach (var b in Behaviours())
				if (b.Live && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (var b in Behaviours())
				if (b.Live)
					b.Call("Update");
			foreach (var t in timers.ToList())
				if (t.owner.gameObject.destroyed)
					timers.Remove(t);
				else if (t.due <= Time.time && timers.Contains(t))
				{
					if (t.repeat > 0)
						t.due += t.repeat;
					else
						timers.Remove(t);
					t.owner.Call(t.method);
				}
			foreach (var r in routines.ToList())
			{
				if (!r.owner.Live)
					routines.Remove(r);
				else if (r.until <= Time.time && !r.Advance())
					routines.Remove(r);
			}
			foreach (var b in Behaviours())
				if (b.Live)
					b.Call("LateUpdate");
			Input.buttonDown = Input.buttonUp = false;
		}

		// Sends a message, such as OnApplicationPause, to every active object.
		public static void Broadcast(string method, object arg)
		{
			foreach (var b in Behaviours())
				b.Call(method, arg);
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Input
	{
		// Set by the host: the button goes down or up in the next frame.
		public static bool buttonDown, buttonUp;
		public static bool GetMouseButtonDown(int button) => buttonDown;
		public static bool GetMouseButtonUp(int button) => buttonUp;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error, data;

		public WWW(string url)
		{
			try
			{
				data = url.StartsWith("file://") ? File.ReadAllText(new Uri(url).LocalPath) : http.GetStringAsync(url).Result;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		// No image decoding here: the texture keeps what it had.
		public void LoadImageIntoTexture(Texture2D texture)
		{
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		// Set by the host: the file the values are kept in, so that they survive a restart; none keeps them in memory.
		public static string path
		{
			get => file;
			set
			{
				file = value;
				values.Clear();
				if (File.Exists(file))
					foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
						values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[1] == "f" ? float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture) : parts[2];
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, values.Select(p => p.Key + (p.Value is int ? "\ti\t" : p.Value is float ? "\tf\t" : "\ts\t") + FormattableString.Invariant($"{p.Value}")));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The build list, registered by the host: each scene's name and the code that builds it.
		public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

		public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.Key == sceneName));

		public static void LoadScene(int sceneBuildIndex)
		{
			foreach (var go in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList())
				Object.Destroy(go);
			int first = GameObject.all.Count;
			scenes[sceneBuildIndex].Value();
			foreach (var go in GameObject.all.Skip(first).Where(g => g.transform.parent == null && g.activeSelf).ToList())
				if (!go.destroyed)
					Application.Wake(go);
		}
	}
}
