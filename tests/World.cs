// Test helpers: a clean world with the host's scenes, driven frame by frame. The engine's state is
// static, so the tests run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class World
{
	// A fresh game at the logo, with saved data set first.
	public static void Start (params (string key, int value)[] prefs)
	{
		Host.Start (false);
		foreach (var p in prefs)
			PlayerPrefs.SetInt (p.key, p.value);
		Random.InitState (1);
	}

	// Logo, title and game settings, ending at level select.
	public static void ToLevelSelect (params (string key, int value)[] prefs)
	{
		Start (prefs);
		Click ("btn_skip");
		Click ("btn_start");
		Engine.Run (1);
	}

	// Level select, then the chapter's level at that stage, swapped in as the level select does.
	public static MainGame ToGameplay (int chapter, int stage, params (string key, int value)[] prefs)
	{
		ToLevelSelect (prefs);
		Get<SceneController> ("CanvasPlayerSetting").curStage = stage;
		Get<SceneController> ("CanvasPlayerSetting").EditScene (chapter == 0 ? "ui04_gameplay_endless" : Scenes.GameplayName (chapter), "ui01_select_level");
		Engine.Frame ();
		Engine.Frame ();
		return Get<MainGame> ("MainGame");
	}

	public static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag ("Enemy"); } }

	public static void Click (string name) { Assert.StartsWith ("clicked", Host.Click (name)); }

	public static T Get<T> (string name) where T : Component { return Host.Find (name).GetComponent<T> (); }

	public static string Text (string name) { return Get<UnityEngine.UI.Text> (name).text; }

	public static bool Loaded (string scene)
	{
		return Enumerable.Range (0, UnityEngine.SceneManagement.SceneManager.sceneCount)
			.Any (i => UnityEngine.SceneManagement.SceneManager.GetSceneAt (i).name == scene);
	}

	public static PlayerSetting Setting { get { return Get<PlayerSetting> ("CanvasPlayerSetting"); } }
}
