// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI's Text, UnityEngine.Advertisements), which
// cannot run here: only the members that the game's scripts call, on a plain frame loop with box physics,
// scenes, Resources and PlayerPrefs. Nothing is drawn or heard. Engine is the host's side of it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 operator * (Vector4 a, float f) => new Vector4 (a.x * f, a.y * f, a.z * f, a.w * f);
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Round (float f) => (float)Math.Round (f);
		public static float Repeat (float t, float length) => t - (float)Math.Floor (t / length) * length;
	}

	public static class Random {
		// Seeded anew by Engine.Reset, so that a session of typed commands plays the same way each time.
		internal static System.Random random;
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1f;
	}

	public static class Screen {
		/// <summary>
		/// These are plain settable fields that start at 800 by 600, unlike Unity's read-only
		/// Screen.width and Screen.height.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class ExecuteInEditMode : Attribute {}

	public static class Application {
		public static string bundleIdentifier = "com.example.game";
		public static int loadedLevel;
		/// <summary>
		/// An unregistered name gives -1 and nothing loads, with no message, whereas Unity logs an
		/// error for a scene that is not in the build.
		/// </summary>
		public static void LoadLevel (string name) => Engine.pending = Engine.scenes.FindIndex (s => s.name == name);
		public static void LoadLevel (int index) => Engine.pending = index;
		/// <summary>
		/// Ends the command loop through Engine.quit, while Unity ignores Quit in the editor.
		/// </summary>
		public static void Quit () { Console.WriteLine ("Application.Quit"); Engine.quit = true; }
		public static void OpenURL (string url) => Console.WriteLine ("OpenURL " + url);
	}

	/// <summary>Kept in a small file of key=value lines, so that values outlive the program.</summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> read () {
			Dictionary<string, string> prefs = new Dictionary<string, string> ();
			if (File.Exists (path))
				foreach (string line in File.ReadAllLines (path))
					prefs [line.Substring (0, line.IndexOf ('='))] = line.Substring (line.IndexOf ('=') + 1);
			return prefs;
		}
		public static float GetFloat (string key, float defaultValue = 0f) => read ().TryGetValue (key, out string value) ? float.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetFloat (string key, float value) {
			Dictionary<string, string> prefs = read ();
			prefs [key] = value.ToString ("R", CultureInfo.InvariantCulture);
			File.WriteAllLines (path, prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		public static Object Load (string path) => Engine.resources.TryGetValue (path, out Object asset) ? asset : null;
		public static Object Load (string path, Type systemTypeInstance) {
			Object asset = Load (path);
			return systemTypeInstance.IsInstanceOfType (asset) ? asset : null;
		}
	}

	public class Object {
		public virtual string name { get; set; }
		internal virtual bool gone => false;
		internal virtual Object Copy () => (Object)MemberwiseClone ();
		// As in Unity, a destroyed object is false and equals null.
		public static implicit operator bool (Object o) => !(o is null) && !o.gone;
		public static bool operator == (Object a, Object b) => a ? ReferenceEquals (a, b) : !b;
		public static bool operator != (Object a, Object b) => !(a == b);

		public static Object Instantiate (Object original) {
			GameObject source = original as GameObject;
			if (source is null)
				return original.Copy ();
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Engine.Clone (source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component> ())
				Engine.Remap (c, map);
			if (copy.activeSelf)
				Engine.Activate (copy, true);
			return copy;
		}

		/// <summary>
		/// Only GameObjects are destroyed here; a component becomes null and nothing happens,
		/// whereas Unity removes the component.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) => Engine.destroys.Add ((obj as GameObject, Time.time + t));
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal bool dead, asset;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			asset = Engine.assets;
			if (!asset)
				Engine.objects.Add (this);
		}

		internal override bool gone => dead;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Awake and OnEnable are not called here, unlike Unity's AddComponent on an active object.
		/// An added script still gets Start on the next frame, but gets Awake only through a later
		/// activation.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!asset && !dead && was != activeInHierarchy)
				Engine.Activate (this, value);
		}

		/// <summary>Calls the method, private ones too, on each enabled MonoBehaviour that has it.</summary>
		public void SendMessage (string methodName, object value) {
			// A method that no behaviour has is passed over silently, whereas Unity's default
			// SendMessage logs an error when no receiver is found.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				if (b.enabled)
					Engine.Send (b, methodName, value);
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool gone => gameObject.dead;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	/// <summary>World position, moved with the parent; rotation stays where it is set.</summary>
	public class Transform : Component {
		Vector3 at, local;
		internal Transform up;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position { get => at; set => Move (value - at); }
		void Move (Vector3 by) {
			at = at + by;
			foreach (Transform child in children)
				child.Move (by);
		}

		public Vector3 localEulerAngles { get => local; set => local = Wrap (value); }
		public Vector3 eulerAngles {
			get => up is null ? local : Wrap (up.eulerAngles + local);
			set => local = Wrap (up is null ? value : value - up.eulerAngles);
		}
		static Vector3 Wrap (Vector3 v) => new Vector3 (Mathf.Repeat (v.x, 360f), Mathf.Repeat (v.y, 360f), Mathf.Repeat (v.z, 360f));

		public Transform parent {
			get => up;
			set {
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];
		public Transform FindChild (string name) => children.FirstOrDefault (c => c.name == name);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal override Object Copy () {
			MonoBehaviour copy = (MonoBehaviour)base.Copy ();
			copy.awoken = copy.started = false;
			return copy;
		}
		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
	}

	/// <summary>An axis-aligned box of size around the object's position.</summary>
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new Vector3 (1f, 1f, 1f);
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; !(t is null); t = t.parent)
					if (t.GetComponent<Rigidbody> () is Rigidbody body)
						return body;
				return null;
			}
		}
		internal bool Overlaps (Collider other) {
			// The box is centred on the position and ignores rotation and scale; Unity's
			// BoxCollider.center has no counterpart here.
			Vector3 d = transform.position - other.transform.position, reach = (size + other.size) * 0.5f;
			return Math.Abs (d.x) < reach.x && Math.Abs (d.y) < reach.y && Math.Abs (d.z) < reach.z;
		}
	}

	public class BoxCollider : Collider {}

	public class Collision {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal Collision (GameObject other) { gameObject = other; }
	}

	public class AudioClip : Object {
		/// <summary>
		/// Settable and 1 s unless set, whereas Unity's AudioClip.length is read-only.
		/// </summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>
		/// A plain field, read-only in Unity. It stays true until Stop or Pause, because no clip
		/// ever ends on its own.
		/// </summary>
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		public void Pause () => isPlaying = false;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer {}

	public class Material : Object {
		public Color color = new Color (1f, 1f, 1f, 1f);
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		internal override Object Copy () {
			Material copy = (Material)base.Copy ();
			copy.vectors = new Dictionary<string, Vector4> (vectors);
			copy.floats = new Dictionary<string, float> (floats);
			return copy;
		}
		public Vector4 GetVector (string name) => vectors.TryGetValue (name, out Vector4 v) ? v : default;
		public void SetVector (string name, Vector4 value) => vectors [name] = value;
		public float GetFloat (string name) => floats.TryGetValue (name, out float f) ? f : 0f;
		public void SetFloat (string name, float value) => floats [name] = value;
	}

	public class GUILayoutOption {}

	public static class GUI {
		public delegate void WindowFunction (int id);
	}

	/// <summary>Draws nothing: records what it shows in Engine.gui, and presses what Engine.click names.</summary>
	public static class GUILayout {
		public static GUILayoutOption MinHeight (float minHeight) => new GUILayoutOption ();
		public static void BeginArea (Rect screenRect) {}
		public static void EndArea () {}
		public static void BeginVertical () {}
		public static void EndVertical () {}
		public static void BeginHorizontal () {}
		public static void EndHorizontal () {}
		public static void Label (string text) => Engine.gui.Add (text);
		public static bool Button (string text, params GUILayoutOption[] options) {
			Engine.gui.Add ("[" + text + "]");
			return Pressed (text);
		}
		public static bool Toggle (bool value, string text, params GUILayoutOption[] options) {
			value ^= Pressed (text);
			Engine.gui.Add ((value ? "[x] " : "[ ] ") + text);
			return value;
		}
		public static Rect Window (int id, Rect clientRect, GUI.WindowFunction func, string text) {
			Engine.gui.Add ("== " + text + " ==");
			func (id);
			return clientRect;
		}
		static bool Pressed (string text) {
			if (Engine.click != text)
				return false;
			Engine.click = null;
			return true;
		}
	}

	/// <summary>Reaches the stubs' Java-side stand-ins by class and member name.</summary>
	public class AndroidJavaObject {
		readonly object target;
		readonly Type type;
		internal AndroidJavaObject (object target, Type type) { this.target = target; this.type = type; }
		public T Get<T> (string fieldName) => Wrap<T> (type.GetField (fieldName).GetValue (target));
		public void Call (string methodName, params object[] args) => Invoke (methodName, args);
		public T Call<T> (string methodName, params object[] args) => Wrap<T> (Invoke (methodName, args));
		object Invoke (string methodName, object[] args) => type.GetMethods ().First (m => m.Name == methodName && m.GetParameters ().Length == args.Length).Invoke (target, args);
		static T Wrap<T> (object value) => typeof (T) == typeof (AndroidJavaObject) ? (T)(object)new AndroidJavaObject (value, value.GetType ()) : (T)value;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (null, Type.GetType (className, true)) {}
		public T GetStatic<T> (string fieldName) => Get<T> (fieldName);
	}

	/// <summary>The host's side: scenes, Resources, the frame loop and what OnGUI showed.</summary>
	public static class Engine {
		public const float step = 0.02f;
		public static bool assets, quit;
		public static string click;
		public static List<string> gui = new List<string> ();
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<(string name, Action build)> scenes = new List<(string, Action)> ();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object> (StringComparer.OrdinalIgnoreCase);
		internal static List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		internal static List<(GameObject target, float at)> destroys = new List<(GameObject, float)> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		internal static int pending = -1;

		public static void Reset () {
			RemoveAll (); scenes.Clear (); resources.Clear (); gui.Clear ();
			Time.time = 0f; Time.timeScale = 1f;
			Random.random = new System.Random (1);
			quit = assets = false;
			click = null;
			pending = -1;
		}

		public static void AddScene (string name, Action build) => scenes.Add ((name, build));

		/// <summary>Puts an asset into the Resources folder; its name is the path's file name.</summary>
		public static void AddResource (string path, Object asset) {
			asset.name = path.Substring (path.LastIndexOf ('/') + 1);
			resources [path] = asset;
		}

		public static void Frame () {
			// Each frame advances exactly 0.02 s of scaled time with one FixedUpdate. In Unity,
			// frame length varies, and FixedUpdate may run several times or not at all per frame.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live ())
				if (!b.started) {
					b.started = true;
					Send (b, "Start", null);
				}
			if (Time.timeScale > 0f) {
				Each ("FixedUpdate");
				Physics ();
			}
			Each ("Update");
			foreach (var due in invokes.Where (i => i.at <= Time.time).ToList ()) {
				invokes.Remove (due);
				if (due.behaviour)
					Send (due.behaviour, due.method, null);
			}
			gui.Clear ();
			Each ("OnGUI");
			click = null;
			foreach (var due in destroys.Where (d => d.at <= Time.time).ToList ()) {
				destroys.Remove (due);
				Remove (due.target);
			}
			if (pending >= 0)
				Load (pending);
		}

		static List<MonoBehaviour> Live () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();

		static void Each (string message) {
			foreach (MonoBehaviour b in Live ())
				if (b.enabled && b.gameObject.activeInHierarchy)
					Send (b, message, null);
		}

		static void Physics () {
			List<GameObject> active = objects.Where (g => g.activeInHierarchy).ToList ();
			foreach (Rigidbody body in active.SelectMany (g => g.components.OfType<Rigidbody> ()))
				if (!body.isKinematic)
					body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			Collider[] all = active.SelectMany (g => g.components.OfType<Collider> ()).ToArray ();
			Rigidbody[] bodies = all.Select (c => c.attachedRigidbody).ToArray ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all [i], b = all [j];
					if (bodies [i] == bodies [j] || !a.Overlaps (b))
						continue;
					now.Add ((a, b));
					// Only the first frame of an overlap is reported; no Stay or Exit messages are
					// sent, whereas Unity sends them.
					if (contacts.Contains ((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger) {
						Touch (a, bodies [i], b);
						Touch (b, bodies [j], a);
					} else {
						GameObject sideA = bodies [i] ? bodies [i].gameObject : a.gameObject, sideB = bodies [j] ? bodies [j].gameObject : b.gameObject;
						if (bodies [i])
							sideA.SendMessage ("OnCollisionEnter", new Collision (sideB));
						if (bodies [j])
							sideB.SendMessage ("OnCollisionEnter", new Collision (sideA));
					}
				}
			contacts = now;
		}

		static void Touch (Collider collider, Rigidbody body, Collider other) {
			collider.gameObject.SendMessage ("OnTriggerEnter", other);
			if (body && body.gameObject != collider.gameObject)
				body.gameObject.SendMessage ("OnTriggerEnter", other);
		}

		static void Load (int index) {
			pending = -1;
			RemoveAll ();
			Application.loadedLevel = index;
			scenes [index].build ();
			foreach (GameObject g in objects.Where (g => g.transform.parent is null).ToList ())
				if (g.activeSelf)
					Activate (g, true);
		}

		/// <summary>Removes the scene's objects, with their pending invokes, destroys and contacts.</summary>
		static void RemoveAll () {
			foreach (GameObject g in objects.Where (g => g.transform.parent is null).ToList ())
				Remove (g);
			invokes.Clear (); destroys.Clear (); contacts.Clear ();
		}

		internal static void Remove (GameObject g) {
			if (!g)
				return;
			if (g.activeInHierarchy)
				Activate (g, false);
			Kill (g);
			g.transform.parent = null;
		}

		static void Kill (GameObject g) {
			g.dead = true;
			objects.Remove (g);
			foreach (Transform child in g.transform.children)
				Kill (child.gameObject);
		}

		/// <summary>Awake (once) and OnEnable, or OnDisable, down an object's active children.</summary>
		internal static void Activate (GameObject g, bool on) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ()) {
				if (on && !b.awoken) {
					b.awoken = true;
					Send (b, "Awake", null);
				}
				if (b.awoken && b.enabled)
					Send (b, on ? "OnEnable" : "OnDisable", null);
			}
			foreach (Transform child in g.transform.children.ToList ())
				if (child.gameObject.activeSelf)
					Activate (child.gameObject, on);
		}

		internal static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = (GameObject)source.Copy ();
			map [source] = copy;
			copy.asset = false;
			copy.components = source.components.Select (c => {
				Component cc = (Component)c.Copy ();
				cc.gameObject = copy;
				map [c] = cc;
				return cc;
			}).ToList ();
			copy.transform = (Transform)map [source.transform];
			copy.transform.up = parent;
			objects.Add (copy);
			copy.transform.children = source.transform.children.Select (child => Clone (child.gameObject, copy.transform, map).transform).ToList ();
			return copy;
		}

		/// <summary>Points a copied component's references into the copied hierarchy at the copies.</summary>
		internal static void Remap (Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object copy))
						f.SetValue (c, copy);
		}

		/// <summary>Calls a message, private too, converting a typed argument to the parameter's type.</summary>
		internal static void Send (MonoBehaviour b, string method, object value) {
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			ParameterInfo[] p = m.GetParameters ();
			if (p.Length > 0 && value is string text && p [0].ParameterType != typeof (string))
				value = Convert.ChangeType (text, p [0].ParameterType, CultureInfo.InvariantCulture);
			try {
				m.Invoke (b, p.Length == 0 ? null : new [] { value });
			} catch (TargetInvocationException e) {
				// As Unity does, the exception is logged and the frame goes on.
				Debug.Log (e.InnerException);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour {
		public string text = "";
		public int fontSize = 14;
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Unity Ads' stand-in: always ready, and prints the ad it would show.</summary>
	public static class Advertisement {
		public static bool IsReady () => true;
		public static void Show () => Debug.Log ("Unity Ads: video ad shown");
	}
}
