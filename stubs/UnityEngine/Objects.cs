// Stand-in for the Unity engine's objects: Object (with the engine's null for destroyed objects),
// GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsGone { get { return destroyed; } }

		static bool IsNull (Object o) { return o is null || o.IsGone; }

		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b))
				return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object other ? this == other : o is null && IsNull (this); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Only a GameObject can be cloned here: passing a component throws an
			// InvalidCastException, while Unity clones that component's object and returns the
			// matching component of the copy.
			GameObject clone = Engine.Clone ((GameObject)(Object)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Activate (clone);
			return (T)(Object)clone;
		}

		// Takes effect at the end of the frame, or once t seconds of scaled time have passed.
		public static void Destroy (Object obj, float t = 0f)
		{
			if (!IsNull (obj))
				Engine.destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal Engine.SceneData scene;
		internal readonly List<Component> components = new List<Component> ();

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		internal GameObject (string name, bool rect)
		{
			this.name = name;
			transform = rect ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			components.Add (transform);
		}

		// A new object belongs to the scene being built; outside a build it is an asset (a prefab).
		public GameObject (string name, params Type[] types) : this (name, types.Contains (typeof (RectTransform)))
		{
			scene = Engine.building;
			if (scene != null)
				scene.roots.Add (this);
			foreach (Type t in types)
				if (t != typeof (RectTransform))
					AddComponent (t);
		}

		public void SetActive (bool value)
		{
			// Neither OnDisable nor OnEnable is sent here, though Unity sends both when activity
			// changes.
			active = value;
			if (value)
				Engine.Activate (this);
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (scene != null && activeInHierarchy)
				Engine.Activate (this);
			return c;
		}

		public static GameObject Find (string name)
		{
			// Matches the whole name, so "a/b" finds only an object named exactly that, whereas
			// Unity's Find reads a slash-separated name as a path.
			return Engine.LiveObjects ().FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.LiveObjects ().FirstOrDefault (g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.LiveObjects ().Where (g => g.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal override bool IsGone { get { return destroyed || gameObject is null || gameObject.destroyed; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		// Called when the object first goes live.
		internal virtual void OnAwake () { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int nextFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void OnAwake ()
		{
			if (!awoken) {
				awoken = true;
				Engine.Send (this, "Awake");
			}
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add (c);
			Engine.Step (c);
			return c;
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this)
					c.done = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			// Adds the parent's position and ignores its rotation and scale; Unity's world
			// position applies the parent's full transform.
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			// The value becomes the local rotation even under a rotated parent, unlike Unity,
			// which stores the rotation relative to the parent.
			set { localRotation = value; }
		}

		public Vector3 lossyScale {
			get {
				Vector3 p = parentTransform is null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3 (p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		// Setting the parent keeps the world position and moves the object into the parent's scene.
		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform value, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform is not null)
				parentTransform.children.Remove (this);
			else if (gameObject.scene != null)
				gameObject.scene.roots.Remove (gameObject);
			parentTransform = value;
			if (value is not null)
				value.children.Add (this);
			Engine.SetScene (gameObject, value is not null ? value.gameObject.scene : Engine.ActiveScene ());
			if (value is null && gameObject.scene != null)
				gameObject.scene.roots.Add (gameObject);
			if (worldPositionStays)
				position = world;
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public int GetSiblingIndex () { return parentTransform is null ? 0 : parentTransform.children.IndexOf (this); }

		// Finds a child by name, or a descendant by a path such as "a/b"; inactive ones too.
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}

	// A UI object's transform: its anchored position is its local position.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3 (value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
