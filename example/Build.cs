// Helpers that build objects in code, as the engine's scene and prefab files would hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Go (string name, GameObject parent = null, float x = 0, float y = 0) { return Place (new GameObject (name), parent, x, y); }

	/// <summary>
	/// Unlike Go, the object is created with a RectTransform, and every Txt, Img, Btn and CanvasUi
	/// object comes through here.
	/// </summary>
	public static GameObject Ui (string name, GameObject parent = null, float x = 0, float y = 0) { return Place (new GameObject (name, typeof (RectTransform)), parent, x, y); }

	public static GameObject CanvasUi (string name, GameObject parent = null)
	{
		GameObject g = Ui (name, parent);
		g.Add<Canvas> ();
		return g;
	}

	/// <summary>
	/// SetParent runs with worldPositionStays false and the position is then set as local, so x and
	/// y are offsets from the parent, or world coordinates when parent is null; z is always 0.
	/// </summary>
	static GameObject Place (GameObject g, GameObject parent, float x, float y)
	{
		if (parent != null)
			g.transform.SetParent (parent.transform, false);
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	public static T Add<T> (this GameObject g) where T : Component { return g.AddComponent<T> (); }

	/// <summary>
	/// Returns the same object, so deactivation can be chained inside an expression, as in Ui
	/// (...).Hidden ().
	/// </summary>
	public static GameObject Hidden (this GameObject g) { g.SetActive (false); return g; }

	public static Text Txt (string name, GameObject parent, string text = "")
	{
		Text t = Ui (name, parent).Add<Text> ();
		t.text = text;
		return t;
	}

	public static Image Img (string name, GameObject parent) { return Ui (name, parent).Add<Image> (); }

	public static TextMesh Mesh (string name, GameObject parent) { return Go (name, parent).Add<TextMesh> (); }

	// A button whose onClick is wired to call, given the button's own object.
	public static Button Btn (string name, GameObject parent, Action<GameObject> call, float x = 0, float y = 0)
	{
		GameObject g = Ui (name, parent, x, y);
		g.Add<Image> ();
		Button b = g.Add<Button> ();
		// With a null call the button gets no listener here; btn_AD on the result screen has its
		// listener added afterwards.
		if (call != null)
			b.onClick.AddListener (() => call (g));
		return b;
	}

	/// <summary>
	/// The wrapper ignores the button object it is given.
	/// </summary>
	public static Button Btn (string name, GameObject parent, UnityAction call) { return Btn (name, parent, g => call ()); }

	public static Animator Anim (GameObject g, params AnimationClip[] clips)
	{
		Animator a = g.Add<Animator> ();
		// Clips are appended in argument order; with none, the Animator has an empty list.
		a.clips.AddRange (clips);
		return a;
	}

	public static AnimationClip Clip (string name, float length, bool loop, params AnimationEvent[] events)
	{
		return new AnimationClip { name = name, length = length, isLooping = loop, events = events };
	}

	public static AnimationEvent Ev (float time, string function, int i = 0, string s = null)
	{
		return new AnimationEvent { time = time, functionName = function, intParameter = i, stringParameter = s };
	}

	// Art is a blank placeholder.
	public static Sprite Blank (string name) { return new Sprite { name = name }; }

	public static Sprite[] Blanks (string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		// Each sprite is named by the base name plus its index: Blanks ("bg_level", 9) gives
		// bg_level0 to bg_level8.
		for (int i = 0; i < count; i++)
			sprites [i] = Blank (name + i);
		return sprites;
	}

	public static T Box<T> (GameObject g, float w, float h, bool trigger = false) where T : Collider2D
	{
		T c = g.Add<T> ();
		c.isTrigger = trigger;
		// For a box, w and h are the size; for a circle, w is the radius and h is unused, so
		// callers pass 0. Other collider types only get isTrigger.
		if (c is BoxCollider2D box)
			box.size = new Vector2 (w, h);
		if (c is CircleCollider2D circle)
			circle.radius = w;
		return c;
	}

	// A short-lived effect that steps through its frames and then removes itself.
	public static GameObject Vfx (string name, float life)
	{
		// The effect object is created with no parent.
		GameObject g = Go (name);
		g.Add<SpriteRenderer> ();
		SpriteAnimator anim = g.Add<SpriteAnimator> ();
		anim.sprites = Blanks (name, 3);
		// Frame speed is a quarter of the life: a life of 0.5 gives 0.125.
		anim.spd = life / 4;
		g.Add<SelfDestroy> ().lifeTime = life;
		return g;
	}
}
