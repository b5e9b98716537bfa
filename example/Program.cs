// The console host: does the engine's part (scenes, frame loop, input) and reads typed commands,
// one a line, until the end of its input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public static void Main ()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		// The invariant culture makes printed and parsed floats use a dot as the decimal sign.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start (true);
		string line;
		// Runs until ReadLine returns null at the end of input.
		while ((line = Console.ReadLine ()) != null)
			Execute (line);
	}

	// A clean world with every scene registered and the first one loaded.
	public static void Start (bool printScenes)
	{
		Engine.Reset ();
		Scenes.RegisterAll ();
		if (printScenes) {
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine ("[scene] loaded " + scene.name);
			SceneManager.sceneUnloaded += scene => Console.WriteLine ("[scene] unloaded " + scene.name);
		}
		// One frame runs after the load, before the first command is read.
		SceneManager.LoadScene (Scenes.First);
		Engine.Frame ();
	}

	public static void Execute (string line)
	{
		string[] w = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # are ignored.
		if (w.Length == 0 || w [0].StartsWith ("#"))
			return;
		string name = string.Join (" ", w.Skip (1));
		// Each word after the command is parsed as a float, and any other word becomes NaN: "key
		// space 2" gives n = [NaN, 2], so Key reads the name from w [1] and the seconds from n
		// [1].
		float[] n = w.Skip (1).Select (s => float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray ();
		switch (w [0]) {
		case "click":
			Console.WriteLine (Click (name));
			break;
		case "tap":
			Tap (n [0], n [1]);
			break;
		case "drag":
			Drag (n [0], n [1], n [2], n [3]);
			break;
		case "key":
			Key (w [1], n.Length > 1 ? n [1] : 0);
			break;
		case "wait":
			Engine.Run (n [0]);
			break;
		case "show":
			Console.WriteLine (Show (name));
			break;
		case "prefs":
			foreach (var p in PlayerPrefs.All)
				Console.WriteLine (p.Key + " = " + p.Value);
			break;
		default:
			Console.WriteLine ("unknown command: " + w [0]);
			break;
		}
	}

	// An object of the loaded scenes by its name, or by the end of its path ("slots/1").
	public static GameObject Find (string name, Func<GameObject, bool> fits = null)
	{
		// A name matches whole or after a slash: "1" matches slots/1 but not slots/11.
		var match = Engine.AllObjects ().Where (p => p.Key == name || p.Key.EndsWith ("/" + name)).Select (p => p.Value)
			.Where (g => fits == null || fits (g)).ToList ();
		// An active match wins over inactive ones; with no match at all the result is null.
		return match.FirstOrDefault (g => g.activeInHierarchy) ?? match.FirstOrDefault ();
	}

	// Presses a button, if it is active and interactable, and runs the frame.
	public static string Click (string name)
	{
		// Only objects that carry a Button are considered, so a same-named object without one is
		// passed over.
		GameObject g = Find (name, x => x.GetComponent<Button> () != null);
		Button b = g == null ? null : g.GetComponent<Button> ();
		if (b == null || !g.activeInHierarchy)
			return "no active button " + name;
		if (!b.interactable || !b.enabled)
			return name + " is not interactable";
		// Listeners run directly, then one frame runs.
		b.onClick.Invoke ();
		Engine.Frame ();
		return "clicked " + name;
	}

	static Vector3 ScreenPoint (float x, float y)
	{
		Camera cam = Camera.main;
		// Without a main camera, the given numbers are used as screen coordinates.
		return cam == null ? new Vector3 (x, y, 0) : cam.WorldToScreenPoint (new Vector3 (x, y, 0));
	}

	public static void Tap (float x, float y)
	{
		// Press and release each take a frame at the same point.
		Input.SetMouse (true, ScreenPoint (x, y));
		Engine.Frame ();
		Input.SetMouse (false, ScreenPoint (x, y));
		Engine.Frame ();
	}

	// Presses at one point, moves to the other over ten frames, holds there, and releases.
	public static void Drag (float x1, float y1, float x2, float y2)
	{
		Input.SetMouse (true, ScreenPoint (x1, y1));
		Engine.Frame ();
		for (int i = 1; i <= 15; i++) {
			// t rises by a tenth a step: step 5 is halfway, and steps 10 to 15 repeat the end
			// point.
			float t = Math.Min (1f, i / 10f);
			Input.SetMouse (true, ScreenPoint (x1 + (x2 - x1) * t, y1 + (y2 - y1) * t));
			Engine.Frame ();
		}
		Input.SetMouse (false, ScreenPoint (x2, y2));
		Engine.Frame ();
	}

	public static void Key (string key, float seconds)
	{
		Input.SetKey (key, true);
		Engine.Frame ();
		// The key stays held for the given seconds between its press frame and its release frame.
		Engine.Run (seconds);
		Input.SetKey (key, false);
		Engine.Frame ();
	}

	// The object's state, and the plain public fields of its scripts.
	public static string Show (string name)
	{
		GameObject g = Find (name);
		if (g == null)
			return "no object " + name;
		var lines = new List<string> { name + ": " + (g.activeInHierarchy ? "active" : "inactive") + " at " + g.transform.position
			+ " angle " + g.transform.rotation.zAngle.ToString ("0.00") + " scale " + g.transform.localScale + ", " + g.transform.childCount + " children" };
		foreach (Component c in g.GetComponents<Component> ()) {
			// Checks run in order and the first match wins, so Text, Button, Animator and the
			// other listed types never reach the MonoBehaviour case; components that match none
			// give null and are left out.
			string state = c is Text t ? "\"" + t.text + "\" size " + t.fontSize + " " + t.color : c is TextMesh m ? "\"" + m.text + "\""
				: c is Button b ? (b.interactable ? "interactable" : "not interactable") : c is Animator a ? "state " + a.currentState
				: c is Image i ? (i.enabled ? "shown " : "hidden ") + (i.sprite == null ? "" : i.sprite.name + " ") + i.color : c is Canvas cv ? (cv.enabled ? "enabled" : "disabled")
				: c is MonoBehaviour ? Fields (c) : null;
			if (state != null)
				lines.Add ("  " + c.GetType ().Name + ": " + state);
		}
		return string.Join (Environment.NewLine, lines);
	}

	static string Fields (Component c)
	{
		var parts = new List<string> ();
		// DeclaredOnly leaves out inherited fields.
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			object v = f.GetValue (c);
			// The first element decides: an empty array, or one of plain values, becomes text like
			// [00, 04, 08], while an array of engine objects stays an array and is dropped by the
			// type check below.
			if (v is Array a && (a.Length == 0 || !(a.GetValue (0) is UnityEngine.Object)))
				v = "[" + string.Join (", ", a.Cast<object> ()) + "]";
			if (v is string || v is int || v is float || v is bool)
				parts.Add (f.Name + "=" + v);
		}
		return string.Join (" ", parts);
	}
}
