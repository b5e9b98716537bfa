using UnityEngine;

public class PlayerStatus : MonoBehaviour {
	public float baseAtk;
	public float baseSpd;
	public int baseExp;
	public float atkCoefficient;
	public float spdCoefficient;
	public float expCoefficient;
	public int crit;
	public bool isAutoHeal;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (isAutoHeal) {
			GameObject.Find ("MainGame").GetComponent<MainGame> ().isAutoHeal = true;
		}
	}
}
