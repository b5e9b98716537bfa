/*
 * Fills the level label, the "current/max" experience text and the experience bar once at start
 * from the shared PlayerSetting; nothing here refreshes them later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelController : MonoBehaviour {
	public Text txtPlayerLevel;
	public Text txtPlayerExp;
	public GameObject playerExpBar;
	PlayerSetting playerSetting;

	// Use this for initialization
	void Start () {
		playerSetting = GameObject.Find ("CanvasPlayerSetting").GetComponent<PlayerSetting> ();
		txtPlayerLevel.text = playerSetting.playerLevel.ToString();
		txtPlayerExp.text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
		// The float cast keeps the ratio fractional, so 20 of 80 exp scales the bar to 0.25 in x.
		playerExpBar.transform.localScale = new Vector3 ((float)playerSetting.playerCurExp / playerSetting.playerMaxExp, 1, 1);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
