/*
 * Runs the endless-mode menu. When it opens, it shows the stored endless record as a floor number.
 * Its two buttons swap this additively loaded scene for the endless gameplay scene or the level
 * select, with a mask animation covering the change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasEndless : MonoBehaviour {
	
	public int endlessTopScore;

	// Use this for initialization
	void Start () {
		
		endlessTopScore = PlayerPrefs.GetInt ("endlessTopScore");
		GameObject.Find ("txt_top_score").GetComponent<Text> ().text = "第 " + PlayerPrefs.GetInt ("endlessRecord").ToString()+ " 層";
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BtnEndlessStart () {
		// Before gameplay loads, mutes and hides the shared player-setting canvas and resets
		// curStage to 1.
		GameObject.Find ("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 0;
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_active");
		GameObject.Find ("CanvasPlayerSetting").GetComponent<Canvas>().enabled = false;
		StartCoroutine (loadLevelAdd ("ui04_gameplay_endless", "ui03_endless"));
		GameObject.Find ("CanvasPlayerSetting").GetComponent<SceneController> ().curStage = 1;

	}

	public void BtnBack () {
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_active");
		StartCoroutine (loadLevelAdd ("ui01_select_level", "ui03_endless"));
	}

	/// <summary>
	/// Waits half a second while the mask closes, then unloads the old scene, adds the new one, and
	/// plays the mask exit so the swap happens out of sight.
	/// </summary>
	IEnumerator loadLevelAdd(string levelName, string UnLevelName){
		yield return new WaitForSeconds(0.5f);
		if (UnLevelName != null)
		{
			SceneManager.UnloadSceneAsync (UnLevelName);
		}
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);

		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_quit");
	}
}
