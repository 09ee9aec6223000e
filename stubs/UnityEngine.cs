// A plain stand-in for the Unity engine, not a rebuild: only the members that the game, iTween and the
// host call, plus Engine.NewScene and Engine.Frame, which start an empty scene and play one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> Objects = new List<GameObject> ();
		static HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour> ();
		static List<(float at, IEnumerator routine)> Waiting = new List<(float, IEnumerator)> ();
		static HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)> ();
		internal static HashSet<GameObject> Doomed = new HashSet<GameObject> ();

		public static void NewScene () {
			Objects.Clear (); Started.Clear (); Waiting.Clear (); Touching.Clear (); Doomed.Clear ();
			Time.time = 0;
			Advertisements.Advertisement.appId = null;
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Run ("Start", Started.Add);
			Run ("Update", Started.Contains);
			foreach (var wait in Waiting.Where (w => w.at <= Time.time).ToList ()) {
				Waiting.Remove (wait);
				Resume (wait.routine);
			}
			Collide ();
			foreach (var go in Doomed) Remove (go);
			Doomed.Clear ();
		}

		static void Run (string method, Func<MonoBehaviour, bool> when) {
			foreach (var behaviour in Objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ())
				if (behaviour.enabled && behaviour.gameObject.activeSelf && when (behaviour)) Call (behaviour, method);
		}

		internal static void Call (Component component, string method, params object[] args) {
			component.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (component, args);
		}

		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext ()) Waiting.Add ((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
		}

		static void Collide () {
			var colliders = Objects.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<Collider> ().ToList ();
			var touching = new HashSet<(Collider, Collider)> ();
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a != b && (a.GetComponent<Rigidbody> () ?? b.GetComponent<Rigidbody> ()) != null && a.bounds.Intersects (b.bounds)
						&& touching.Add ((a, b)) && !Touching.Contains ((a, b)))
						foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour> ().ToList ())
							Call (behaviour, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
			Touching = touching;
		}

		static void Remove (GameObject go) {
			Objects.Remove (go);
			go.transform.parent = null;
			foreach (var child in go.transform.children.ToList ()) Remove (child.gameObject);
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// Instantiate calls the prefab's builder again and returns a fresh object, unlike Unity,
		/// which copies the original with its current state.
		/// </summary>
		public static GameObject Instantiate (GameObject original) {
			var copy = original.builder ();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void DestroyObject (GameObject go) {
			Engine.Doomed.Add (go);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component> ();
		internal Func<GameObject> builder;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Objects.Add (this);
		}

		internal GameObject (string name, Func<GameObject> builder) {
			this.name = name;
			this.builder = builder;
		}

		/// <summary>
		/// Only this object's flag changes: children of an inactive object keep running here,
		/// unlike Unity, where they go inactive in the hierarchy, and no OnEnable or OnDisable is
		/// called.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add (component);
			// Awake runs at once even on an inactive object, unlike Unity, which delays it until
			// the object is first activated.
			Engine.Call (component, "Awake");
			return component;
		}

		/// <summary>
		/// A tag that no object carries, defined or not, gives an empty array here, unlike Unity,
		/// which throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.Objects.Where (o => o.activeSelf && o.tag == tag).ToArray ();
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) { Engine.Resume (routine); }
	}

	/// <summary>Positions are world positions; the parent only groups children.</summary>
	public class Transform : Component {
		public Vector3 position;
		public Vector3 forward = new Vector3 (0, 0, 1);
		public Vector3 up = new Vector3 (0, 1, 0);
		internal List<Transform> children = new List<Transform> ();
		Transform _parent;

		public Transform parent {
			get { return _parent; }
			set { _parent?.children.Remove (this); _parent = value; value?.children.Add (this); }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public bool Intersects (Bounds other) {
			var d = center - other.center;
			var s = size + other.size;
			return Math.Abs (d.x) * 2 <= s.x && Math.Abs (d.y) * 2 <= s.y && Math.Abs (d.z) * 2 <= s.z;
		}
	}

	/// <summary>A box of the given size around its transform's position.</summary>
	public class Collider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class Rigidbody : Component { }
	public class Collision { public GameObject gameObject; }
	public class TextAsset : Object { public string text; }
	public class AudioClip : Object { }
	public class WaitForSeconds { public float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }

	/// <summary>A device stand-in: it prints each clip that it plays.</summary>
	public class AudioSource : Behaviour {
		public float volume = 1;
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound: " + clip.name); }
	}

	public static class Resources {
		public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>> ();

		public static T Load<T> (string path) where T : Object {
			if (typeof (T) == typeof (GameObject)) return new GameObject (path, Prefabs [path]) as T;
			if (typeof (T) == typeof (AudioClip)) return new AudioClip { name = path } as T;
			return new TextAsset { name = path, text = File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".json")) } as T;
		}
	}

	/// <summary>Keeps its values in a file under Application.persistentDataPath, written at each change.</summary>
	public static class PlayerPrefs {
		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> All () {
			return File.Exists (FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (FilePath)) : new Dictionary<string, string> ();
		}

		public static string GetString (string key, string defaultValue = "") { return All ().GetValueOrDefault (key, defaultValue); }
		public static int GetInt (string key, int defaultValue = 0) { return int.Parse (GetString (key, defaultValue.ToString ())); }
		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }
		/// <summary>
		/// Save does nothing here, since SetString already writes the file; Unity may keep changes
		/// in memory until Save or quit.
		/// </summary>
		public static void Save () { }

		public static void SetString (string key, string value) {
			var all = All ();
			all [key] = value;
			File.WriteAllText (FilePath, JsonSerializer.Serialize (all));
		}
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static string persistentDataPath = Directory.CreateDirectory (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".lane-runner")).FullName;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Mathf {
		public static int Max (int a, int b) { return Math.Max (a, b); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Abs (float f) { return Math.Abs (f); }
	}

	public static class Random {
		static System.Random generator = new System.Random ();
		/// <summary>The maximum is excluded.</summary>
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}

	public static class Time { public static float deltaTime, time; }
	public static class Physics { public static Vector3 gravity = new Vector3 (0, -9.81f, 0); }

	/// <summary>A sign-in service stand-in: no player is signed in, so every report fails.</summary>
	public static class Social {
		public static void ReportScore (long score, string board, Action<bool> callback) {
			Console.WriteLine ("score report: " + score + " to " + board);
			callback (false);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}
