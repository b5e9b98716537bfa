/*
 * A chapter-select carousel with five stages per chapter. Start picks the chapter that holds the
 * player's progress. Each frame Update rebuilds every chapter's lock and stage state, snaps to the
 * nearest button after a drag, eases the panel toward the selection and refreshes the start
 * button. BtnStartGame spends AP and then, after a delay and a mask animation, swaps the
 * level-select scene for the chosen chapter's story or gameplay scene and records the stage on
 * SceneController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScrollRectSnapLevel : MonoBehaviour {
	public RectTransform panel;
	public Button[] bttn;
	public RectTransform center;
	CharacterSelectController charSelect;
	PlayerSetting playerSetting;
	public AudioClip SFXSwitch;
	public Button btnStartLevel;
	public GameObject VFXNotEnoughAP;

	private float[] distance;
	bool dragging;
	bool isSelectChapter;
	private int btnDistance;
	public int miniButtonNum;

	void Start () {
		playerSetting = GameObject.Find ("CanvasPlayerSetting").GetComponent<PlayerSetting> ();
		isSelectChapter = true;
		// Progress 1 to 5 selects index 1 and progress 6 selects index 2, so index 0 is never the
		// starting pick.
		if (playerSetting.playerSchedule % 5 == 0) {
			miniButtonNum = playerSetting.playerSchedule / 5;
		} else {
			miniButtonNum = playerSetting.playerSchedule / 5 + 1;
		}
		distance = new float[bttn.Length];

		btnDistance = (int) Mathf.Abs(bttn [0].GetComponent<RectTransform> ().anchoredPosition3D.x - bttn [1].GetComponent<RectTransform> ().anchoredPosition3D.x);
	}
	// Update is called once per frame
	void Update () {
		// Arrow presses can push the index past the end, so it is clamped here before anything
		// uses it.
		if (miniButtonNum >= bttn.Length) {
			miniButtonNum = bttn.Length - 1;
		}
		CheckLevelSchedule ();

		for (int i = 0; i < bttn.Length; i++) {
			distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);
		}

		float minDistance = Mathf.Min (distance);

		for (int a = 0; a < bttn.Length; a++) {
			// isSelectChapter is set at Start and by arrow presses and blocks this scan; StartDrag
			// and EndDrag clear it.
			if (minDistance == distance [a] && !isSelectChapter) {
				if (miniButtonNum != a) {
					GetComponent<AudioSource> ().PlayOneShot (SFXSwitch);
				}
				miniButtonNum = a;
			}
		}

		if (!dragging && miniButtonNum < bttn.Length) {
			// A negative index from arrow presses is raised to 0 here.
			if (miniButtonNum < 0) {
				miniButtonNum = 0;
			}
			if (miniButtonNum > bttn.Length) {
				miniButtonNum = bttn.Length;
			}
			LerpToBttn (miniButtonNum, miniButtonNum * -btnDistance - 128);
		}
		CheckLevel ();
	}

	void LerpToBttn(int chapterID, int position){
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * 10f);
		Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
	}

	public void StartDrag(){
		dragging = true;
		isSelectChapter = false;
	}

	public void EndDrag(){
		dragging = false;
		isSelectChapter = false;
	}

	public void CheckLevel(){
		// This label is parsed back as an integer in BtnStartGame, so it must hold only the cost.
		btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().text = bttn [miniButtonNum].GetComponent<LevelState> ().APCost.ToString();
		if (bttn[miniButtonNum].GetComponent<LevelState>().isLock){
			btnStartLevel.interactable = false;
			Color _color = btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().color;
			_color.a = 0.5f;
			btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().color = _color;
		}else {
			btnStartLevel.interactable = true;
			Color _color = btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().color;
			_color.a = 1f;
			btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().color = _color;
		}

		// Index 0 can never start, whatever its lock state.
		if (miniButtonNum == 0) {
			btnStartLevel.interactable = false;
			Color _color = btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().color;
			_color.a = 0.5f;
			btnStartLevel.transform.Find ("txt_AP_cost").GetComponent<Text> ().color = _color;
		}
	}

	public void BtnStartGame(){
		int curAP = GameObject.Find ("CanvasPlayerSetting").GetComponent<APCounter> ().currentPower;
		// The cost is read from the object named txt_AP_cost, the label that CheckLevel fills.
		int costAP = int.Parse (GameObject.Find ("txt_AP_cost").GetComponent<Text> ().text);
		if (costAP <= curAP) {
			GameObject.Find("CanvasPlayerSetting").GetComponent<Animator> ().Play("canvasPlayerSetting_AP_move");
			string sceneToLoad;
			// Stage 1 opens the chapter's story scene, and any other stage opens its gameplay
			// scene.
			if ( bttn[miniButtonNum].GetComponent<LevelState>().curStage == 1){
				sceneToLoad = bttn[miniButtonNum].GetComponent<LevelState>().StorySceneName;
			}else{
				sceneToLoad = bttn[miniButtonNum].GetComponent<LevelState>().SceneName;
			}
			int stageID = bttn[miniButtonNum].GetComponent<LevelState>().curStage;
			StartCoroutine(loadLevelAdd(sceneToLoad,"ui01_select_level", stageID));
			// AP is deducted and saved at once, while the scene swap still waits in the coroutine.
			GameObject.Find ("CanvasPlayerSetting").GetComponent<APCounter> ().currentPower -= costAP;
			GameObject.Find ("CanvasPlayerSetting").GetComponent<APCounter> ().SaveAPData ();
		} else {
			Instantiate (VFXNotEnoughAP, transform .position,transform.rotation);
		}
	}

	IEnumerator loadLevelAdd(string levelName, string UnLevelName, int stageID){
		// Waits one second, then mutes the menu audio and starts the mask. Scenes are swapped 0.5
		// seconds later, under the mask.
		yield return new WaitForSeconds(1f);
		GameObject.Find ("CanvasPlayerSetting").GetComponent<AudioSource> ().volume = 0;
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_active");
		yield return new WaitForSeconds(0.5f);
		if (UnLevelName != null) {
			SceneManager.UnloadSceneAsync (UnLevelName);
		}
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		// A stage of 0 leaves the earlier curStage in place.
		if (stageID != 0) {
			GameObject.Find ("CanvasPlayerSetting").GetComponent<SceneController> ().curStage = stageID;
		}
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_quit");
	}

	/// <summary>
	/// Every button is reset to locked at stage 0, and then chapters 0 to 8 are walked, which needs
	/// at least nine buttons. Each chapter with progress above i*5 is unlocked at stage 5. The
	/// first chapter that fails this gets stage progress%5, or 5 when that is 0, and the loop
	/// stops, so later chapters stay locked. With progress 7, chapters 0 and 1 are full, chapter 2
	/// is at stage 2 and the rest are locked.
	/// </summary>
	void CheckLevelSchedule(){
		foreach (Button bttns in bttn) {
			bttns.GetComponent<LevelState> ().isLock = true;
			bttns.GetComponent<LevelState> ().curStage = 0;
		}
		for (int i = 0; i < 9; i++) {
			bttn [i].GetComponent<LevelState> ().UpdateStageIcon ();
		}
		for (int i = 0; i < 9; i++) {
			if (playerSetting.playerSchedule > (i*5)) {
				bttn [i].GetComponent<LevelState> ().isLock = false;
				bttn [i].GetComponent<LevelState> ().curStage = 5;
				bttn [i].GetComponent<LevelState> ().UpdateStageIcon ();
			} else {
				bttn [i].GetComponent<LevelState> ().isLock = false;
				if (playerSetting.playerSchedule % 5 != 0) {
					bttn [i].GetComponent<LevelState> ().curStage = playerSetting.playerSchedule % 5;
				} else {
					bttn [i].GetComponent<LevelState> ().curStage = 5;
				}
				bttn [i].GetComponent<LevelState> ().UpdateStageIcon ();
				break;
			}
		}
	}

	public void BtnArrowOnPress(int step){
		isSelectChapter = true;
		// The index can step out of range here; Update clamps it on the next frame.
		miniButtonNum += step;
	}

	public void PlaySound(AudioClip SFX){
		GetComponent<AudioSource> ().PlayOneShot (SFX);
	}

	public void BtnShopOnPress(GameObject canvasShop){
		canvasShop.SetActive (true);
		canvasShop.GetComponent<Animator> ().Play ("canvasShop_active");
	}
}
