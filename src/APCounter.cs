using UnityEngine;

public class APCounter : MonoBehaviour {

	public int currentPower;

	public void SaveAPData () {
		PlayerPrefs.SetInt ("playerAP", currentPower);
	}
}
