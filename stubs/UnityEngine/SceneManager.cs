// Stand-in for the Unity engine: scene loading, with scenes that the host registers in Engine.Scenes.
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    static int active;

    public static Scene GetActiveScene() => new Scene { buildIndex = active };

    // A load asked for during a frame waits for the frame's end.
    public static void LoadScene(int sceneBuildIndex)
    {
        if (Engine.inFrame)
        {
            Engine.pendingScene = sceneBuildIndex;
            return;
        }
        GameObject.all.Where(go => go.transform.parent == null && !go.keep).ToList().ForEach(Object.Destroy);
        active = sceneBuildIndex;
        Engine.Scenes[sceneBuildIndex]();
    }
}
