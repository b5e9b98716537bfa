/*
 * Below maxPower, gains one power per recoverTime seconds, keeping leftover time, and saves each
 * new count to PlayerPrefs.
 */
using UnityEngine;

public class APCounter : MonoBehaviour {

	public int currentPower;
	public int maxPower;
	public float recoverTime;
	float timer;

	void Update () {
		if (currentPower < maxPower) {
			timer += Time.deltaTime;
			if (timer >= recoverTime) {
				timer -= recoverTime;
				currentPower += 1;
				SaveAPData ();
			}
		}
	}

	public void SaveAPData () {
		PlayerPrefs.SetInt ("playerAP", currentPower);
	}
}
