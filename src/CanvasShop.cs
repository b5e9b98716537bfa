/*
 * Shop canvas component. The back button plays the canvasShop_quit state on the Animator attached
 * to this same object, and the pack and four coin button handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class CanvasShop : MonoBehaviour {

    void Start () {
	
	}

    void Update () {
	
	}
	public void BtnBackOnPress()
    {
		GetComponent<Animator> ().Play ("canvasShop_quit");
	}

	public void BtnPackOnPress()
    {
		
		
	}
		

	public void BtnCoins1OnPress()
    {
		
    }
		

	public void BtnCoins2OnPress(){}
		

	public void BtnCoins3OnPress()
    {
		
    }

	public void BtnCoins4OnPress(){}

}
