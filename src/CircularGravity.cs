using UnityEngine;

public class CircularGravity : MonoBehaviour {

	public GameObject[] enemys;
	public Vector3 targetDirection;
	public float gravity; 
	private Rigidbody2D rb;

	public float distance;
	public float radius = 5.0f; // radius of the circle
	public int forceAmount = 10;

	void OnDrawGizmos() {
 
		Gizmos.color = Color.yellow;
 
		// draw circle acording to input float
		Gizmos.DrawWireSphere (transform.position, radius);
 
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		enemys = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject dummyEnemy in enemys) {
			targetDirection = dummyEnemy.transform.position - transform.position;
			distance = targetDirection.magnitude;
			targetDirection = targetDirection.normalized; 
			rb = dummyEnemy.GetComponent<Rigidbody2D> (); 
			if( distance < radius * 1.0f  ){
				rb.AddForce( targetDirection *( forceAmount -(distance *3) ) );
				Debug.Log("in gravity area");
			}
		}
	}
}
