// Stand-in for Unity's scene management (UnityEngine.SceneManagement): loads take effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) { Engine.pendingScene = Engine.buildScenes.IndexOf(sceneName); Engine.pendingSceneName = sceneName; }
    }
}
