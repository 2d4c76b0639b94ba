// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that src/ calls,
// and Engine, the part the engine itself plays (scenes, the frame loop, keys) for the start program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0f);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>
	/// Holds the rotation as Euler angles only; nothing here rotates vectors.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Cos(float f) {
			return (float)Math.Cos(f);
		}

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		/// <summary>
		/// The max is left out.
		/// </summary>
		public static int Range(int min, int max) {
			return max > min ? random.Next(min, max) : min;
		}

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time {
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogException(Exception e) {
			Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
		}
	}

	public enum SystemLanguage { English, Korean }

	public enum KeyCode { Escape }

	public static class Application {
		/// <summary>
		/// Korean when the machine's LANG is Korean (ko_KR.UTF-8 and the like), else English.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English;
			}
		}

		public static void LoadLevel(string name) {
			Engine.LoadScene(name);
		}

		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
			Engine.quitRequested = true;
		}
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) {
			return Engine.keysDown.Contains(key);
		}
	}

	/// <summary>
	/// Loads a file under Resources/ beside the program, of any extension; the project loads only
	/// sounds, so what it finds is an AudioClip named after the file.
	/// </summary>
	public static class Resources {
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length == 0) {
				return null;
			}
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileName(path);
			return clip;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object {
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.activeSelf = source.activeSelf;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				clone.Attach((Component)c.MemberwiseClone());
			}
			Engine.AwakeActive();
			return clone;
		}

		public static void Destroy(Object obj) {
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (GameObject o in Engine.objects.ToArray()) {
					if (o.IsChildOf(go)) {
						o.destroyed = true;
						Engine.objects.Remove(o);
					}
				}
			} else {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform(this);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Active objects only, as in Unity.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value) {
			activeSelf = value;
			if (value) {
				Engine.AwakeActive();
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			Engine.AwakeActive();
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default(T);
		}

		internal void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null) {
				behaviour.awoken = behaviour.started = false;
				Engine.asleep.Add(behaviour);
			}
		}

		internal bool IsChildOf(GameObject ancestor) {
			return this == ancestor || transform.parent != null && transform.parent.gameObject.IsChildOf(ancestor);
		}
	}

	/// <summary>
	/// Positions are world positions; a parent only decides whether its children are active.
	/// </summary>
	public class Transform {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Transform parent;

		internal Transform(GameObject gameObject) {
			this.gameObject = gameObject;
		}

		public GameObject gameObject { get; private set; }

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation.eulerAngles = value; }
		}

		public void Translate(Vector3 translation) {
			position = position + translation;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal bool Live {
			get { return !destroyed && !gameObject.destroyed && gameObject.activeInHierarchy; }
		}
	}

	/// <summary>
	/// Bounds are the object's position and the size the scene gives it.
	/// </summary>
	public class Renderer : Component {
		public Vector3 size;

		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	/// <summary>
	/// Screen units are world units.
	/// </summary>
	public class Camera : Component {
		public static readonly Camera main = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}

	public class AudioListener : Component { }

	public class AudioClip : Object { }

	/// <summary>
	/// Plays nothing: Play prints the source's and the clip's names, and the clip counts as playing
	/// until Stop or another clip.
	/// </summary>
	public class AudioSource : Component {
		private AudioClip playing;
		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Setting it stops what plays.
		/// </summary>
		public AudioClip clip {
			get { return playing; }
			set { playing = value; isPlaying = false; }
		}

		public void Play() {
			isPlaying = clip != null;
			if (isPlaying) {
				Debug.Log(gameObject.name + " plays " + clip.name);
			}
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return new Coroutine(this, routine);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The first step runs at once; then null resumes next frame, WaitForSeconds after that much
	/// game time, a Coroutine as soon as it has ended. A destroyed owner's coroutines stop.
	/// </summary>
	public class Coroutine : YieldInstruction {
		private readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private readonly List<Coroutine> waiters = new List<Coroutine>();
		private Coroutine child;
		private double wakeTime;
		private int stepFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			Step();
			if (!done) {
				Engine.routines.Add(this);
			}
		}

		internal bool Ready {
			get { return !done && child == null && stepFrame < Engine.frame && Engine.time + 1e-4 >= wakeTime; }
		}

		internal void Step() {
			child = null;
			while (true) {
				bool more = false;
				if (!owner.destroyed && !owner.gameObject.destroyed) {
					try {
						more = routine.MoveNext();
					} catch (Exception e) {
						Debug.LogException(e);
					}
				}
				if (!more) {
					done = true;
					foreach (Coroutine waiter in waiters.ToArray()) {
						waiter.Step();
					}
					return;
				}
				stepFrame = Engine.frame;
				wakeTime = 0;
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Coroutine other = routine.Current as Coroutine;
				if (wait != null) {
					wakeTime = Engine.time + wait.seconds;
				} else if (other != null && !other.done) {
					child = other;
					other.waiters.Add(this);
				} else if (other != null) {
					continue;
				}
				return;
			}
		}
	}

	/// <summary>
	/// The part that Unity itself plays, for the start program: named scenes built in code, the
	/// frame loop on a game clock, Awake, Start and Update, coroutines, and keys.
	/// </summary>
	public static class Engine {
		public const float FrameTime = 1f / 30f;
		public static bool quitRequested;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> asleep = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> awake = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static double time;
		internal static float deltaTime;
		internal static int frame;
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		private static bool loading;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void AddScene(string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>
		/// Destroys the scene's objects but those kept by DontDestroyOnLoad, builds the named scene,
		/// and calls Awake, then Start, once every object of it is wired.
		/// </summary>
		public static void LoadScene(string name) {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.kept) {
					Object.Destroy(go);
				}
			}
			loading = true;
			scenes[name]();
			loading = false;
			AwakeActive();
			StartAwake();
		}

		/// <summary>
		/// Runs the game for that many seconds, in frames of FrameTime.
		/// </summary>
		public static void Run(float seconds) {
			for (int i = 0; i < (int)Math.Round(seconds / FrameTime); i++) {
				Frame(FrameTime);
			}
		}

		/// <summary>
		/// The key is down for one frame, which does not move the clock.
		/// </summary>
		public static void PressKey(KeyCode key) {
			keysDown.Add(key);
			Frame(0f);
			keysDown.Clear();
		}

		private static void Frame(float dt) {
			frame++;
			deltaTime = dt;
			time += dt;
			StartAwake();
			foreach (MonoBehaviour b in awake.ToArray()) {
				if (b.started && b.Live) {
					Send(b, "Update");
				}
			}
			foreach (Coroutine c in routines.ToArray()) {
				if (c.Ready) {
					c.Step();
				}
			}
			routines.RemoveAll(c => c.done);
			awake.RemoveAll(b => b.destroyed || b.gameObject.destroyed);
			asleep.RemoveAll(b => b.destroyed || b.gameObject.destroyed);
		}

		internal static void AwakeActive() {
			if (loading) {
				return;
			}
			foreach (MonoBehaviour b in asleep.ToArray()) {
				if (b.Live && !b.awoken) {
					b.awoken = true;
					asleep.Remove(b);
					awake.Add(b);
					Send(b, "Awake");
				}
			}
		}

		private static void StartAwake() {
			foreach (MonoBehaviour b in awake.ToArray()) {
				if (!b.started && b.Live) {
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		private static void Send(MonoBehaviour b, string message) {
			string key = b.GetType().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[key] = method;
			}
			try {
				if (method != null) {
					method.Invoke(b, null);
				}
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
	}
}
