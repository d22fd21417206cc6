// Stand-in for Unity's scene management: SceneManager.LoadScene, loading a scene the start registered with the Player.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Player.LoadScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            }
        }
    }
}
