// Stand-in of the Unity engine: scene loading. A scene is rebuilt at the end of the frame by the builder
// that the host registered in Engine.scenes under its name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
