/*
 * Shows the results of a finished run and applies its rewards. When the screen starts, it reads
 * the run from MainGame and the player's totals from PlayerSetting, formats them, and makes the ad
 * button clickable only if an ad is ready. Button handlers add coins and experience through
 * PlayerSetting. Adding coins also writes level, experience and coins to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CanvasResult : MonoBehaviour {
	// 物件
	private PlayerSetting playerSetting;
	private MainGame maingame;
	/// <summary>
	/// isXPBarUpdate is set only by UpdateExp and is never cleared, so the bar is redrawn on every
	/// frame after that.
	/// </summary>
	private bool isXPBarUpdate;
	// 介面物件
	public GameObject XPBar;
	public Text txtTopBarExp;
	public Text txtTopBarLevel;
	public Text txtTopBarCoins;
	private Text txtTime;
	private Text txtHPRemain;
	public Text txtExp;
	public Text txtCoins;
	public int resultCoins;

	/// <summary>
	/// Example: gameTime 125 gives "02m05s". playerCurHp 30 of 40 gives 30/40*100, shown as "75.00%".
	/// </summary>
	void Start () {
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
		txtTime = transform.Find("result_bg/txt_time").GetComponent<Text>();
		txtHPRemain = transform.Find("result_bg/txt_hp_remain").GetComponent<Text>();
		txtTime.text = Mathf.Floor(maingame.gameTime / 60).ToString("00") + "m" + Mathf.Floor(maingame.gameTime % 60).ToString("00") + "s";
		txtHPRemain.text = ((float)maingame.playerCurHp / maingame.playerMaxHP * 100).ToString("00.00") + "%";
		resultCoins = maingame.GetPlasticCoins + maingame.rewardCoins;
		txtExp.text = "x " + maingame.levelExp;
		txtCoins.text = "x " + resultCoins;
		txtTopBarLevel.text = playerSetting.playerLevel.ToString();
		txtTopBarExp.text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
		txtTopBarCoins.text = playerSetting.coinNum.ToString();
		XPBar.transform.localScale = new Vector3 (playerSetting.playerCurExp * 1.0f / playerSetting.playerMaxExp, 1, 1);
		if (Advertisement.IsReady ()) {
			GameObject.Find("btn_AD").GetComponent<Button>().interactable = true;
		} else {
			GameObject.Find("btn_AD").GetComponent<Button>().interactable = false;
		}
	}

	// Update is called once per frame
	/// <summary>
	/// The bar width is playerCurExp/playerMaxExp, so 50 of 200 gives an X scale of 0.25.
	/// </summary>
	void Update () {
		if (isXPBarUpdate) {
			Vector3 exp_bar_scale = new Vector3 (playerSetting.playerCurExp * 1.0f / playerSetting.playerMaxExp, 1, 1);
			Debug.Log ("exp_bar_scale = " + exp_bar_scale);
			XPBar.transform.localScale = exp_bar_scale;
		}
	}

	// 按鈕點擊方法
	public void DoubleCoins () {
		txtCoins.text = "x " + resultCoins * 2;
		UpdateCoins();
	}

	/// <summary>
	/// UpdateCoins takes its amount from MainGame again, not from resultCoins or the doubled text. Each
	/// call adds that amount again and then saves. Experience added by UpdateExp reaches PlayerPrefs
	/// only when SaveDate runs afterwards.
	/// </summary>
	public void UpdateCoins () {
		PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		playerSetting.AddCoins(maingame.GetPlasticCoins + maingame.rewardCoins);
		txtTopBarCoins.text = playerSetting.coinNum.ToString();
		SaveDate();
	}

	public void UpdateExp () {
		PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		MainGame maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
		playerSetting.AddExp(maingame.levelExp);
		txtTopBarExp.text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
		txtTopBarLevel.text = playerSetting.playerLevel.ToString();
		isXPBarUpdate = true;
	}

	public void SaveDate () {
		PlayerPrefs.SetInt("playerLevel", playerSetting.playerLevel);
		PlayerPrefs.SetInt("playerCurExp", playerSetting.playerCurExp);
		PlayerPrefs.SetInt("coins", playerSetting.coinNum);
	}

	public void PlaySFX (AudioClip SFX) {
		GetComponent<AudioSource>().PlayOneShot(SFX);
	}
}
