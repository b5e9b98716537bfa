/*
 * A trigger sensor on a character's child object records what the character overlaps into the
 * PlayerController two levels up. Another player becomes mergeTarget and clears moveTarget, while
 * a MoveHere slot becomes moveTarget only when no merge target is set. Leaving the trigger clears
 * whichever target it was.
 */
using UnityEngine;

public class PlayerMergeTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Keeps the sensor from colliding with its own parent's collider.
		Physics2D.IgnoreCollision (GetComponent<Collider2D>(), transform.parent.GetComponent<Collider2D>());
	}

	// Update is called once per frame
	void FixedUpdate () {

	}

	void OnTriggerStay2D(Collider2D other){
		if (other.gameObject.tag == "MergeTargetCollider") {
			Physics2D.IgnoreCollision (GetComponent<Collider2D> (), other.gameObject.GetComponent<Collider2D> ());
		}
		if (other.gameObject.tag == "Player") {
			transform.parent.parent.GetComponent<PlayerController> ().mergeTarget = other.gameObject;
			transform.parent.parent.GetComponent<PlayerController> ().moveTarget = null;
		}
		// A merge target takes priority, so a slot is recorded only while mergeTarget is empty.
		if (other.gameObject.tag == "MoveHere" && transform.parent.parent.GetComponent<PlayerController> ().mergeTarget == null) {
			transform.parent.parent.GetComponent<PlayerController> ().moveTarget = other.transform.parent.gameObject;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject == transform.parent.parent.GetComponent<PlayerController> ().mergeTarget) {
			transform.parent.parent.GetComponent<PlayerController> ().mergeTarget = null;
		}
		// Only the slot that is currently recorded is cleared, so leaving some other slot keeps
		// the current target.
		if (other.gameObject.tag == "MoveHere" && other.transform.parent.gameObject == transform.parent.parent.GetComponent<PlayerController> ().moveTarget) {
			transform.parent.parent.GetComponent<PlayerController> ().moveTarget = null;
		}
	}
}
