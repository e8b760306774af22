// Stand-in for the Unity engine, which is not on these machines: the members that src/ calls, what
// a host needs to build a scene in code, and the host calls Engine.Step, SceneManager.LoadScene with
// SceneManager.sceneLoaded, and GameObject.SendMessage. No rendering, physics or sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static Dictionary<GameObject, double> destroys = new Dictionary<GameObject, double> ();
		internal static double time;
		internal static int frame;

		// Runs one frame of the given length: Awake, Start, Update, due coroutines, due Destroys.
		public static void Step (float seconds) {
			time += seconds;
			frame++;
			var scripts = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			// Awake runs here on the first Step in which the object is active in the hierarchy,
			// while Unity calls it as soon as an active object is created, instantiated or loaded.
			foreach (var s in scripts.Where (s => !s.awoken && s.live)) { s.awoken = true; s.Call ("Awake"); }
			foreach (var s in scripts.Where (s => !s.started && s.enabled && s.live)) { s.started = true; s.Call ("Start"); }
			foreach (var s in scripts.Where (s => s.started && s.enabled && s.live)) s.Call ("Update");
			foreach (var r in routines.ToList ()) {
				if (!r.owner.live) routines.Remove (r);
				else if (r.frame < frame && r.due <= time + 1e-5 && routines.Remove (r)) Run (r);
			}
			foreach (var d in destroys.Where (d => d.Value <= time + 1e-5).ToList ()) { destroys.Remove (d.Key); d.Key.Kill (); }
		}

		internal static void Run (Routine r) {
			if (!r.routine.MoveNext ()) return;
			r.due = time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = frame;
			routines.Add (r);
		}
	}

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator routine;
		public double due;
		public int frame;
	}

	public class Object {
		internal bool destroyed;
		internal virtual bool dead => destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator == (Object a, Object b) => (a is null || a.dead) && (b is null || b.dead) || ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);

		public static void Destroy (GameObject obj, float t = 0) {
			// With no delay the object is removed at once here, while Unity puts off the removal
			// until the end of the current frame.
			if (t <= 0) obj.Kill ();
			else if (!Engine.destroys.ContainsKey (obj)) Engine.destroys[obj] = Engine.time + t;
		}

		public static void DontDestroyOnLoad (GameObject obj) { obj.kept = true; }

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			// The clone is always active and gets no copies of the original's children, while
			// Unity's clone keeps the original's active state and its whole hierarchy.
			var clone = new GameObject (original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var c in original.components.Skip (1)) {
				var copy = (Component) c.MemberwiseClone ();
				copy.gameObject = clone;
				if (copy is MonoBehaviour m) m.awoken = m.started = false;
				clone.components.Add (copy);
			}
			return clone;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		public string tag;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		IEnumerable<GameObject> children => Engine.objects.Where (o => ReferenceEquals (o.transform.parent, transform)).ToList ();

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () => components.OfType<T> ().Concat (children.Select (o => o.GetComponentInChildren<T> ())).FirstOrDefault (c => c != null);

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (o => o.activeInHierarchy && o.tag == tag).ToArray ();

		// Calls the method of that name on each script of the object, as the engine's messages do.
		public void SendMessage (string method, object arg) {
			foreach (var s in components.OfType<MonoBehaviour> ().ToList ()) s.Call (method, arg);
		}

		internal void Kill () {
			foreach (var child in children) child.Kill ();
			destroyed = true;
			Engine.objects.Remove (this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool dead => gameObject.dead;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal bool live => !dead && gameObject.activeInHierarchy;

		internal void Call (string method, params object[] args) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
			GetType ().GetMethod (method, flags)?.Invoke (this, flags, null, args, null);
		}

		public void StartCoroutine (IEnumerator routine) { Engine.Run (new Routine { owner = this, routine = routine }); }
		public void StopAllCoroutines () { Engine.routines.RemoveAll (r => r.owner == this); }
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		public Transform parent { get; private set; }

		/// <summary>
		/// Parent rotation and scale are ignored here, while Unity applies them to local positions.
		/// </summary>
		public Vector3 localPosition {
			get => parent is null ? position : position - parent.position;
			set => position = parent is null ? value : parent.position + value;
		}

		// The rotation applied to the world's up axis; the zero quaternion counts as no rotation.
		public Vector3 up => new Vector3 (2 * (rotation.x * rotation.y - rotation.w * rotation.z), 1 - 2 * (rotation.x * rotation.x + rotation.z * rotation.z), 2 * (rotation.y * rotation.z + rotation.w * rotation.x));

		public void SetParent (Transform p) { parent = p; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Quaternion { public float x, y, z, w; }

	public struct Bounds { public Vector3 size; }

	public class Sprite : Object { public Bounds bounds; }

	public class AudioClip : Object { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Rigidbody : Component { public Vector3 velocity; }

	public class Collider : Component { }

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();
	}

	// No sound device: playing writes the clip's name to the console.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play () { Console.WriteLine ("Sound: " + clip?.name); }
	}

	public static class Screen {
		public static int width, height;
	}

	public static class Application {
		static string path = Path.Combine (AppContext.BaseDirectory, "PersistentData");
		/// <summary>
		/// The setter exists only in this stub; Unity's persistentDataPath is read-only.
		/// </summary>
		public static string persistentDataPath { get => Directory.CreateDirectory (path).FullName; set => path = value; }
	}

	// Each key is kept in a file of its own in persistentDataPath, so a second start is not a first run.
	public static class PlayerPrefs {
		static string File (string key) => Path.Combine (Application.persistentDataPath, key + ".pref");
		public static int GetInt (string key) => System.IO.File.Exists (File (key)) ? int.Parse (System.IO.File.ReadAllText (File (key))) : 0;
		public static void SetInt (string key, int value) { System.IO.File.WriteAllText (File (key), value.ToString ()); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }

	public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Set by the host to build the named scene's objects.
		public static Action<string> sceneLoaded;

		public static void LoadScene (string name) {
			// Unloading and building happen at once here, while Unity finishes a LoadScene in the
			// next frame.
			foreach (var o in Engine.objects.Where (o => o.transform.parent is null && !o.kept).ToList ()) o.Kill ();
			sceneLoaded?.Invoke (name);
		}
	}
}
