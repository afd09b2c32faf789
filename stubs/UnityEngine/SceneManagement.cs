// Stand-in for Unity's SceneManager: a load happens at the end of the frame through the host's registered
// scene builders; loading an unknown name logs an error and changes nothing.

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        internal Scene(string name_)
        {
            name = name_;
        }

        public string name { get; private set; }

        public GameObject[] GetRootGameObjects()
        {
            return Runtime.SceneRoots().ToArray();
        }
    }

    /// <summary>
    /// Loads scenes by name.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Runtime._activeScene);
        }

        public static void LoadScene(string sceneName_)
        {
            Runtime.RequestScene(sceneName_);
        }
    }
}
