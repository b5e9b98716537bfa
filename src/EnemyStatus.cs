using UnityEngine;

public class EnemyStatus : MonoBehaviour {
    public bool isLastEnemy; //check game win
    public int baseHp;
    public float baseAtk;
    public float moveSpd;
    public float Hpcoefficient;
    public float atkCoefficient;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }
}
