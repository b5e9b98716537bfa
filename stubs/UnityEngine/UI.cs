// Stand-in for the Unity engine's UI: canvases, texts, images and buttons keep their state, and a
// button's onClick holds the calls that the Inspector would wire.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void Invoke ()
		{
			// A listener's exception is logged, as Unity does, and the other calls go on.
			foreach (UnityAction call in calls.ToArray ()) {
				try {
					call ();
				} catch (System.Exception e) {
					Debug.LogError (e.GetType ().Name + ": " + e.Message + " (onClick)");
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent ();
	}

	public class Canvas : Behaviour { }
}
