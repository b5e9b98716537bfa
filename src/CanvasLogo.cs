/*
 * Leaves the logo screen with a single-scene load. The animation end event names the next scene,
 * and skip always goes to the title screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasLogo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void AnimationEnd (string sceneName){

		SceneManager.LoadScene(sceneName);
	}

	public void BtnSkipOnPress () {

		SceneManager.LoadScene("ui00_title_screen");
	}
}
