// Stand-in for Unity's SceneManagement (engine not available here): scenes are the ones the player registers with EngineLoop.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { buildIndex = EngineLoop.s_scene }; }
		public static void LoadScene(string sceneName) { EngineLoop.LoadScene(sceneName); }
	}
}
