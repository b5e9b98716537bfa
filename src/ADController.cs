/*
 * Shows a Unity Ads rewarded video when one is ready. Only a fully watched view doubles the result
 * screen's coins, disables the ad button so the bonus can't be claimed twice, and spawns a coin
 * effect here.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ADController : MonoBehaviour {

	public GameObject PSCoins;

	public void ShowAD(){
		if(Advertisement.IsReady()){
			Advertisement.Show("rewardedVideo", new ShowOptions() {
				resultCallback = HandleAdResult
			});
		}
	}
		
	void HandleAdResult(ShowResult result) {
		switch (result) {
			case ShowResult.Finished:
						
				GameObject.Find ("CanvasResult").GetComponent<CanvasResult> ().DoubleCoins ();
			GameObject.Find("btn_AD").GetComponent<Button>().interactable = false;


				Instantiate (PSCoins, transform.position, transform.rotation);
			Debug.Log ("Player Gain plastic!");
			break;
		case ShowResult.Skipped:
			Debug.Log ("Player did not fully watch the AD");
			break;
		case ShowResult.Failed:
			Debug.Log ("Player failed to launch the AD(?)");
			break;
		}
	}
}
