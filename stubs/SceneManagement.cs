// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a scene loads at the start of
// the next frame, from the builder the host registered under its name (Engine.Register).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Engine.activeScene;

        /// <summary>Every object of the scene, active or not (there is no hierarchy here).</summary>
        public GameObject[] GetRootGameObjects() => Engine.objects.ToArray();
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene();
    }
}
