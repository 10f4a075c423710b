// Stand-in for the Unity engine: the host loop that builds scenes, runs frames and timers, and
// delivers contacts. No physics, rendering or sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<(float due, GameObject owner, Action act)> timers = new List<(float, GameObject, Action)>();
		static bool building;
		internal static int pending = -1;
		public static bool quit;

		/// <summary>
		/// Registers a scene under the next build index; build makes its objects.
		/// </summary>
		public static void AddScene (string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>
		/// Removes every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
		/// </summary>
		public static void Load (int index) {
			foreach(GameObject go in roots.ToList()) if(!go.keep) Object.Destroy(go);
			Application.loadedLevel = index;
			building = true;
			scenes[index].Value();
			building = false;
			foreach(GameObject go in roots.ToList()) Awake(go);
		}

		/// <summary>
		/// A prefab stays out of the scene until Instantiate copies it.
		/// </summary>
		public static GameObject Prefab (GameObject go) {
			roots.Remove(go);
			return go;
		}

		/// <summary>
		/// One frame: Start for new components, Update for all, then due timers and a requested load.
		/// </summary>
		public static void Frame (float deltaTime) {
			Time.time += deltaTime * Time.timeScale;
			MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
			foreach(MonoBehaviour b in live.Where(b => !b.started)) {
				b.started = true;
				if(Live(b)) Call(b, "Start");
			}
			foreach(MonoBehaviour b in live) if(Live(b) && b.enabled) Call(b, "Update");
			foreach(var t in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList()) {
				timers.Remove(t);
				if(!t.owner.destroyed) t.act();
			}
			if(pending >= 0) {
				int index = pending;
				pending = -1;
				Load(index);
			}
		}

		public static void Run (float seconds) {
			for(float t = 0; t < seconds && !quit; t += 0.05f) Frame(0.05f);
		}

		/// <summary>
		/// Sends OnCollisionEnter2D to both objects, a first.
		/// </summary>
		public static void Collide (GameObject a, GameObject b) {
			a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
			b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
		}

		public static void Trigger (GameObject a, GameObject b) {
			a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
			b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
		}

		/// <summary>
		/// Forgets every object, scene, timer and unsaved preference, as a new run of the host.
		/// </summary>
		public static void Reset () {
			roots.Clear();
			scenes.Clear();
			timers.Clear();
			pending = -1;
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			PlayerPrefs.prefs = null;
		}

		static bool Live (Component c) {
			return !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
		}

		internal static void After (float seconds, GameObject owner, Action act) {
			timers.Add((Time.time + seconds, owner, act));
		}

		internal static void Awake (GameObject go) {
			if(building || !go.activeInHierarchy || !go.InScene) return;
			foreach(Component c in go.components.Where(c => !c.awoken).ToList()) {
				c.awoken = true;
				if(!go.destroyed) Call(c, "Awake");
			}
			foreach(Transform child in go.transform.children.ToList()) Awake(child.gameObject);
		}

		internal static void Call (object target, string method, params object[] args) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null) m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public static class Application {
		public static int loadedLevel;

		/// <summary>
		/// The scene loads at the end of the current frame.
		/// </summary>
		public static void LoadLevel (int index) {
			Engine.pending = index;
		}

		public static void LoadLevel (string name) {
			Engine.pending = Engine.scenes.FindIndex(s => s.Key == name);
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
	}

	/// <summary>
	/// Screen and world share one set of coordinates.
	/// </summary>
	public class Camera : Behaviour {
		public static Camera main = new Camera();

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return position;
		}
	}

	/// <summary>
	/// Kept as key=value lines in a plain file, written by Save and DeleteAll.
	/// </summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		internal static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if(prefs == null) {
					prefs = new Dictionary<string, int>();
					if(File.Exists(path)) foreach(string line in File.ReadAllLines(path)) prefs[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
				}
				return prefs;
			}
		}

		public static bool HasKey (string key) {
			return Prefs.ContainsKey(key);
		}

		public static int GetInt (string key) {
			int value;
			return Prefs.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Prefs[key] = value;
		}

		public static void DeleteAll () {
			Prefs.Clear();
			Save();
		}

		public static void Save () {
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}
}
