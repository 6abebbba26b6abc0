// Stand-in for the Unity engine's scene loading: a scene is built by the builder registered under
// its name in Engine.Scenes (scenes are not written as files); an AsyncOperation is done after
// the frame in which it was asked for.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive,
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Engine.Scenes.TryGetValue(sceneName, out var build)) build();
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            var op = new AsyncOperation();
            Engine.loading.Add(op);
            return op;
        }
    }
}
