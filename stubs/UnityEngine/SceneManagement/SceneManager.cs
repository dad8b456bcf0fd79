// Stand-in for UnityEngine.SceneManagement.SceneManager and Scene (Unity engine API): scene loads run the builders registered with EngineHost.
namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene(EngineHost.s_ActiveScene);
		}

		// At the end of this frame the roots not kept are destroyed and the scene's builder runs.
		public static void LoadScene(string sceneName)
		{
			EngineHost.QueueSceneLoad(sceneName, null);
		}

		// Progress climbs to 0.9 over the next frames, then the scene loads and the operation is done.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation operation = new AsyncOperation();
			EngineHost.QueueSceneLoad(sceneName, operation);
			return operation;
		}
	}

	public struct Scene
	{
		private readonly string m_Name;

		internal Scene(string name)
		{
			m_Name = name;
		}

		public string name { get { return m_Name; } }
	}
}
