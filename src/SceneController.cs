using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour {
	public int curStage;
	void Awake () {
		
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void EditScene(string loadSceneName, string unloadSceneName){
		if (loadSceneName != null) {
			SceneManager.LoadScene (loadSceneName, LoadSceneMode.Additive);
		}
		if (unloadSceneName != null) {
			SceneManager.UnloadSceneAsync(unloadSceneName);
		}
	}
}
