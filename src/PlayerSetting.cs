/*
 * Holds the persistent player profile: coins, god HP, level and experience, six equipped character
 * IDs and nine character levels. Awake loads it from PlayerPrefs and then additively loads the
 * level-select scene. Coin changes go through UpdateCoins, which refreshes the coin label and
 * writes coins, god HP, IDs and levels back. Character unlock and rank flags are written straight
 * to PlayerPrefs under "char_NN" keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerSetting : MonoBehaviour {
	public bool isDemo;
	public int godHp = 50;
	public int coinNum;
	public int[] charLevel;
	public string[] charID = new string[6];
	public int playerSchedule;
	public int playerLevel;
	public int playerCurExp;
	public int playerMaxExp;
	APCounter apCounter;
	public GameObject VFXAddCoins;

	// Use this for initialization
	void Awake () {
		apCounter = GetComponent<APCounter> ();
		LoadData ();
		// apCounter has to be fetched before LoadData, which writes its currentPower.
		SceneManager.LoadScene ("ui01_select_level", LoadSceneMode.Additive);
		UpdateCoins ();
		CheckPlayerSchedule ();
	}

	void Start(){
		UnlockBasicChar ();
	}
	// Update is called once per frame
	void Update () {
		// While key 1 is held, progress is reset on every frame.
		if (Input.GetKey ("1")) {
			DateReset ();
		}
		if (isDemo) {
			// Demo mode caps progress at 10.
			if (playerSchedule > 10) {
				playerSchedule = 10;
			}
		}
	}

	public void UpdateCoins(){
		transform.Find ("bg/txt_coin").GetComponent<Text> ().text = coinNum.ToString ();
		SaveData();
	}

	public void UpdateChar(int slogID, string ID ){
		// slogID is one-based, so slot 1 writes charID[0].
		charID [slogID - 1] = ID;
	}

	public void CheckPlayerSchedule(){
		playerSchedule = PlayerPrefs.GetInt ("playerSchedule");
		// A stored or missing value of 0 becomes 1, so progress never starts below 1.
		if (playerSchedule == 0) {
			playerSchedule += 1;
		}
	}

	public void DateReset(){
		PlayerPrefs.SetInt ("playerSchedule", 0);
		CheckPlayerSchedule ();
	}

	void LoadData(){
		coinNum = PlayerPrefs.GetInt("coins");
		// godHp falls back to its inspector value when nothing is saved, and level defaults to 1.
		godHp = PlayerPrefs.GetInt("godHp", godHp);
		playerLevel = PlayerPrefs.GetInt ("playerLevel", 1);
		playerCurExp = PlayerPrefs.GetInt ("playerCurExp");
		// Max exp grows by 30 per level, so level 1 needs 50 and level 3 needs 110.
		playerMaxExp = (50 + (playerLevel - 1) * 30);
		apCounter.currentPower = PlayerPrefs.GetInt ("playerAP");
		for (int i = 0; i < 6; i++) {
			string ID = PlayerPrefs.GetString("charID_" + i);
			// Empty saved IDs leave the existing entries in charID.
			if (ID != string.Empty) {
				charID [i] = ID;
			}
		}
		// charLevel is not allocated here, so it must already hold at least nine entries.
		for (int i = 0; i < 9; i++) {
			charLevel [i] = PlayerPrefs.GetInt ("charLevel_" + i);
		}
	}

	public void SaveData(){
		PlayerPrefs.SetInt("coins", coinNum);
		PlayerPrefs.SetInt("godHp", godHp);
		for (int i = 0; i < 6; i++) {
			PlayerPrefs.SetString("charID_" + i, charID[i]);
		}
		for (int i = 0; i < 9; i++) {
			PlayerPrefs.SetInt("charLevel_" + i, charLevel[i]);
		}
	}

	public void BtnAddCoin(){
		coinNum += 500;
		UpdateCoins ();
	}
	public void AddCoins(int coins){
		coinNum += coins;
		UpdateCoins ();
	}

	public void IAPAddCoins(int coins){
		coinNum += coins;
		UpdateCoins ();
		Instantiate (VFXAddCoins, new Vector3 (0, 0, 0), transform.rotation);
	}

	public void IAPMagePackageUnlock(){
		// Characters 18, 23 and 30 are each unlocked and have their stored rank raised by one.
		int rank = PlayerPrefs.GetInt ("char_" + 18.ToString("00") + "rank");
		int rank2 = PlayerPrefs.GetInt ("char_" + 23.ToString("00") + "rank");
		int rank3 = PlayerPrefs.GetInt ("char_" + 30.ToString("00") + "rank");

		PlayerPrefs.SetInt ("char_" + 18.ToString ("00") + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 23.ToString ("00") + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 30.ToString ("00") + "isUnlock", 1);

		PlayerPrefs.SetInt ("char_" + 18.ToString ("00") + "rank",rank + 1);
		PlayerPrefs.SetInt ("char_" + 23.ToString ("00") + "rank",rank2 + 1);
		PlayerPrefs.SetInt ("char_" + 30.ToString ("00") + "rank", rank3 + 1);
	}

	public void AddExp(int exp){
		playerCurExp += exp;
		// At most one level-up per call: at level 1 with 0 exp, adding 200 gives level 2 with 150
		// of 80.
		if (playerCurExp >= playerMaxExp) {
			playerCurExp -= playerMaxExp;
			playerLevel += 1;
			playerMaxExp = (50 + (playerLevel - 1) * 30);
		}
	}

	void UnlockBasicChar(){
		PlayerPrefs.SetInt ("char_" + 0.ToString ("00") + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 4.ToString ("00") + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 8.ToString ("00") + "isUnlock", 1);
		// Plain concatenation gives the same two-digit keys as ToString("00") for these values,
		// for example "char_12isUnlock".
		PlayerPrefs.SetInt ("char_" + 12 + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 16 + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 20 + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 24 + "isUnlock", 1);
		PlayerPrefs.SetInt ("char_" + 28 + "isUnlock", 1);
	}
}
