/*
 * Drives the character select screen. It shows six equipped slots taken from the shared
 * PlayerSetting object, marks each character card as used or locked, equips the card centred by
 * the ScrollRectSnap on MainGame into the chosen slot, and buys level upgrades with coins. Start
 * reads the unlock flags before refreshing the cards, because UpdateState paints from isLock.
 * Handlers that change PlayerSetting save it before they return. The back button saves, fades the
 * CanvasMask and swaps this scene for the level select scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterSelectController : MonoBehaviour {

	/// <summary>
	/// Found by name in Start. Every handler reads and writes levels, coins, god HP and equipped
	/// IDs through it, so a handler that runs before Start hits a null reference.
	/// </summary>
	PlayerSetting playerSetting;
	Animator anim;
	/// <summary>
	/// Equip slot index parsed from the pressed slot button's name in BtnSlogPress. BtnCharEquip
	/// uses it, and it stays 0 until a slot has been pressed.
	/// </summary>
	int btnSelectedID;

	/// <summary>
	/// Parent of the upgrade buttons. Each child is named by a character index such as "0", and
	/// that name indexes playerSetting.charLevel.
	/// </summary>
	public GameObject dummyBtnUpgrades;
	public Text txtGodHp;

	public Button[] btnSlog;

	public GameObject panelChar;

	public Sprite[] iconRares;
	public Image rare;
	public Text txtCharSkillInfo;
	public Text txtCharDPS;
	public Text txtCharLevel;

	/// <summary>
	/// Made active for one second after each purchase by BtnLockCounter.
	/// </summary>
	public GameObject btnLock;

	public GameObject VFXUpgradeSpark;
	public GameObject VFXUpgradeSpark2;

	/// <summary>
	/// Prefab that must carry a CoinAutoMove component; CreateCoinCounter spawns six of them per
	/// upgrade.
	/// </summary>
	public GameObject coin;

	// Use this for initialization
	void Start () {
		
		anim = GetComponent<Animator> ();
		playerSetting = GameObject.Find ("CanvasPlayerSetting").GetComponent<PlayerSetting> ();

		// Unlock flags must be set before UpdateCharacter calls UpdateState, since UpdateState
		// paints the locked look from isLock.
		CheckCharacterUnlock ();
		UpdateCharacter ();

		//update hp
		if (playerSetting.godHp == 0) {
			// A god HP of 0 is treated as unset and replaced with 50. Start does not save this
			// value; it is only saved by a later SaveData call.
			playerSetting.godHp = 50;
		}
		txtGodHp.text = "血量 " + playerSetting.godHp;

		// Update all upgrades
		foreach (Transform dummyBtnUpgrade in dummyBtnUpgrades.transform) {
			// The child's name is parsed as the character index, so a non-numeric name throws a
			// FormatException.
			int charLevel = playerSetting.charLevel [int.Parse( dummyBtnUpgrade.name) ];
			int price;
			// Uses the same formula as BtnCharUpgrade: character 0 costs 50 plus 10 per level and
			// the others 250 plus 10 per level, so button "2" at level 3 costs 280.
			if (dummyBtnUpgrade.name == "0") {
				price = 50 + charLevel * 10; 
			} else {
				price = 250 + charLevel * 10; 
			}
			dummyBtnUpgrade.transform.Find ("txt_price").GetComponent<Text> ().text = price.ToString ();
			// The bonus shows 5% per level. From level 200 (1000%) it displays +999% and the
			// button is disabled.
			if (charLevel * 5 < 999) {
				dummyBtnUpgrade.transform.Find ("txt_add").GetComponent<Text> ().text = "+" + charLevel * 5 + "%";
			} else {
				dummyBtnUpgrade.transform.Find ("txt_add").GetComponent<Text> ().text = "+999%";
				dummyBtnUpgrade.GetComponent<Button> ().interactable = false;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Polled every frame so the equip button follows whichever card the scroll snap currently
		// centres.
		CheckEquipEnabled ();
	}

	#region / Mode2: 裝備 /////////////////////////////////////////

	/// <summary>
	/// Resets every slot first so that only the pressed slot is highlighted and non-interactable.
	/// It then records the slot index from the object's name and plays the mode2 entry animations
	/// on both canvases.
	/// </summary>
	public void BtnSlogPress(GameObject slog){

		foreach (Button dummyslog in btnSlog) {
			dummyslog.interactable = true; 
			dummyslog.transform.Find ("select_light").GetComponent<Image> ().enabled = false;
		}
		slog.GetComponent<Button> ().interactable = false; 
		slog.transform.Find ("select_light").GetComponent<Image> ().enabled = true;

		btnSelectedID = int.Parse (slog.name); 

		playerSetting.GetComponent<Animator> ().Play ("canvasPlayerSetting_mode2_active");
		anim.Play ("canvasCharacterSelect_mode2_active");

		Debug.Log ("press slog" + slog.name); 
	}

	/// <summary>
	/// Clears every slot highlight and plays the mode2 exit animations. btnSelectedID keeps its
	/// last value.
	/// </summary>
	public void BtnMode2BackOnPress(){

		foreach (Button dummyslog in btnSlog) {
			dummyslog.interactable = true; 
			dummyslog.transform.Find ("select_light").GetComponent<Image> ().enabled = false;
		}

		playerSetting.GetComponent<Animator> ().Play ("canvasPlayerSetting_mode2_quit");
		anim.Play ("canvasCharacterSelect_mode2_quit");

		Debug.Log ("press back2"); 
	}

	#endregion ///////////////////////////////////////////
	#region / 顯示角色資訊 ////////////////////////////////////

	public void UpdateCharRare(int rareID){

		// rareID must lie within iconRares, or the array access throws.
		rare.sprite = iconRares [rareID]; 

	}

	public void UpdateCharSkillInfo(string text){

		txtCharSkillInfo.text = text; 
	}

	public void UpdateCharDPS(string name, float dps, int level){

		// For name "A", dps 40 and level 4, the labels show "A (戰力+40 %)" and "等級 4".
		txtCharDPS.text = name + " (戰力+" + dps.ToString()+" %)"; 
		txtCharLevel.text = "等級 " + level.ToString ();

	}

	#endregion ///////////////////////////////////////////
	#region / Open Character ////////////////////////////////////

	/// <summary>
	/// A card is locked when its saved isUnlock flag is 0, which is also what a missing key
	/// returns, unless it is marked isFirstChar. This method only sets the flags, so UpdateState
	/// must run afterwards to show them.
	/// </summary>
	public void CheckCharacterUnlock(){

		foreach (Transform dummySlog in panelChar.transform) {

			int dummySlogIndex = dummySlog.GetComponent<CharInfo> ().charSlogID;

			int unlockFlag = PlayerPrefs.GetInt ("char_" + dummySlogIndex.ToString("00") + "isUnlock");

			if ( unlockFlag == 0 && dummySlog.GetComponent<CharInfo>().isFirstChar == false) {

				dummySlog.GetComponent<CharInfo> ().isLock = true;
 
			} else {
				dummySlog.GetComponent<CharInfo> ().isLock = false;
				Debug.Log ("char isunlock : " + dummySlog.GetComponent<CharInfo> ().charSlogID.ToString("00"));
			}

		}

	}

	#endregion
	#region / Character update and equip ////////////////////////////////////

	/// <summary>
	/// Clears isUsed on every card, loads the six equipped sprites from Resources by ID, marks the
	/// six equipped cards as used, then repaints all cards. Each charID entry must match a card
	/// object's name, or Find returns null and the following GetComponent call throws.
	/// </summary>
	public void UpdateCharacter(){

		foreach (Transform dummySlog in transform.Find("bg_all/Panel/PanelChar") ) {
			dummySlog.GetComponent<CharInfo> ().isUsed = false; 
		}

		Sprite character1 = Resources.Load<Sprite> ("Character/Textures/T_" + playerSetting.charID [0]);
		Sprite character2 = Resources.Load<Sprite> ("Character/Textures/T_" + playerSetting.charID [1]);
		Sprite character3 = Resources.Load<Sprite> ("Character/Textures/T_" + playerSetting.charID [2]);
		Sprite character4 = Resources.Load<Sprite> ("Character/Textures/T_" + playerSetting.charID [3]);
		Sprite character5 = Resources.Load<Sprite> ("Character/Textures/T_" + playerSetting.charID [4]);
		Sprite character6 = Resources.Load<Sprite> ("Character/Textures/T_" + playerSetting.charID [5]);
		transform.Find ("bg_all/01/icon_character").GetComponent<Image> ().sprite = character1; 
		transform.Find ("bg_all/02/icon_character").GetComponent<Image> ().sprite = character2; 
		transform.Find ("bg_all/03/icon_character").GetComponent<Image> ().sprite = character3; 
		transform.Find ("bg_all/04/icon_character").GetComponent<Image> ().sprite = character4; 
		transform.Find ("bg_all/05/icon_character").GetComponent<Image> ().sprite = character5; 
		transform.Find ("bg_all/06/icon_character").GetComponent<Image> ().sprite = character6; 

		transform.Find ("bg_all/Panel/PanelChar/" + playerSetting.charID[0]).GetComponent<CharInfo> ().isUsed = true;
		transform.Find ("bg_all/Panel/PanelChar/" + playerSetting.charID[1]).GetComponent<CharInfo> ().isUsed = true;
		transform.Find ("bg_all/Panel/PanelChar/" + playerSetting.charID[2]).GetComponent<CharInfo> ().isUsed = true;
		transform.Find ("bg_all/Panel/PanelChar/" + playerSetting.charID[3]).GetComponent<CharInfo> ().isUsed = true;
		transform.Find ("bg_all/Panel/PanelChar/" + playerSetting.charID[4]).GetComponent<CharInfo> ().isUsed = true;
		transform.Find ("bg_all/Panel/PanelChar/" + playerSetting.charID[5]).GetComponent<CharInfo> ().isUsed = true;

		foreach (Transform dummySlog in transform.Find ("bg_all/Panel/PanelChar") ) {
			dummySlog.GetComponent<CharInfo> ().UpdateState(); 
		}

	}

	/// <summary>
	/// Equip is allowed only when the centred card is neither equipped nor locked. miniButtonNum
	/// indexes the snap component's bttn array.
	/// </summary>
	public void CheckEquipEnabled(){

		int miniButtonNum = GameObject.Find ("MainGame").GetComponent<ScrollRectSnap> ().miniButtonNum;
		if (GameObject.Find ("MainGame").GetComponent<ScrollRectSnap> ().bttn[miniButtonNum].GetComponent<CharInfo>().isUsed || GameObject.Find ("MainGame").GetComponent<ScrollRectSnap> ().bttn[miniButtonNum].GetComponent<CharInfo>().isLock ) {
			transform.Find ("bg_all/btn_equip").GetComponent<Button> ().interactable = false;
		} else {
			transform.Find ("bg_all/btn_equip").GetComponent<Button> ().interactable = true;
		}

	}

	/// <summary>
	/// Stores the centred card's object name into the slot chosen in BtnSlogPress, then refreshes
	/// the cards and saves.
	/// </summary>
	public void BtnCharEquip(){

		int miniButtonNum = GameObject.Find ("MainGame").GetComponent<ScrollRectSnap> ().miniButtonNum; 
		string charSlogID = GameObject.Find ("MainGame").GetComponent<ScrollRectSnap> ().bttn [miniButtonNum].name; 
		playerSetting.UpdateChar (btnSelectedID, charSlogID);
		Debug.Log (btnSelectedID + ", " + charSlogID);

		UpdateCharacter ();
		playerSetting.SaveData (); 
	}

	public void BtnBack1OnPress(){
		// Saves before leaving, then starts the mask animation and the coroutine that swaps the
		// scenes.
		playerSetting.SaveData ();

		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_active");
		StartCoroutine(loadLevelAdd ("ui01_select_level", "ui02_character_select"));
	}

	/// <summary>
	/// Waits 0.5 s while the mask animation plays, unloads the named scene if a name is given,
	/// additively loads the next scene, then plays the mask exit animation.
	/// </summary>
	IEnumerator loadLevelAdd( string levelName, string UnLevelName){
		yield return new WaitForSeconds (0.5f);
		if (UnLevelName != null) {
			SceneManager.UnloadSceneAsync (UnLevelName);
		}
		SceneManager.LoadScene (levelName, LoadSceneMode.Additive);

		GameObject.Find ("CanvasMask").GetComponent<Animator> ().Play ("canvasMask_quit");

	}

	#endregion ///////////////////////////////////////////////
	#region / Upgrade ////////////////////////////////////////////

	public void BtnCharUpgrade(GameObject btnUpgrage){


		int charLevel = playerSetting.charLevel [int.Parse( btnUpgrage.name) ];

		int price;
		// The price is based on the level before this purchase. If there are too few coins,
		// nothing changes.
		if (btnUpgrage.name == "0") {
			price = 50 + charLevel * 10; 
		} else {
			price = 250 + charLevel * 10; 
		}

		if(playerSetting.coinNum >= price ){

			playerSetting.coinNum -= price;
			playerSetting.UpdateCoins ();

			// The level is raised first so that the price and bonus labels show the next upgrade,
			// using the same +999% cap as Start.
			playerSetting.charLevel [ int.Parse( btnUpgrage.name) ] ++;
			charLevel = playerSetting.charLevel [int.Parse( btnUpgrage.name) ];
			if (btnUpgrage.name == "0") {
				price = 50 + charLevel * 10; 
			} else {
				price = 250 + charLevel * 10; 
			}
			btnUpgrage.transform.Find ("txt_price").GetComponent<Text> ().text = price.ToString ();
			if (charLevel * 5 < 999) {
				btnUpgrage.transform.Find ("txt_add").GetComponent<Text> ().text = "+" + charLevel * 5 + "%";
			} else {
				btnUpgrage.transform.Find ("txt_add").GetComponent<Text> ().text = "+999%";
				btnUpgrage.GetComponent<Button> ().interactable = false;
			}

			StartCoroutine (BtnLockCounter ());

			// Character 0 adds 5 god HP and spawns the second spark effect; any other character
			// adds 1 HP.
			if (btnUpgrage.name == "0") {
				playerSetting.godHp += 5;
				Instantiate (VFXUpgradeSpark2, btnUpgrage.transform.position, btnUpgrage.transform.rotation);
			} else {
				playerSetting.godHp ++;
				Instantiate (VFXUpgradeSpark, btnUpgrage.transform.position, btnUpgrage.transform.rotation);
			}

			StartCoroutine (CreateCoinCounter(btnUpgrage.transform.position));

			txtGodHp.text = "血量 " + playerSetting.godHp;

			playerSetting.SaveData ();
			Debug.Log ("char" + btnUpgrage.name+ " upgrade!");

		}

	}
	/// <summary>
	/// Spawns six coins at coin_start_pos, 0.1 s apart, each flying to the upgrade button's
	/// position.
	/// </summary>
	IEnumerator CreateCoinCounter(Vector3 targetPos){
		yield return new WaitForSeconds (0);
		for( int i=0 ; i<6 ; i ++){
			GameObject coinsClone  = Instantiate(coin, GameObject.Find("coin_start_pos").transform.position, transform.rotation);
			coinsClone.GetComponent<CoinAutoMove> ().targetPos = targetPos;
			yield return new WaitForSeconds (0.1f);

		}

	}

	IEnumerator BtnLockCounter(){
		btnLock.SetActive (true);
		yield return new WaitForSeconds (1f);
		btnLock.SetActive (false);
	}

	#endregion ////////////////////////////////////////
	}
