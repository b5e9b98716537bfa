/*
 * Checks small scene behaviours: the camera clip chosen from the screen's shape when a gameplay
 * scene loads, sprite effects that step through frames and destroy themselves, the second skill's
 * push and pull on enemies, and the wiggle and self-rotation of scenery.
 */
using UnityEngine;
using Xunit;

public class SmallBehaviourTests
{
	[Theory]
	[InlineData (1024, 768, "camera_start_active_ipad")]
	[InlineData (1280, 720, "camera_start_active_iphone")]
	public void CameraRectFixPlaysTheClipForTheScreensShape (int width, int height, string clip)
	{
		World.ToLevelSelect ();
		// The size is set before the scene loads, and 4:3 picks one clip while 16:9 picks the
		// other.
		Screen.width = width;
		Screen.height = height;
		World.Get<SceneController> ("CanvasPlayerSetting").EditScene ("ui04_gameplay_01", "ui01_select_level");
		Engine.Frame ();
		Assert.Equal (clip, World.Get<Animator> ("Main Camera").currentState);
	}

	[Fact]
	public void EffectsStepThroughTheirFramesAndRemoveThemselves ()
	{
		World.ToGameplay (1, 1);
		GameObject vfx = Object.Instantiate (Prefabs.CreateChar, Vector3.zero, Quaternion.identity);
		SpriteRenderer renderer = vfx.GetComponent<SpriteRenderer> ();
		// The first frame shows at 0.16 s and the third at 0.46 s, and by 0.56 s the object is
		// gone. Unity's overloaded == reports destroyed objects as null.
		Engine.Run (0.16f);
		Assert.Equal ("VFXCreateChar0", renderer.sprite.name);
		Engine.Run (0.3f);
		Assert.Equal ("VFXCreateChar2", renderer.sprite.name);
		Assert.True (vfx != null);
		Engine.Run (0.1f);
		Assert.True (vfx == null);
	}

	[Fact]
	public void CircularGravityPushesNearEnemiesOutAndPullsFartherOnesIn ()
	{
		World.ToGameplay (1, 1);
		GameObject.FindGameObjectWithTag ("EnemySpawn").SetActive (false);
		// The enemies sit 1, 4 and 6 units from the skill. The near one is pushed out, the far one
		// pulled in and the one at 6 left alone, so the reach ends between 4 and 6.
		Rigidbody2D near = Object.Instantiate (Prefabs.Enemy, new Vector3 (1, 0, 0), Quaternion.identity).GetComponent<Rigidbody2D> ();
		Rigidbody2D far = Object.Instantiate (Prefabs.Enemy, new Vector3 (4, 0, 0), Quaternion.identity).GetComponent<Rigidbody2D> ();
		Rigidbody2D outside = Object.Instantiate (Prefabs.Enemy, new Vector3 (6, 0, 0), Quaternion.identity).GetComponent<Rigidbody2D> ();
		Object.Instantiate (Prefabs.Skill2, Vector3.zero, Quaternion.identity);
		Engine.Frame ();
		Engine.Frame ();
		Assert.True (near.velocity.x > 0);
		Assert.True (far.velocity.x < 0);
		Assert.Equal (0f, outside.velocity.x);
	}

	[Fact]
	public void WiggleGoesOutAndComesHomeAndSelfRotationTurns ()
	{
		World.ToGameplay (1, 1);
		Transform cloud = Host.Find ("cloud").transform;
		Vector3 home = cloud.position;
		Engine.Run (0.5f);
		float away = Vector3.Distance (home, cloud.position);
		Assert.True (away > 0 && away <= 0.23f);
		Engine.Run (1.46f);
		Assert.True (Vector3.Distance (home, cloud.position) < 0.02f);

		Transform sun = Host.Find ("sun").transform;
		float angle = sun.localRotation.zAngle;
		Engine.Run (0.2f);
		// 10 degrees in 0.2 s is 50 degrees a second, compared to two decimal places.
		Assert.Equal (angle + 10, sun.localRotation.zAngle, 2);
	}
}
