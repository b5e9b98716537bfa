/*
 * Lets the player drag a character sprite with the mouse. A press on its collider starts the drag,
 * the sprite follows the pointer each frame, and release snaps it back. While a drag is on, active
 * slots play a "move here" animation and other characters at the same level show a merge icon.
 * Release returns every slot to idle and hides those icons. Presses and releases are ignored while
 * the game is paused.
 */
using UnityEngine;

public class PlayerDrag : MonoBehaviour {
	public bool isDrag;
	MainGame maingame;
	public GameObject MargeTarget;
	GameObject slogs;
	// Use this for initialization
	void Start () {
		maingame = GameObject.Find ("MainGame").GetComponent<MainGame>();
		slogs = GameObject.Find ("slogs");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0) && !maingame.isPause) {
			Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (GetComponent<Collider2D>().OverlapPoint(touchPos)) 
			{
				// A character still playing its creation animation cannot be picked up.
				if (!transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("char00_create")) {
					isDrag = true;
					foreach (Transform slot in slogs.transform) {
						if (slot.gameObject.activeSelf) {
							slot.GetComponent<Animator> ().Play ("gameplay_slog_movehere");
						}
					}
					GameObject players = GameObject.Find ("Characters_dummy");
					foreach (Transform player in players.transform) {
						// Characters already being dragged are skipped, which leaves out this one
						// because its isDrag was set just above.
						if(!player.transform.Find("char00").GetComponent<PlayerDrag>().isDrag){
							if (transform.parent.GetComponent<PlayerController> ().playerLevel == player.GetComponent<PlayerController> ().playerLevel) {
								player.GetComponent<PlayerController> ().IconMargeShow (transform.parent.GetComponent<PlayerController>().playerLevel);
							}
						}
					}
				}
			}
		}

		if (Input.GetMouseButtonUp (0)&& !maingame.isPause) {            
			isDrag = false;
			// Resetting to local zero puts the sprite back on its parent after release.
			transform.localPosition = new Vector3 (0, 0, 0);
			foreach (Transform slot in slogs.transform) {
				slot.GetComponent<Animator> ().Play ("gameplay_slog_idle");
			}
			GameObject players = GameObject.Find ("Characters_dummy");
			foreach (Transform player in players.transform) {
				if(!player.transform.Find("char00").GetComponent<PlayerDrag>().isDrag){
					player.GetComponent<PlayerController> ().IconMargeHide ();
				}
			}
		}

		if (isDrag) {
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// The sprite sits 0.2 units below the pointer at a fixed z of -9.
			transform.position = new Vector3 (mousePos.x, mousePos.y - 0.2f, -9);
		}
	}

}
