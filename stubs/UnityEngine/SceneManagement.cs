// Stand-in for the Unity engine (UnityEngine.SceneManagement): a scene is a builder registered by name (the
// Layout); LoadScene is carried out at the end of the frame, after every root object not kept by
// DontDestroyOnLoad is destroyed.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get { return -1; } }
		public bool isLoaded { get { return true; } }
		public bool IsValid() { return !string.IsNullOrEmpty(name); }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static string activeName = "";
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return new Scene { name = activeName }; }
		public static void LoadScene(string name) { Engine.RequestScene(name); }
		public static void LoadScene(string name, LoadSceneMode mode) { Engine.RequestScene(name); }
		public static AsyncOperation LoadSceneAsync(string name)
		{
			Engine.RequestScene(name);
			return new AsyncOperation { isDone = true };
		}
		internal static void RaiseLoaded(string name) { if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single); }
	}
}
