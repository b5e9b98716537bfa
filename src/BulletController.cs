using UnityEngine;

public class BulletController : MonoBehaviour {

	public GameObject target;
	public float speed;

	// Update is called once per frame
	void Update () {

		if (target == null) {
			Destroy (this.gameObject);
			return;
		}

		float step = speed * Time.deltaTime; // calculate distance to move

		transform.position = Vector3.MoveTowards(transform.position, target.transform.position, step);

		if (transform.position == target.transform.position) {
			Destroy (this.gameObject);
		}
	}
}
