using UnityEngine;

public class CoinAutoMove : MonoBehaviour {

	public Vector3 targetPos;
	public float speed; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		 
		float step = speed * Time.deltaTime; // calculate distance to move

		transform.position = Vector3.MoveTowards(transform.position, targetPos, step);

		if (transform.position == targetPos) {
			Destroy (this.gameObject);
		}
	}
}
