/*
 * Unity UI component whose lifecycle methods and skip-button handler contain no code.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasOP : MonoBehaviour {
	
	
	void Start () {
		
	}

	void Update () {
	
	}

    public void BtnSkip()
    {
    }
}
