/*
 * Holds the state of one character card: its slot ID comes from its sibling order, and UpdateState
 * tints the card, sets its status text and reads the saved level to compute dps. Lock is painted
 * after used, so a card that is both used and locked shows the locked text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharInfo : MonoBehaviour {

	public int charSlogID; 
	public bool isFirstChar;
	public bool isUsed; 
	public bool isLock;

	public int rarely;
	public float dps; 

	public string charName;
	public int charLevel;
	public string skillInfo; 

	void Awake(){
		// Awake runs before Start, so CheckCharacterUnlock can read this ID. Reordering the cards
		// in the hierarchy changes their IDs and therefore which PlayerPrefs keys they read.
		charSlogID = transform.GetSiblingIndex (); 
	}
	// Use this for initialization
	void Start () {

		UpdateState (); 

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void UpdateState(){

		if (isUsed) {
			GetComponent<Image> ().color = new Color (0.2f, 0.2f, 0.2f);
			transform.Find ("text").GetComponent<Text> ().text = "已使用";
		} else {
			GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			transform.Find ("text").GetComponent<Text> ().text = " ";

		}

		if (isLock) {
			GetComponent<Image> ().color = new Color (0.2f, 0.2f, 0.2f);
			transform.Find ("text").GetComponent<Text> ().text = "未解鎖";

		}

		// The key is zero-padded: slot 3 reads "char_03rank". A missing key returns 0, which gives
		// dps 0, and level 4 gives dps 40.
		charLevel = PlayerPrefs.GetInt ("char_" + charSlogID.ToString("00") + "rank");
		dps = charLevel * 10;

	}
}
