/*
 * Public methods that a cutscene calls step by step. They set all character animators walking or
 * idle, open the message box with dialogue from TextImporter, and close it again. They also show a
 * Next button whose name stores the next animator state, and end the story by masking the screen
 * and swapping curScene for the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryController : MonoBehaviour {
	public string curScene;
	public AudioClip SFXMsgBoxActive;
	public Animator[] chars;
	public Animator[] enemy;
	public GameObject btnNext;
	public Animator msgbox;
	TextImporter textImporter;
	// Use this for initialization
	void Start () {
		textImporter = GameObject.Find ("MainGame").GetComponent<TextImporter> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void CharAllMove(){
		foreach (Animator c in chars) {
			c.SetBool ("isMove", true);
		}
	}

	public void CharAllIdle (){
		foreach (Animator c in chars) {
			c.SetBool ("isMove", false);
		}
	}

	public void MsgBoxActive(int dialogueID){
		msgbox.Play ("msgbox_active");
		textImporter.StartUpdateText (dialogueID);
		GetComponent<AudioSource> ().PlayOneShot (SFXMsgBoxActive);
	}

	public void MsgBoxDisable(){
		btnNext.SetActive (false);
		msgbox.Play ("msg_disable");
	}

	public void StoryEnd(string SceneName){
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_active");
		StartCoroutine (loadLevelAdd (SceneName, curScene));
	}
	IEnumerator loadLevelAdd(string levelName, string UnLevelName){
		// The half-second wait lets the mask cover the screen before the scenes swap.
		yield return new WaitForSeconds(0.5f);
		if (UnLevelName != null) {
			SceneManager.UnloadSceneAsync (UnLevelName);
		}
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_quit");
	}

	public void BtnActive(string btnName){
		btnNext.SetActive (true);
		// The button's name is the state that BtnNext crossfades to, so it must match a state in
		// this object's Animator.
		btnNext.name = btnName;
		Debug.Log ("btn next active");
	}

	public void BtnNext(GameObject btn){
		Animator anim = GetComponent<Animator> ();
		// A 0.01 fade makes the switch almost instant.
		anim.CrossFade (btn.name, 0.01f);
	}
}
