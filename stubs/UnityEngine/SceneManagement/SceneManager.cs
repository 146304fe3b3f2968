// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Destroys the objects not kept with DontDestroyOnLoad at the end of the frame and names the
		// loaded level; the scene's own contents are engine assets and are not made.
		public static void LoadScene(string sceneName) { Engine.RequestSceneLoad(sceneName, -1); }
	}
}
