// Stand-in for the Unity engine's scene manager: loads the scenes that the host registers at the
// end of the frame, alone or added to those loaded, and unloads them by name or handle.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	public struct Scene
	{
		internal Engine.SceneData data;
		internal Scene (Engine.SceneData data) { this.data = data; }
		public string name { get { return data == null ? null : data.name; } }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class SceneManager
	{
		public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static UnityAction<Scene> sceneUnloaded;

		public static int sceneCount { get { return Engine.scenes.Count; } }

		public static void LoadScene (string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.sceneOps.Add (() => Engine.LoadScene (sceneName, mode == LoadSceneMode.Single));
		}

		public static AsyncOperation UnloadSceneAsync (string sceneName)
		{
			Engine.sceneOps.Add (() => {
				Engine.SceneData s = Engine.scenes.FirstOrDefault (x => x.name == sceneName);
				if (s != null)
					Engine.UnloadScene (s);
			});
			return new AsyncOperation ();
		}

		public static AsyncOperation UnloadSceneAsync (Scene scene)
		{
			Engine.sceneOps.Add (() => Engine.UnloadScene (scene.data));
			return new AsyncOperation ();
		}

		public static Scene GetSceneAt (int index) { return new Scene (index < Engine.scenes.Count ? Engine.scenes [index] : null); }
	}
}
