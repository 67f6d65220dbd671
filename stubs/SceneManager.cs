// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement.SceneManager). Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame, like Application.LoadLevel.
        public static void LoadScene(string sceneName)
        {
            EnginePlayer.RequestLoad(sceneName);
        }
    }
}
