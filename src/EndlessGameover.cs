/*
 * On start, reads the wave reached from MainGame, stores it as endlessRecord in PlayerPrefs when
 * it beats the saved record (0 if none is stored), and shows it on the game-over text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessGameover : MonoBehaviour {

	void Start () {

        int waveRecord = GameObject.Find("MainGame").GetComponent<MainGame>().curWave;
		int gameRecord = PlayerPrefs.GetInt ("endlessRecord");
		Debug.Log ("waveRecord:" + waveRecord + ", gameRecord:" + gameRecord);

		if (waveRecord > gameRecord) {
			PlayerPrefs.SetInt ("endlessRecord", waveRecord);
		}
		transform.Find ("txt_gameover/txt_wave").GetComponent<Text>().text = "第 "+ waveRecord +" 層";


    }

	void Update () {

    }
}
