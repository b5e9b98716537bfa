/*
 * Upgrade screen for nine characters. Pressing a character button selects it and shows its stats
 * from charDataList, scaled by level, together with its upgrade price. BtnUpdateOnPress spends
 * PlayerSetting coins to raise that character's level and god HP, then refreshes the screen and
 * saves. A level at or below 0 is raised to 1 and written back to PlayerSetting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterUpgradeController : MonoBehaviour {

	PlayerSetting playerSetting;

	public GameObject VFXNotEnoughCoins;
	public GameObject VFXUpgradeSpark; 

	public int selectedCharacterID;

	public Button[] btnChars;
	public Image iconChar;
	public Sprite[] iconC; 
	public Text[] txtCharLevel;
	public Text txtCharName; 
	public Text txtGodHp; 
	public Text txtAtk; 
	public Text txtAtkSpd; 
	public Text txtTargetCount; 
	public Text txtCritRate; 
	public Text txtCritDamage; 
	public Text txtUpgradePrice; 

	/// <summary>
	/// Copy of the first nine PlayerSetting levels, refreshed by UpdateCharLevel and read by
	/// UpdateCharInfo.
	/// </summary>
	private int[] charLevel = new int[9];
	/// <summary>
	/// Names are indexed by character ID.
	/// </summary>
	private string[] charName = new string[]{ "小白兵",   "火法嬲嬲", "冰法慘慘", "雷法MK", "暗魔幻幻", "箭手飛飛", "戰士笑笑", "刺客怕怕","拳王369"}; 
	private int upgradePrice;

	[System.Serializable]
	public class CharDataList{
		
		public int charAtk;
		public float charAtkSpd;
		public int targetCount;
		public int critRate;
		public int critDamage;

	}

	/// <summary>
	/// One entry per character ID; it needs an entry for every ID that can be selected.
	/// </summary>
	public CharDataList[] charDataList;

	// Use this for initialization
	void Start () {
		
		playerSetting = GameObject.Find ("CanvasPlayerSetting").GetComponent<PlayerSetting> ();
		selectedCharacterID = 0; 
		iconChar.sprite = iconC [0];
		UpdateCharLevel ();
		UpdateCharInfo (selectedCharacterID);

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void BtnCharOnPress(int ID){

		foreach (Button dummyBtns in btnChars) {
			dummyBtns.interactable = true; 
		}

		btnChars [ID].interactable = false; 

		iconChar.sprite = iconC [ID];
		selectedCharacterID = ID;
		UpdateCharInfo (ID);

		// Requires a PasswordController on the same object and passes it the selected ID.
		GetComponent <PasswordController>().InputPassword (ID);


	}

	void UpdateCharLevel(){
		
		for(int i=0 ; i<9 ; i ++){
			charLevel [i] = playerSetting.charLevel [i];
			if (charLevel [i] <= 0) {
				playerSetting.charLevel [i] = 1;
				charLevel [i] = 1;
			}
			txtCharLevel[i].text = "lv." + charLevel [i] ; 
		}
		

	}

	void UpdateCharInfo(int id){

		txtCharName.text = charName[id]+" LV" + charLevel [id];
		
		// Attack grows 10% per level above 1: a base of 20 at level 3 shows 24.
		txtAtk.text = (charDataList [id].charAtk * (1 + ((charLevel[id] - 1) * 0.1f))).ToString ("");
		txtAtkSpd.text = charDataList [id].charAtkSpd.ToString ();
		txtTargetCount.text = charDataList [id].targetCount.ToString (); 
		txtCritRate.text = charDataList [id].critRate + "%";
		txtCritDamage.text = charDataList [id].critDamage.ToString ();


		// The price is 100 plus 10 per level above 1, or 50 plus 10 for character 0, so level 3
		// costs 120, or 70 for character 0.
		upgradePrice = 100 + ((charLevel [id] - 1) * 10);

		if (id == 0) {
			upgradePrice = 50 + ((charLevel [id] - 1) * 10);
		}

		txtUpgradePrice.text = "x "+ upgradePrice;


        Debug.Log("char info update");
        iconChar.gameObject.GetComponent<Animator>().Play("god_active",0);
    }

	public void BtnUpdateOnPress(){

		if (playerSetting.coinNum >= upgradePrice) {

			playerSetting.coinNum -= upgradePrice;
			playerSetting.UpdateCoins ();
			// The level is raised before UpdateCharLevel copies it, so UpdateCharInfo shows the
			// new stats and the next price.
			playerSetting.charLevel [selectedCharacterID]++;
			Instantiate (VFXUpgradeSpark, new Vector3 (0, 0, 0), transform.rotation);

			UpdateHp ();

			UpdateCharLevel ();

			UpdateCharInfo (selectedCharacterID);

			playerSetting.SaveData ();




		} else {
			Instantiate (VFXNotEnoughCoins,new Vector3(0,0,0), transform.rotation);
		}


	}

	public void UpdateHp(){
		
		// Character 0 adds 5 god HP per upgrade; every other character adds 1.
		if (selectedCharacterID == 0) {
			 
			playerSetting.godHp += 5;

		} else {

			playerSetting.godHp ++; 
			
		}
		txtGodHp.text = "血量 " + playerSetting.godHp; 
	}

}
