// Stand-in for the Unity engine's SceneManager (not the real engine): scenes are host-registered builders.
namespace UnityEngine.SceneManagement
{
    /// <summary>Scene loading; the load happens at the end of the frame (see Host).</summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.RequestLoad(sceneName, new AsyncOperation());
    }
}
