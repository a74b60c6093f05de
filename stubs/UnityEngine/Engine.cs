// Stand-in for Unity's engine (UnityEngine), written for this project: Unity can't be had here, so
// this plain replacement holds only the members that the game's scripts call, with the behaviour
// that they need. The frame loop, coroutines, triggers, levels, input, time and stored settings.
// Engine is the stand-in's own driver, for the player: a frame step, level builders, input for the
// next frame, the labels drawn and registering assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public int readyFrame;
			public float wakeTime;
			public bool done;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<KeyCode> keysDown = new List<KeyCode>();
		internal static readonly List<KeyCode> keysUp = new List<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static int frame;
		internal static string pendingLevel;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<long> touching = new HashSet<long>();

		/// <summary>The GUI labels drawn in the last frame.</summary>
		public static readonly List<string> labels = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		public static void RegisterLevel(string name, Action builder) {
			levels[name] = builder;
		}

		/// <summary>Keeps a prefab or texture for Resources.Load; a prefab leaves the scene.</summary>
		public static void RegisterAsset(string path, Object asset) {
			scene.Remove(asset as GameObject);
			assets[path] = asset;
		}

		public static void KeyDown(KeyCode key) {
			keysDown.Add(key);
		}

		public static void KeyUp(KeyCode key) {
			keysUp.Add(key);
		}

		public static void AddTouch(TouchPhase phase, Vector2 position) {
			touches.Add(new Touch { phase = phase, position = position });
		}

		/// <summary>Destroys every scene object and runs the level's builder.</summary>
		public static void Load(string name) {
			foreach (GameObject g in scene) g.destroyed = true;
			scene.Clear();
			Application.loadedLevelName = name;
			Console.WriteLine("level " + name);
			levels[name]();
		}

		/// <summary>Runs one frame of 1/60 s; returns true when it ended with a level load.</summary>
		public static bool Frame() {
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour s in scripts) {
				if (!s.awoken) {
					s.awoken = true;
					Call(s, "Awake");
				}
			}
			foreach (MonoBehaviour s in scripts) {
				if (!s.started && s.gameObject.activeInHierarchy) {
					s.started = true;
					Call(s, "Start");
				}
			}
			Triggers();
			Send("Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.done) continue;
				if (r.owner == null) r.done = true;
				else if (frame >= r.readyFrame && Time.time >= r.wakeTime - 0.0001f) Advance(r);
			}
			routines.RemoveAll(r => r.done);
			Send("LateUpdate");
			labels.Clear();
			Send("OnGUI");
			foreach (GameObject g in doomed.ToArray()) Kill(g);
			doomed.Clear();
			scene.RemoveAll(g => g.destroyed);
			string level = pendingLevel;
			pendingLevel = null;
			if (level != null) Load(level);
			keysDown.Clear();
			keysUp.Clear();
			touches.Clear();
			frame++;
			return level != null;
		}

		internal static List<GameObject> Active() {
			return scene.FindAll(g => !g.destroyed && g.activeInHierarchy);
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in Active()) {
				foreach (Component part in g.components) if (part is MonoBehaviour) scripts.Add((MonoBehaviour)part);
			}
			return scripts;
		}

		static void Send(string message) {
			foreach (MonoBehaviour s in Scripts()) {
				if (s.started && s.gameObject.activeInHierarchy) Call(s, message);
			}
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			foreach (GameObject child in scene) {
				if (!child.destroyed && ReferenceEquals(child.transform.parent, g.transform)) Kill(child);
			}
		}

		// A message reaches a script's method whatever its access; a script's exception is printed and
		// the frame goes on, as in Unity.
		internal static object Call(object target, string method, params object[] args) {
			string key = target.GetType().FullName + "." + method;
			MethodInfo info;
			if (!methods.TryGetValue(key, out info)) {
				info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = info;
			}
			if (info == null) return null;
			try {
				return info.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		// Two colliders that start to overlap each get OnTriggerEnter with the other; again only after
		// they part.
		static void Triggers() {
			List<GameObject> bodies = Active().FindAll(g => g.GetComponent<Collider>() != null);
			HashSet<long> now = new HashSet<long>();
			List<GameObject> entered = new List<GameObject>();
			for (int i = 0; i < bodies.Count; i++) {
				for (int j = i + 1; j < bodies.Count; j++) {
					Vector3 a = bodies[i].transform.position, b = bodies[j].transform.position;
					if (Math.Abs(a.x - b.x) >= 0.2f || Math.Abs(a.y - b.y) >= 0.2f || Math.Abs(a.z - b.z) >= 0.2f) continue;
					long pair = (long)bodies[i].id << 32 | (uint)bodies[j].id;
					now.Add(pair);
					if (!touching.Contains(pair)) {
						entered.Add(bodies[i]);
						entered.Add(bodies[j]);
					}
				}
			}
			touching = now;
			for (int i = 0; i < entered.Count; i += 2) {
				Enter(entered[i], entered[i + 1]);
				Enter(entered[i + 1], entered[i]);
			}
		}

		static void Enter(GameObject g, GameObject other) {
			foreach (Component part in g.components.ToArray()) {
				if (part is MonoBehaviour) Call(part, "OnTriggerEnter", other.GetComponent<Collider>());
			}
		}

		// A routine runs at once up to its first yield; `yield return 0` resumes next frame, a
		// WaitForSeconds at the first frame when Time.time reaches its end.
		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name) {
			if (body == null) return;
			Routine r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Advance(r);
		}

		internal static void StopRoutines(MonoBehaviour owner, string name) {
			foreach (Routine r in routines) if (ReferenceEquals(r.owner, owner) && r.name == name) r.done = true;
		}

		static void Advance(Routine r) {
			try {
				r.done = !r.body.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				r.done = true;
			}
			if (r.done) return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wakeTime = wait == null ? 0 : Time.time + wait.seconds;
			r.readyFrame = frame + 1;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time {
			get { return Engine.frame / 60f; }
		}

		public static float deltaTime {
			get { return 1 / 60f; }
		}
	}

	public enum RuntimePlatform {
		Android,
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		// The level loads at the end of the frame: every scene object goes and its builder runs.
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}

		public static void Quit() {
			Engine.quit = true;
			Console.WriteLine("quit");
		}
	}

	public static class Screen {
		public static int width {
			get { return 480; }
		}

		public static int height {
			get { return 800; }
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			Object asset;
			return Engine.assets.TryGetValue(path, out asset) ? asset : null;
		}
	}

	// Ints and floats, 0 when missing, kept in PlayerPrefs.txt in the working folder and read and
	// written on each call.
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";

		public static int GetInt(string key) {
			string value = Read(key);
			return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key) {
			string value = Read(key);
			return value == null ? 0 : float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) {
			Write(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Write(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		static Dictionary<string, string> ReadAll() {
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (!File.Exists(FileName)) return values;
			foreach (string line in File.ReadAllLines(FileName)) {
				int split = line.IndexOf('=');
				if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
			}
			return values;
		}

		static string Read(string key) {
			string value;
			return ReadAll().TryGetValue(key, out value) ? value : null;
		}

		static void Write(string key, string value) {
			Dictionary<string, string> values = ReadAll();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FileName, lines);
		}
	}

	public enum KeyCode {
		Escape,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
	}

	public enum TouchPhase {
		Began,
		Ended,
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// What the player set for this frame: the keys that go down, the keys that come up, the touches.
	public static class Input {
		public static int touchCount {
			get { return Engine.touches.Count; }
		}

		public static Touch GetTouch(int index) {
			return Engine.touches[index];
		}

		public static bool GetKeyDown(KeyCode key) {
			return Engine.keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return Engine.keysUp.Contains(key);
		}
	}
}
