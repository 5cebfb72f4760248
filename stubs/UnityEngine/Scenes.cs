// Stand-in for the Unity engine's scene loading, over the scenes the host registers by build index.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Host.sceneCount; } }
        /// Raised once a scene is built and its objects are awake, before their Start.
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded { add { Host.sceneLoaded += value; } remove { Host.sceneLoaded -= value; } }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
        /// The scene loads at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { scene = sceneBuildIndex };
            Host.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    /// Progress climbs over frames and stops at 0.9 until allowSceneActivation; then the scene loads and it is done.
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal override bool Ready(Coroutine c) { return isDone; }
    }
}
