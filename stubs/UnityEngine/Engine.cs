// Stand-in for the Unity engine's player loop, driven by a host: scenes, cloning, the frame loop
// in the engine's order, coroutines, Time, Input, Debug, Gizmos, PlayerPrefs, Resources, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		internal class SceneData
		{
			public string name;
			public readonly List<GameObject> roots = new List<GameObject> ();
		}

		internal static SceneData building;
		internal static readonly List<SceneData> scenes = new List<SceneData> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		internal static readonly List<Action> sceneOps = new List<Action> ();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static float fixedTimeLeft;
		static int frameCount;

		// The host names a scene and the code that builds its objects.
		public static void RegisterScene (string name, Action build) { sceneBuilders [name] = build; }

		// Empties the world: scenes, assets, saved data, time, input and registrations.
		public static void Reset ()
		{
			scenes.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			sceneOps.Clear ();
			sceneBuilders.Clear ();
			building = null;
			fixedTimeLeft = 0;
			Time.Reset ();
			Input.Reset ();
			PlayerPrefs.DeleteAll ();
			Resources.assets.Clear ();
			Physics2D.Reset ();
			AudioListener.volume = 1;
			Screen.width = 1280;
			Screen.height = 720;
			SceneManager.sceneLoaded = null;
			SceneManager.sceneUnloaded = null;
		}

		// Runs frames for that many seconds of real time.
		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / FrameTime); i++)
				Frame ();
		}

		// One frame: fixed steps with their trigger events, Update, coroutines, animators,
		// LateUpdate, then destroys and scene loads.
		public static void Frame ()
		{
			frameCount++;
			Input.BeginFrame ();
			// Every frame advances by exactly FrameTime before scaling, unlike Unity, where
			// deltaTime comes from the measured length of the frame.
			float dt = FrameTime * Time.timeScale;
			Time.time += dt;
			fixedTimeLeft += dt;
			while (Time.timeScale > 0 && fixedTimeLeft >= Time.fixedDeltaTime - 1e-5f) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				StartAll ();
				SendAll ("FixedUpdate");
				Physics2D.Simulate (Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			StartAll ();
			if (Input.GetMouseButtonDown (0) && Camera.main != null) {
				Vector2 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// Every enabled collider under the point gets OnMouseDown here, while Unity sends
				// it only to the nearest collider its camera ray hits.
				foreach (Collider2D c in LiveComponents<Collider2D> ().Where (c => c.enabled && c.OverlapPoint (point)).ToList ())
					Send (c.gameObject, "OnMouseDown");
			}
			SendAll ("Update");
			foreach (Coroutine c in coroutines.ToList ())
				if (!c.done && !c.owner.IsGone && c.owner.gameObject.activeInHierarchy && frameCount >= c.nextFrame && Time.time + 1e-4f >= c.resumeAt)
					Step (c);
			foreach (Animator a in LiveComponents<Animator> ().ToList ())
				if (a.enabled && a.gameObject.activeInHierarchy)
					a.Advance (dt);
			SendAll ("LateUpdate");
			EndFrame ();
		}

		static void EndFrame ()
		{
			foreach (var d in destroyQueue.Where (d => d.Value <= Time.time).ToList ()) {
				destroyQueue.Remove (d);
				if (d.Key is GameObject g)
					DestroyTree (g);
				else if (d.Key is Component c && !c.destroyed) {
					c.destroyed = true;
					c.gameObject.components.Remove (c);
				}
			}
			List<Action> ops = sceneOps.ToList ();
			sceneOps.Clear ();
			foreach (Action op in ops)
				op ();
			coroutines.RemoveAll (c => c.done || c.owner.IsGone || !c.owner.gameObject.activeInHierarchy);
		}

		internal static void DestroyTree (GameObject g)
		{
			if (g.destroyed)
				return;
			if (g.transform.parent is not null)
				g.transform.parent.children.Remove (g.transform);
			else if (g.scene != null)
				g.scene.roots.Remove (g);
			// Objects are only flagged destroyed; unlike Unity, no OnDisable or OnDestroy message
			// reaches their behaviours.
			MarkDestroyed (g);
		}

		static void MarkDestroyed (GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			foreach (Transform t in g.transform.children)
				MarkDestroyed (t.gameObject);
		}

		internal static void LoadScene (string name, bool single)
		{
			if (!sceneBuilders.ContainsKey (name)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (single)
				foreach (SceneData s in scenes.ToList ())
					UnloadScene (s);
			SceneData scene = new SceneData { name = name };
			scenes.Add (scene);
			building = scene;
			try {
				sceneBuilders [name] ();
			} finally {
				building = null;
			}
			foreach (GameObject root in scene.roots.ToList ())
				Activate (root);
			SceneManager.sceneLoaded?.Invoke (new Scene (scene), single ? LoadSceneMode.Single : LoadSceneMode.Additive);
		}

		internal static void UnloadScene (SceneData scene)
		{
			if (!scenes.Remove (scene))
				return;
			foreach (GameObject root in scene.roots.ToList ())
				DestroyTree (root);
			SceneManager.sceneUnloaded?.Invoke (new Scene (scene));
		}

		internal static SceneData ActiveScene () { return scenes.FirstOrDefault (); }

		// For the host: the objects of the loaded scenes, inactive ones too, with their paths.
		public static IEnumerable<KeyValuePair<string, GameObject>> AllObjects ()
		{
			foreach (SceneData s in scenes.ToList ())
				foreach (GameObject root in s.roots.ToList ())
					foreach (var p in Paths (root, root.name))
						yield return p;
		}

		static IEnumerable<KeyValuePair<string, GameObject>> Paths (GameObject g, string path)
		{
			yield return new KeyValuePair<string, GameObject> (path, g);
			foreach (Transform t in g.transform.children.ToList ())
				foreach (var p in Paths (t.gameObject, path + "/" + t.name))
					yield return p;
		}

		internal static void SetScene (GameObject g, SceneData scene)
		{
			g.scene = scene;
			foreach (Transform t in g.transform.children)
				SetScene (t.gameObject, scene);
		}

		// Every active object of the loaded scenes, parents before children.
		internal static IEnumerable<GameObject> LiveObjects ()
		{
			foreach (SceneData s in scenes.ToList ())
				foreach (GameObject root in s.roots.ToList ())
					foreach (GameObject g in Walk (root))
						yield return g;
		}

		static IEnumerable<GameObject> Walk (GameObject g)
		{
			if (g.destroyed || !g.active)
				yield break;
			yield return g;
			foreach (Transform t in g.transform.children.ToList ())
				foreach (GameObject c in Walk (t.gameObject))
					yield return c;
		}

		internal static IEnumerable<T> LiveComponents<T> ()
		{
			return LiveObjects ().SelectMany (g => g.components.OfType<T> ());
		}

		// Wakes what has not woken in a live object and its active children.
		internal static void Activate (GameObject g)
		{
			if (g.scene == null || g.scene == building || !g.activeInHierarchy || g.destroyed)
				return;
			// Only Awake is sent; Unity would follow it with OnEnable on each enabled behaviour,
			// which is not sent here.
			foreach (Component c in g.components.ToList ())
				c.OnAwake ();
			foreach (Transform t in g.transform.children.ToList ())
				if (t.gameObject.active)
					Activate (t.gameObject);
		}

		static void StartAll ()
		{
			foreach (MonoBehaviour b in LiveComponents<MonoBehaviour> ().ToList ())
				if (!b.started && b.awoken && b.enabled && !b.IsGone && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send (b, "Start");
				}
		}

		static void SendAll (string message)
		{
			foreach (MonoBehaviour b in LiveComponents<MonoBehaviour> ().ToList ())
				if (b.started && b.enabled && !b.IsGone && b.gameObject.activeInHierarchy)
					Send (b, message);
		}

		// Calls a message on every behaviour of the object that has it.
		internal static void Send (GameObject g, string message, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ())
				if (!b.IsGone)
					Send (b, message, args);
		}

		internal static void Send (MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod (b.GetType (), message);
			if (m == null)
				return;
			ParameterInfo[] ps = m.GetParameters ();
			// A function of one argument takes the first given value of its type.
			object[] call = ps.Length == 0 ? null : new[] { args.FirstOrDefault (a => ps [0].ParameterType.IsInstanceOfType (a)) };
			try {
				m.Invoke (b, call);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + " (" + b.GetType ().Name + "." + message + ")");
			}
		}

		internal static MethodInfo FindMethod (Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = type; m == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name);
				methods [key] = m;
			}
			return m;
		}

		// Runs a coroutine to its next yield.
		internal static void Step (Coroutine c)
		{
			try {
				c.done = !c.routine.MoveNext ();
			} catch (Exception ex) {
				Debug.LogError (ex.GetType ().Name + ": " + ex.Message + " (coroutine of " + c.owner.GetType ().Name + ")");
				c.done = true;
			}
			// null waits a frame; WaitForSeconds waits that long in scaled time, and at least a frame.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			c.nextFrame = frameCount + 1;
		}

		// Copies an object with its children and components, as the engine copies serialized fields;
		// references inside the copied tree point to the copy.
		internal static GameObject Clone (GameObject original)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject root = CloneTree (original, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map.ToList ())
				if (pair.Key is Component src && !(src is Transform))
					CopyFields (src, (Component)pair.Value, map);
			root.scene = ActiveScene ();
			SetScene (root, root.scene);
			if (root.scene != null)
				root.scene.roots.Add (root);
			return root;
		}

		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject (src.name, src.transform is RectTransform) { tag = src.tag, active = src.active };
			map [src] = g;
			map [src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Where (c => !(c is Transform))) {
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.gameObject = g;
				g.components.Add (copy);
				map [c] = copy;
			}
			foreach (Transform child in src.transform.children) {
				GameObject cg = CloneTree (child.gameObject, map);
				cg.transform.SetParent (g.transform, false);
			}
			return g;
		}

		// A script's public fields are copied; the engine's own components copy all their state.
		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType ().Assembly == typeof (Engine).Assembly;
			for (Type t = src.GetType (); t != typeof (Component) && t != typeof (Behaviour) && t != typeof (MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private fields marked SerializeField are skipped and public fields of types
					// Unity cannot serialize are copied, so a clone can differ from Unity's, which
					// copies exactly the serialized fields.
					if (f.IsInitOnly || !(engineType || f.IsPublic))
						continue;
					f.SetValue (dst, Remap (f.GetValue (src), map));
				}
			}
			if (src is Behaviour sb)
				((Behaviour)dst).enabled = sb.enabled;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			if (value is Array a) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType ().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					copy.Add (Remap (item, map));
				return copy;
			}
			if (value is IDictionary)
				return Activator.CreateInstance (value.GetType (), value);
			// Any other reference, such as an instance of a System.Serializable class, stays
			// shared with the original; Unity gives the clone its own copy.
			return value;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset ()
		{
			timeScale = 1;
			deltaTime = 0;
			time = 0;
		}
	}

	// The host sets what is held before each frame; presses and releases come from the change.
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string> (), before = new HashSet<string> (), frameHeld = new HashSet<string> ();
		public static Vector3 mousePosition;

		public static void SetKey (string key, bool down)
		{
			if (down)
				held.Add (key);
			else
				held.Remove (key);
		}

		public static void SetMouse (bool down, Vector3 screenPosition)
		{
			SetKey ("mouse 0", down);
			mousePosition = screenPosition;
		}

		internal static void Reset ()
		{
			held.Clear ();
			before.Clear ();
			frameHeld.Clear ();
			mousePosition = Vector3.zero;
		}

		internal static void BeginFrame ()
		{
			before.Clear ();
			before.UnionWith (frameHeld);
			frameHeld.Clear ();
			frameHeld.UnionWith (held);
		}

		/// <summary>
		/// A key name Unity does not know reads as not held here, while Unity's GetKey throws an
		/// ArgumentException for it.
		/// </summary>
		public static bool GetKey (string key) { return frameHeld.Contains (key); }
		public static bool GetKeyDown (string key) { return frameHeld.Contains (key) && !before.Contains (key); }
		public static bool GetKeyUp (string key) { return !frameHeld.Contains (key) && before.Contains (key); }
		public static bool GetMouseButton (int button) { return GetKey ("mouse " + button); }
		public static bool GetMouseButtonDown (int button) { return GetKeyDown ("mouse " + button); }
		public static bool GetMouseButtonUp (int button) { return GetKeyUp ("mouse " + button); }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields the host may change; Unity's Screen.width and height report the real window
		/// and cannot be assigned.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("error: " + message); }
	}

	// Draws nothing: there is no editor view.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere (Vector3 center, float radius) { }
	}

	// Saved data, kept for the run; a missing key gives 0 or "".
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object> (StringComparer.Ordinal);
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		/// <summary>
		/// Unity writes these to disk so they outlast the game; here Engine.Reset or the end of the
		/// process erases them.
		/// </summary>
		public static void SetInt (string key, int value) { values [key] = value; }
		public static string GetString (string key) { return values.TryGetValue (key, out object v) && v is string s ? s : ""; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
		public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }
	}

	// Assets that the host registers by path, as files under a Resources folder would be.
	public static class Resources
	{
		internal static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object> (StringComparer.Ordinal);
		public static void Register (string path, Object asset) { assets [path] = asset; }
		public static T Load<T> (string path) where T : Object { return assets.TryGetValue (path, out Object o) ? o as T : null; }
		public static Object[] LoadAll (string path, Type systemTypeInstance)
		{
			return assets.Where (a => a.Key.StartsWith (path + "/") && systemTypeInstance.IsInstanceOfType (a.Value)).Select (a => a.Value).ToArray ();
		}
	}
}
