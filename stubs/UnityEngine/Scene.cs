// Stands in for Unity's Application and SceneManager API (scene loads run host-registered builders); it is not the engine.
namespace UnityEngine
{
    public class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get { return false; } }
        // Asks the host to end its loop; the host then runs OnApplicationQuit through EngineHost.Quit.
        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the current frame, as Unity does.
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.SceneNames.Count)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings.");
            else
                EngineHost.RequestScene(EngineHost.SceneNames[sceneBuildIndex]);
        }
    }
}
