// Stand-in for the Unity engine, which is not here: objects, behaviours, scenes and the frame loop
// that a host (the example or the tests) drives, one frame being 0.02 s. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The world of the loaded scene and the frame loop that the host drives.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour owner, double due, string method)> invokes = new List<(MonoBehaviour, double, string)> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation> ();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static int level, frame;
		internal static double now;

		/// <summary>The loaded scene's objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects => objects;

		internal static IEnumerable<T> Active<T> () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToList ();

		static IEnumerable<MonoBehaviour> Running => Active<MonoBehaviour> ().Where (b => b.enabled);

		/// <summary>Ends the loaded scene's objects, Invokes and coroutines, and builds scene number index.</summary>
		internal static void Load (int index)
		{
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
			loading.Clear ();
			touching.Clear ();
			level = index;
			scenes [index].build ();
		}

		/// <summary>Calls the behaviour's method of that name, public or not, if it has one.</summary>
		internal static object Call (MonoBehaviour b, string name, params object[] args)
		{
			var key = (b.GetType (), name);
			if (!methods.TryGetValue (key, out var m))
			{
				methods [key] = m = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m == null)
			{
				return null;
			}
			return m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : args, null);
		}

		/// <summary>Plays one frame: loading, Start, FixedUpdate, the physics step, Update, Invokes, coroutines.</summary>
		public static void Frame ()
		{
			frame++;
			now += Time.deltaTime;
			foreach (var op in loading.ToList ())
			{
				if (op.progress < 0.9f)
				{
					// Progress here rises by a fixed 0.3 a frame up to 0.9: it reads 0.3, 0.6 and
					// 0.9, and the fourth frame builds the scene. At most one load finishes per
					// frame. In Unity, progress follows the real loading.
					op.progress = Math.Min (0.9f, op.progress + 0.3f);
				}
				else
				{
					Load (op.scene);
					op.isDone = true;
					break;
				}
			}
			// Only Start is sent here. This stub calls no Awake, OnEnable or OnDisable, which
			// Unity sends when a behaviour is created, enabled or disabled.
			foreach (var b in Running.Where (b => !b.started))
			{
				b.started = true;
				Call (b, "Start");
			}
			// FixedUpdate runs once every frame here, even when timeScale is 0. Unity runs it on
			// its own fixed step and stops it at timeScale 0.
			Each ("FixedUpdate");
			PhysicsStep ();
			Each ("Update");
			var running = Running.ToList ();
			foreach (var i in invokes.Where (i => i.due <= now && running.Contains (i.owner)).ToList ())
			{
				invokes.Remove (i);
				Call (i.owner, i.method);
			}
			// Here a coroutine of a disabled behaviour or of an inactive object is only held, and
			// it resumes when the behaviour runs again. Unity keeps running it when the behaviour
			// is disabled, and stops it for good when the object is deactivated.
			foreach (var r in routines.Where (r => r.frame < frame && running.Contains (r.owner) && r.until <= now).ToList ())
			{
				r.Step ();
			}
		}

		/// <summary>Plays that many seconds of frames.</summary>
		public static void Play (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / 0.02f); i++)
			{
				Frame ();
			}
		}

		static void Each (string method)
		{
			foreach (var b in Running.Where (b => b.started))
			{
				Call (b, method);
			}
		}

		static void PhysicsStep ()
		{
			var colliders = Active<BoxCollider> ().Where (c => c.enabled).ToList ();
			var overlapping = new HashSet<(BoxCollider, BoxCollider)> ();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var pair = (colliders [i], colliders [j]);
					if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1.Overlaps (pair.Item2))
					{
						overlapping.Add (pair);
						// Here any overlap with a trigger sends these messages; Unity also needs a
						// Rigidbody on one of the two objects.
						Send (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
					}
				}
			}
			// A pair whose collider was disabled or deactivated ends without OnTriggerExit.
			foreach (var pair in touching.Where (p => !overlapping.Contains (p) && colliders.Contains (p.Item1) && colliders.Contains (p.Item2)))
			{
				Send (pair, "OnTriggerExit");
			}
			touching = overlapping;
		}

		static void Send ((BoxCollider a, BoxCollider b) pair, string message)
		{
			foreach (var m in pair.a.gameObject.GetComponents<MonoBehaviour> ())
			{
				Call (m, message, pair.b);
			}
			foreach (var m in pair.b.gameObject.GetComponents<MonoBehaviour> ())
			{
				Call (m, message, pair.a);
			}
		}
	}

	/// <summary>
	/// A running coroutine: waits a frame on null, or scaled seconds on WaitForSeconds.
	/// </summary>
	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal double until;
		internal int frame;

		internal void Step ()
		{
			frame = Engine.frame;
			if (!body.MoveNext ())
			{
				Engine.routines.Remove (this);
				return;
			}
			until = Engine.now + ((body.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	public class Object
	{
		public string name;

		public static T FindObjectOfType<T> ()
		{
			return Engine.Active<T> ().FirstOrDefault ();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			active = value;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();
		public T AddComponent<T> () where T : Component => (T) AddComponent (typeof (T));

		public Component AddComponent (Type type)
		{
			var c = (Component) Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public static GameObject Find (string name) => Engine.Active<Transform> ().FirstOrDefault (t => t.gameObject.name == name)?.gameObject;
		public static GameObject FindWithTag (string tag) => Engine.Active<Transform> ().FirstOrDefault (t => t.gameObject.tag == tag)?.gameObject;
		public static GameObject FindGameObjectWithTag (string tag) => FindWithTag (tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add ((this, Engine.now + time, methodName));
		}

		/// <summary>Runs the coroutine at once up to its first yield, as the engine does.</summary>
		public void StartCoroutine (string methodName, object value = null)
		{
			var routine = new Routine { owner = this, body = (IEnumerator) Engine.Call (this, methodName, value) };
			Engine.routines.Add (routine);
			routine.Step ();
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component
	{
		Vector3 offset;
		Transform parentTransform;
		Vector3 facing = Vector3.forward;

		/// <summary>A child keeps its offset from its parent and moves with it.</summary>
		public Vector3 position
		{
			get => parentTransform == null ? offset : parentTransform.position + offset;
			set => offset = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var at = position;
				parentTransform = value;
				position = at;
			}
		}

		public Vector3 forward
		{
			get => facing;
			set => facing = value.normalized;
		}

		public void LookAt (Vector3 worldPosition)
		{
			var direction = worldPosition - position;
			if (direction.magnitude > 0)
			{
				forward = direction;
			}
		}

		public Vector3 TransformDirection (Vector3 direction)
		{
			var right = Vector3.Cross (new Vector3 (0, 1, 0), facing).normalized;
			var up = Vector3.Cross (facing, right);
			return right * direction.x + up * direction.y + facing * direction.z;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float magnitude => (float) Math.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => this * (1 / magnitude);
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		/// <summary>Moves current toward target by at most maxDistanceDelta, never past it.</summary>
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var towards = target - current;
			return towards.magnitude <= maxDistanceDelta ? target : current + towards.normalized * maxDistanceDelta;
		}

		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public static class Mathf
	{
		public static float Floor (float f) => (float) Math.Floor (f);
		public static int RoundToInt (float f) => (int) Math.Round (f);
		public static float Clamp01 (float value) => Math.Clamp (value, 0, 1);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => 0.02f * timeScale;
	}

	/// <summary>
	/// Saved settings, kept in memory for the run; a missing key reads 0.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key) => values.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => values [key] = value;
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static void DeleteAll () => values.Clear ();
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.scenes [Engine.level].name;
		public static int loadedLevel => Engine.level;

		public static void LoadLevel (int index)
		{
			Engine.Load (index);
		}

		/// <summary>Ends the program, as the game closing does.</summary>
		public static void Quit ()
		{
			Environment.Exit (0);
		}

		/// <summary>Opens nothing: writes the address to the console.</summary>
		public static void OpenURL (string url)
		{
			Debug.Log ("Open URL " + url);
		}
	}

	public class AsyncOperation
	{
		internal int scene;
		public float progress;
		public bool isDone;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Registers a scene for the host, in build order, with the code that builds it.</summary>
		public static void AddScene (string name, Action build)
		{
			Engine.scenes.Add ((name, build));
		}

		public static void LoadScene (string sceneName)
		{
			// The scene is built at once here, and an unregistered name gives index -1, which
			// throws. Unity switches scenes in the next frame and logs an error for a name it does
			// not know.
			Engine.Load (Engine.scenes.FindIndex (s => s.name == sceneName));
		}

		/// <summary>Progress rises over frames to 0.9, then the scene is built and isDone is true.</summary>
		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			var op = new AsyncOperation { scene = Engine.scenes.FindIndex (s => s.name == sceneName) };
			Engine.loading.Add (op);
			return op;
		}
	}
}
