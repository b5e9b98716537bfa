/*
 * Builds a numeric gift code one digit at a time from keypad presses and checks the collected
 * string against a fixed table of codes after every press. A matching code gives a one-time
 * reward. The reward is either faith coins, added through the PlayerSetting component found in
 * Start, or a hero unlock plus one rank, written straight to PlayerPrefs. Each redemption is
 * remembered under the key "gift" followed by the code, so typing that code again finds 1 and
 * gives nothing. Every grant goes through ShowMsgbox, which plays a sound and shows the gift box
 * with the reward text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordController : MonoBehaviour {

	/// <summary>
	/// Digits typed so far. A match does not clear it, so after a grant the player presses 0 before
	/// typing the next code. Because 0 is the reset key, no code in CheckPassword contains the
	/// digit 0.
	/// </summary>
	public string passwordSlog;
	/// <summary>
	/// ShowMsgbox activates and animates this box, so it needs an Animator and a child at
	/// msg_box/text that holds a Text component.
	/// </summary>
	public GameObject msgboxGetGift;
	/// <summary>
	/// Played once per grant through the AudioSource on the object named MainGame.
	/// </summary>
	public AudioClip VFXGetGift;

	/// <summary>
	/// Coin codes call AddCoins on this, so Start must have run before any coin code is entered.
	/// </summary>
	PlayerSetting playerSetting;

	// Use this for initialization
	void Start () {
		// Looked up by object name, so the scene must hold an active object called
		// CanvasPlayerSetting that carries PlayerSetting.
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// ID is the pressed key. 0 empties the buffer, and any other value is appended as its decimal
	/// text; for example, "12" plus ID 3 gives "123". The buffer is checked after each press, so a
	/// code matches the moment its last digit lands.
	/// </summary>
	public void InputPassword (int ID) {

		if (ID == 0) {passwordSlog = "";}
		else {passwordSlog = passwordSlog + ID;}

		// Also runs after a reset, where the empty string matches no case and nothing happens.
		CheckPassword ();
	}

	/// <summary>
	/// The whole buffer must equal a code exactly, so "1234" or "123456" matches nothing even
	/// though "12345" is a code. Each coin case reads its own flag, grants the coins, shows the
	/// message, and only then sets the flag to 1.
	/// </summary>
	void CheckPassword () {
		
		// A string switch compares ordinally, so only the exact digit sequence selects a case.
		switch (passwordSlog) {

		case "12345":	// 遊戲中：獲得 信仰之力 x 100
			// PlayerPrefs.GetInt returns 0 for a key never set, so an unused code passes this
			// check. Once the flag is 1, later matches fall through to break with no message.
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (100);
				ShowMsgbox ("得到 信仰之力 x 100");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// Gives the same 100 coins as 12345 but under its own flag key, so redeeming one of these
		// codes does not block the others.
		case "51348":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (100);
				ShowMsgbox ("得到 信仰之力 x 100");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "14756":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (100);
				ShowMsgbox ("得到 信仰之力 x 100");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// 500-coin tier: this code and the next five each give 500 once, each tracked by its own
		// flag.
		case "642187":	// 遊戲中：獲得 信仰之力 x 500
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (500);
				ShowMsgbox ("得到 信仰之力 x 500");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// The amount and the message text are written separately in every case, so they must be
		// changed together to stay in step.
		case "546872":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (500);
				ShowMsgbox ("得到 信仰之力 x 500");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "768431":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (500);
				ShowMsgbox ("得到 信仰之力 x 500");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "254678":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (500);
				ShowMsgbox ("得到 信仰之力 x 500");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "436158":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (500);
				ShowMsgbox ("得到 信仰之力 x 500");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// 1000-coin tier: five codes, each redeemable once.
		case "645127":	// 遊戲中：獲得 信仰之力 x 1000
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (1000);
				ShowMsgbox ("得到 信仰之力 x 1000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "874512":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (1000);
				ShowMsgbox ("得到 信仰之力 x 1000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "641254":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (1000);
				ShowMsgbox ("得到 信仰之力 x 1000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "857421":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (1000);
				ShowMsgbox ("得到 信仰之力 x 1000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "125874":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (1000);
				ShowMsgbox ("得到 信仰之力 x 1000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// 2000-coin tier: five codes of seven digits, each redeemable once.
		case "1364587":	//	遊戲中：獲得 信仰之力 x 2000
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (2000);
				ShowMsgbox ("得到 信仰之力 x 2000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "4512647":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (2000);
				ShowMsgbox ("得到 信仰之力 x 2000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "6451254":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (2000);
				ShowMsgbox ("得到 信仰之力 x 2000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "1546487":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (2000);
				ShowMsgbox ("得到 信仰之力 x 2000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "6125487":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (2000);
				ShowMsgbox ("得到 信仰之力 x 2000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// 5000-coin tier: five codes of eight digits, each redeemable once.
		case "51248764":	//	遊戲中：獲得 信仰之力 x 5000
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (5000);
				ShowMsgbox ("得到 信仰之力 x 5000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "13654875":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (5000);
				ShowMsgbox ("得到 信仰之力 x 5000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "52168742":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (5000);
				ShowMsgbox ("得到 信仰之力 x 5000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "36521478":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (5000);
				ShowMsgbox ("得到 信仰之力 x 5000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "78654132":	//	十選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				playerSetting.AddCoins (5000);
				ShowMsgbox ("得到 信仰之力 x 5000");
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "24876457":
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 遊俠");
				PlayerPrefs.SetInt ("char_01isUnlock", 1);
				PlayerPrefs.SetInt ("char_01rank", PlayerPrefs.GetInt ("char_01rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// Hero codes set char_NNisUnlock to 1 and raise char_NNrank by one from its stored value.
		// A hero with no stored rank reads as 0 and goes to 1, and one at rank 2 goes to 3. The
		// flag then stops a second raise from the same code.
		case "32456785":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				// The message only touches sound and UI, so showing it before the PlayerPrefs
				// writes does not change what gets stored.
				ShowMsgbox ("得到 力威船長");
				PlayerPrefs.SetInt ("char_02isUnlock", 1);
				// The rank is read and written back under the same key in one statement, so the
				// new value is always the stored value plus one.
				PlayerPrefs.SetInt ("char_02rank", PlayerPrefs.GetInt ("char_02rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "15487654":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 風魔小太郎");
				PlayerPrefs.SetInt ("char_03isUnlock", 1);
				PlayerPrefs.SetInt ("char_03rank", PlayerPrefs.GetInt ("char_03rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// The hero number in the keys is fixed per case, so a code's hero changes only by editing
		// both of its char_ keys together.
		case "54521478":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 黑化警察");
				PlayerPrefs.SetInt ("char_05isUnlock", 1);
				PlayerPrefs.SetInt ("char_05rank", PlayerPrefs.GetInt ("char_05rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "62548741":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 鷹之刺客");
				PlayerPrefs.SetInt ("char_06isUnlock", 1);
				PlayerPrefs.SetInt ("char_06rank", PlayerPrefs.GetInt ("char_06rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "64125487":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 易大叔");
				PlayerPrefs.SetInt ("char_07isUnlock", 1);
				PlayerPrefs.SetInt ("char_07rank", PlayerPrefs.GetInt ("char_07rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "16487832":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 吸血鬼");
				PlayerPrefs.SetInt ("char_09isUnlock", 1);
				PlayerPrefs.SetInt ("char_09rank", PlayerPrefs.GetInt ("char_09rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "12124578":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 魔獸");
				PlayerPrefs.SetInt ("char_10isUnlock", 1);
				PlayerPrefs.SetInt ("char_10rank", PlayerPrefs.GetInt ("char_10rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "24545414":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 不死泥怪");
				PlayerPrefs.SetInt ("char_11isUnlock", 1);
				PlayerPrefs.SetInt ("char_11rank", PlayerPrefs.GetInt ("char_11rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// Same unlock-and-rank pattern, keyed to hero 13.
		case "64215464":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 機械人");
				PlayerPrefs.SetInt ("char_13isUnlock", 1);
				PlayerPrefs.SetInt ("char_13rank", PlayerPrefs.GetInt ("char_13rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "12587458":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 魔牛戰士");
				PlayerPrefs.SetInt ("char_14isUnlock", 1);
				PlayerPrefs.SetInt ("char_14rank", PlayerPrefs.GetInt ("char_14rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "46783745":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 火爆拳士");
				PlayerPrefs.SetInt ("char_15isUnlock", 1);
				PlayerPrefs.SetInt ("char_15rank", PlayerPrefs.GetInt ("char_15rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "18642457":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 高級火法");
				PlayerPrefs.SetInt ("char_17isUnlock", 1);
				PlayerPrefs.SetInt ("char_17rank", PlayerPrefs.GetInt ("char_17rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "32456484":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 火神");
				PlayerPrefs.SetInt ("char_18isUnlock", 1);
				PlayerPrefs.SetInt ("char_18rank", PlayerPrefs.GetInt ("char_18rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// Same unlock-and-rank pattern, keyed to hero 19.
		case "13131313":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 火狗");
				PlayerPrefs.SetInt ("char_19isUnlock", 1);
				PlayerPrefs.SetInt ("char_19rank", PlayerPrefs.GetInt ("char_19rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "13654878":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 高級冰法");
				PlayerPrefs.SetInt ("char_21isUnlock", 1);
				PlayerPrefs.SetInt ("char_21rank", PlayerPrefs.GetInt ("char_21rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "15151548":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 北極佬");
				PlayerPrefs.SetInt ("char_22isUnlock", 1);
				PlayerPrefs.SetInt ("char_22rank", PlayerPrefs.GetInt ("char_22rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "15648745":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 魔雪");
				PlayerPrefs.SetInt ("char_23isUnlock", 1);
				PlayerPrefs.SetInt ("char_23rank", PlayerPrefs.GetInt ("char_23rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "13645454":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 海賊");
				PlayerPrefs.SetInt ("char_25isUnlock", 1);
				PlayerPrefs.SetInt ("char_25rank", PlayerPrefs.GetInt ("char_25rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		case "15348756":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 亡靈戰士");
				PlayerPrefs.SetInt ("char_26isUnlock", 1);
				PlayerPrefs.SetInt ("char_26rank", PlayerPrefs.GetInt ("char_26rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;

		// Same unlock-and-rank pattern, keyed to hero 27 and guarded by its own flag.
		case "64873154":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 戰神");
				PlayerPrefs.SetInt ("char_27isUnlock", 1);
				PlayerPrefs.SetInt ("char_27rank", PlayerPrefs.GetInt ("char_27rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;
		case "14147874":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 雷神學徒");
				PlayerPrefs.SetInt ("char_29isUnlock", 1);
				PlayerPrefs.SetInt ("char_29rank", PlayerPrefs.GetInt ("char_29rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;
		case "25487854":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 雷魔士");
				PlayerPrefs.SetInt ("char_30isUnlock", 1);
				PlayerPrefs.SetInt ("char_30rank", PlayerPrefs.GetInt ("char_30rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;
		// Last hero code. Any other string, including codes already redeemed, leaves PlayerPrefs
		// untouched.
		case "54875421":	// 一選一
			if (PlayerPrefs.GetInt ("gift" + passwordSlog) == 0){
				ShowMsgbox ("得到 高級雷法");
				PlayerPrefs.SetInt ("char_31isUnlock", 1);
				PlayerPrefs.SetInt ("char_31rank", PlayerPrefs.GetInt ("char_31rank") + 1);
				PlayerPrefs.SetInt ("gift" + passwordSlog, 1);
			}
			break;
		}
	}

	/// <summary>
	/// Plays the sound first, then activates the box before calling Play, because an inactive
	/// object's Animator does not run. Finally it writes msg into the box's Text. The MainGame
	/// object is looked up again on every call, so it must exist whenever a code matches.
	/// </summary>
	void ShowMsgbox (string msg) {
		GameObject.Find("MainGame").GetComponent<AudioSource>().PlayOneShot(VFXGetGift);
		msgboxGetGift.SetActive (true);
		msgboxGetGift.GetComponent<Animator>().Play("canvasGetGift_active");
		msgboxGetGift.transform.Find("msg_box/text").GetComponent<Text>().text = msg;
	}
}
