// Stand-in for Unity's SceneManager: LoadScene takes effect at the end of the frame (see Engine);
// one scene is loaded at a time.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
		public int buildIndex;
		public string path;
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static UnityAction<Scene> sceneUnloaded;

		public static int sceneCount { get { return 1; } }

		public static Scene GetSceneAt (int index) { return Engine.activeScene; }

		public static Scene GetActiveScene () { return Engine.activeScene; }

		public static void LoadScene (string sceneName) { Engine.pendingScene = sceneName; }
	}
}
