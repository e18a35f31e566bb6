// Stand-in for UnityEngine.SceneManagement: scenes hold no content of their own. Loading a scene (at
// the start of the next frame, as the engine does) destroys the objects not kept by DontDestroyOnLoad
// (LoadSceneMode.Single), makes the new, empty scene active and raises sceneLoaded.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        sealed class PendingLoad
        {
            public Scene Scene;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        static Scene s_Active = new Scene("Main", 0);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(new Scene(sceneName, -1), mode, new AsyncOperation()); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(new Scene("Scene" + sceneBuildIndex, sceneBuildIndex), mode, new AsyncOperation()); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(new Scene(sceneName, -1), mode, new SceneLoadOperation());
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Queue(new Scene("Scene" + sceneBuildIndex, sceneBuildIndex), mode, new SceneLoadOperation());
        }

        static AsyncOperation Queue(Scene scene, LoadSceneMode mode, AsyncOperation op)
        {
            s_Pending.Add(new PendingLoad { Scene = scene, Mode = mode, Operation = op });
            return op;
        }

        // At the start of a frame: the loads asked for before it, in order (an async load waits while
        // its allowSceneActivation is false).
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad p = s_Pending[0];
                if (!p.Operation.allowSceneActivation) return;
                s_Pending.RemoveAt(0);
                if (p.Mode == LoadSceneMode.Single)
                {
                    EngineLoop.DestroySceneObjects();
                    s_Active = p.Scene;
                }
                sceneLoaded?.Invoke(p.Scene, p.Mode);
                p.Operation.SetDone();
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            sceneLoaded = null;
            s_Active = new Scene("Main", 0);
        }

        sealed class SceneLoadOperation : AsyncOperation
        {
            public override float progress { get { return isDone ? 1f : 0.9f; } }
        }
    }
}
