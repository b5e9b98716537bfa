/*
 * A snapping carousel for character selection. Each frame the button nearest the center marker is
 * chosen and its CharInfo is pushed to CharacterSelectController. While the panel is not being
 * dragged, it eases so that this button sits at center. Pressing a type or character button sets
 * isSelectType, which stops the nearest-button scan from overriding the choice until the next
 * StartDrag.
 */
using UnityEngine;

using UnityEngine.UI;
public class ScrollRectSnap : MonoBehaviour {

	public RectTransform panel;
	public Button[] bttn;
	public RectTransform center;
	CharacterSelectController charSelect;
	public AudioClip SFXSwitch;

	private float[] distance;
	public bool dragging;
	private int btnDistance;
	public int miniButtonNum;
	public bool isSelectType;
	void Awake () {
		// Buttons are gathered from PanelChar's children in hierarchy order, replacing any array
		// set in the inspector.
		bttn = new Button[GameObject.Find ("PanelChar").transform.childCount];
		for (int i = 0; i < bttn.Length; i++) {
			bttn [i] = GameObject.Find ("PanelChar").transform.GetChild (i).GetComponent<Button>();

		}
	}

	void Start () {
		GameObject.Find ("CanvasPlayerSetting").GetComponent<Animator> ().Play ("canvasPlayerSetting_mode2_idle");
		charSelect = GameObject.Find ("CanvasCharacter_select").GetComponent<CharacterSelectController>();
		distance = new float[bttn.Length];
	
		// Spacing is measured from the first two buttons, so at least two are needed and all are
		// taken as evenly spaced.
		btnDistance = (int) Mathf.Abs(bttn [0].GetComponent<RectTransform> ().anchoredPosition3D.x - bttn [1].GetComponent<RectTransform> ().anchoredPosition3D.x);
	}
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < bttn.Length; i++) {
			distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);
		}

		float minDistance = Mathf.Min (distance);

		for (int a = 0; a < bttn.Length; a++) {
			// Exact float equality works because minDistance is one of these same array values; on
			// a tie the last match wins.
			if (minDistance == distance [a] && !isSelectType) {
				if (miniButtonNum != a) {
					// The switch sound plays only when the selection actually changes.
					GetComponent<AudioSource> ().PlayOneShot (SFXSwitch);
				}
				miniButtonNum = a;
				charSelect.UpdateCharRare (bttn [miniButtonNum].GetComponent<CharInfo> ().rarely);
				charSelect.UpdateCharSkillInfo (bttn[miniButtonNum].GetComponent<CharInfo>().skillInfo);
				// The level shown is one above the stored charLevel.
				charSelect.UpdateCharDPS (bttn[miniButtonNum].GetComponent<CharInfo>().charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, bttn[miniButtonNum].GetComponent<CharInfo>().charLevel + 1);
				}
			}

		if (!dragging) {
			// The target x for spacing 200 and button 2 is 2 * -200 - 128 = -528.
			LerpToBttn (miniButtonNum, miniButtonNum * -btnDistance - 128);
		}
	}

	void LerpToBttn(int charID, int position){
		// Each frame moves the panel a deltaTime*10 share of the remaining gap, which gives an
		// ease-out toward the target.
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * 10f);
		Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
	}
		
	public void StartDrag(){
		dragging = true;
		isSelectType = false;
	}

	public void EndDrag(){
		dragging = false;
	}
	public void  BtnTypeOnPree(int charID){
		isSelectType = true;
		miniButtonNum = charID;
		Debug.Log ("char type : " + charID);
	}

	public void BtnCharOnPress(GameObject button){
		isSelectType = true;
		// charSlogID is used as the index into bttn, so it must match the button's place among
		// PanelChar's children.
		miniButtonNum = button.GetComponent<CharInfo> ().charSlogID;
		charSelect.UpdateCharRare (bttn [miniButtonNum].GetComponent<CharInfo> ().rarely);
		charSelect.UpdateCharSkillInfo (bttn[miniButtonNum].GetComponent<CharInfo>().skillInfo);
		charSelect.UpdateCharDPS (bttn[miniButtonNum].GetComponent<CharInfo>().charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, bttn[miniButtonNum].GetComponent<CharInfo>().charLevel + 1);

	}
	public void PlaySound(AudioClip SFX){
		GetComponent<AudioSource> ().PlayOneShot (SFX);
	}
}
