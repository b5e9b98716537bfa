/*
 * Clicking an empty slot spends 25 coins to spawn a character there, as long as the game is not
 * paused. The new character is named after the slot, whose name must parse as an integer player
 * ID. It is parented under Characters_dummy, the slot is hidden and a spawn effect plays. Without
 * enough coins a "no coins" animation plays.
 */
using UnityEngine;

public class PlayerSlogBuy : MonoBehaviour {
	public GameObject player;
	public GameObject VFXCreate;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void FixedUpdate () {

	}

	public void OnMouseDown(){
		MainGame maingame = GameObject.Find ("MainGame").GetComponent<MainGame>();
		if (!maingame.isPause) {
			if (maingame.coin >= 25) {
				GameObject newChar;
				newChar = Instantiate (player, transform.position, transform.rotation);
				newChar.GetComponent<PlayerController> ().playerID = int.Parse (name);
				newChar.name = name;
				newChar.transform.parent = GameObject.Find ("Characters_dummy").transform;
				gameObject.SetActive (false);
				GameObject.Find ("MainGame").GetComponent<MainGame> ().UpdateCoin (-25);
				// The -1 z offset puts the effect in front of the slot.
				Instantiate (VFXCreate, transform.position + new Vector3(0,0,-1), transform.rotation);
			} else {
				GameObject.Find ("CanvasGameplay").GetComponent<Animator> ().Play ("canvasGameplay_no_coins");
			}
		}
	}
}
