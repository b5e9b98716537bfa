// Stand-in for the Unity engine's camera, sound, sprites and text meshes: they keep their state;
// nothing is drawn or heard.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Assumes an orthographic, unrotated camera; Unity's conversion also handles perspective
		/// and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true after Play; Unity clears it once the clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void PlayOneShot (AudioClip clip) { }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
