// Stand-in for Unity's SceneManager: the host registers each scene's build code by build index; loading runs it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's AsyncOperation also raises a completed event when it finishes; this stub has none,
    /// so callers can only poll isDone or progress.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Action load;

        public float progress { get; internal set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            load();
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal sealed class Data
        {
            public int buildIndex;
            public string name;
        }

        internal Data data;

        public int buildIndex => data?.buildIndex ?? -1;
        public string name => data?.name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly Scene dontDestroy = new Scene { data = new Scene.Data { buildIndex = -1, name = "DontDestroyOnLoad" } };
        static Scene active, building;

        internal static Scene ForNewObject => building.data != null ? building : active;

        // Stand-in: what build creates is the scene's content; its Awake/OnEnable run once all of it exists.
        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static Scene GetActiveScene() => active;

        // At once: the host calls it between frames.
        public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, LoadSceneMode.Single);

        // Progress rises to 0.9 over three frames; the scene loads at the end of the next frame that allows activation.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation { load = () => Load(sceneBuildIndex, mode) };
            operations.Add(op);
            return op;
        }

        static void Load(int buildIndex, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(buildIndex, out var entry))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been registered");
                return;
            }
            Scene scene = new Scene { data = new Scene.Data { buildIndex = buildIndex, name = entry.name } };
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.objects.ToArray())
                {
                    if (go.transform.parent == null && go.sceneRef.data != dontDestroy.data)
                    {
                        go.Kill();
                    }
                }
                Time.levelLoaded = Time.now;
            }
            if (mode == LoadSceneMode.Single || active.data == null)
            {
                active = scene;
            }
            EngineLoop.BeginBuild();
            building = scene;
            try
            {
                entry.build();
            }
            finally
            {
                building = default;
                EngineLoop.EndBuild();
            }
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in operations.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    operations.Remove(op);
                    op.Complete();
                }
            }
        }

        internal static void Reset()
        {
            active = building = default;
            operations.Clear();
        }
    }
}
