/*
 * Picks the intro camera clip in Awake from width/height, which equals cam.aspect: 4:3 (1.33)
 * plays the ipad clip, and 16:9 (1.78) plays the iphone one.
 */
using UnityEngine;

public class CameraRectFix : MonoBehaviour {

	private Camera cam;
	private float height;
	private float width;

	void Awake () {
		cam = GetComponent<Camera>();
		height = 2f * cam.orthographicSize;
		width = height * cam.aspect;

		if ((width/height) <= 1.5f) {
			GetComponent<Animator> ().Play ("camera_start_active_ipad");
		} else {
			GetComponent<Animator> ().Play ("camera_start_active_iphone");
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
