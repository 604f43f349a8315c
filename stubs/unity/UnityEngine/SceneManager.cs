// Stand-in for UnityEngine.SceneManagement.SceneManager (the Unity engine is not part of this
// project): every scene is empty (the host builds the boot scene itself); a load happens at the end
// of the frame (see EngineLoop), LoadSceneAsync's operation is done once it has happened.
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			EngineLoop.pendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			EngineLoop.pendingScene = sceneName;
			EngineLoop.pendingSceneOp = new AsyncOperation();
			return EngineLoop.pendingSceneOp;
		}
	}
}
