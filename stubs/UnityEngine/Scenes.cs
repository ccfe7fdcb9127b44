// Stand-in for the Unity engine: SceneManager (loads are queued to the end of the frame; EngineHost.ComposeScene builds the scene).
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined here; Unity's enum also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return EngineHost.s_ActiveScene; }
        public static void LoadScene(string sceneName)
        {
            int index = System.Array.IndexOf(EngineHost.SceneNames, sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else LoadScene(index);
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.SceneNames.Length) Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex + ".");
            else EngineHost.s_PendingScene = sceneBuildIndex;
        }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
    }
}
