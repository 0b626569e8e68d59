// Stand-in for the game engine's scene manager: the host registers its scenes in build order, and a
// load takes place at the end of the frame.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.PendingScene = sceneBuildIndex;

        public static void LoadScene(string sceneName) =>
            LoadScene(Engine.Scenes.FindIndex(s => s.Name == sceneName));

        public static Scene GetActiveScene() =>
            new Scene { buildIndex = Engine.ActiveScene, name = Engine.ActiveScene >= 0 ? Engine.Scenes[Engine.ActiveScene].Name : "" };

        public static Scene GetSceneAt(int index) => GetActiveScene();
    }
}
