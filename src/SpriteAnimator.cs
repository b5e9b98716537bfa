/*
 * Flip-book animation: every spd seconds the SpriteRenderer shows the next sprite in the array.
 * Past the end it restarts at 0 if isLoop is set and otherwise holds the last frame.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour {
	public Sprite[] sprites;
	public int spriteID;
	public float spd;
	float counter;
	public bool isLoop;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (counter >= spd) {
			if (spriteID < sprites.Length) {
				GetComponent<SpriteRenderer> ().sprite = sprites [spriteID];
				spriteID += 1;
			} else if (isLoop == true) {
				spriteID = 0;
				GetComponent<SpriteRenderer> ().sprite = sprites [spriteID];
				spriteID += 1;
			}
			counter = 0;
		}
		// The counter resets to zero rather than subtracting spd, so leftover time is dropped at
		// each step.
		counter += Time.deltaTime;
	}
}
