// Stand-in for UnityEngine.SceneManagement: loading a scene by name runs the builder that the host
// registered for it (Engine.RegisterScene) at the start of the next frame; objects not kept by
// DontDestroyOnLoad are destroyed, unless it is loaded additively (and unloaded by name).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestScene(sceneName, mode == LoadSceneMode.Additive); }
        public static Scene GetSceneByName(string name) { return new Scene { name = name }; }
        public static bool SetActiveScene(Scene scene) { Engine.ActiveScene = scene.name; return true; }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.UnloadScene(sceneName);
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
