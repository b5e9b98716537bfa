using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasPause : MonoBehaviour {
	private MainGame maingame;

	void Start () {
		maingame = GameObject.Find ("MainGame").GetComponent<MainGame> ();
		if (PlayerPrefs.GetInt ("sound") == 0) {
			GameObject btn_sound = GameObject.Find ("btn_sound_on");
			AudioListener.volume = 0;
			btn_sound.name = "btn_sound_off";
			btn_sound.transform.Find ("light").GetComponent<Image> ().enabled = false;
		} else {
			GameObject btn_sound = GameObject.Find ("btn_sound_on");
			AudioListener.volume = 1;
			btn_sound.name = "btn_sound_on";
			btn_sound.transform.Find ("light").GetComponent<Image> ().enabled = true;
		}
	}

	void Update () {
	}

	public void PauseStart () {
		GetComponent<Canvas> ().enabled = true;
		maingame.isPause = true;
		Time.timeScale = 0;
	}

	public void PauseEnd () {
		GetComponent<Canvas> ().enabled = false;
		maingame.isPause = false;
		Time.timeScale = 1;
	}

	public void BtnMenu (string curSceneName) {
		maingame.isPause = false;
		Time.timeScale = 1;
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_active");
		StartCoroutine (loadLevelAdd ("ui01_select_level", curSceneName));
	}

	IEnumerator loadLevelAdd (string levelName, string UnLevelName) {
		yield return new WaitForSeconds (0.5f);
		if (UnLevelName != null)
			SceneManager.UnloadSceneAsync (UnLevelName);
		SceneManager.LoadScene (levelName, LoadSceneMode.Additive);
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_quit");
	}

	public void BtnSoundOnPress (GameObject btn) {
		if (btn.name == "btn_sound_on") {
			AudioListener.volume = 0;
			PlayerPrefs.SetInt ("sound", 0);
			btn.name = "btn_sound_off";
			btn.transform.Find ("light").GetComponent<Image> ().enabled = false;
		} else {
			AudioListener.volume = 1;
			PlayerPrefs.SetInt ("sound", 1);
			btn.name = "btn_sound_on";
			btn.transform.Find ("light").GetComponent<Image> ().enabled = true;
		}
	}
}
