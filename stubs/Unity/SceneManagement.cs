// Stand-in for Unity: scenes are what the host registered for each build index; loading creates
// its objects, unloading destroys them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeScene = -1;
        private static readonly List<int> loaded = new List<int>();
        private static readonly Queue<(AsyncOperation operation, int index, bool load, LoadSceneMode mode)> operations =
            new Queue<(AsyncOperation, int, bool, LoadSceneMode)>();

        public static Scene GetActiveScene() => new Scene { buildIndex = activeScene };

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            operations.Enqueue((new AsyncOperation { progress = 0.9f }, sceneBuildIndex, true, mode));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            operations.Enqueue((operation, sceneBuildIndex, true, mode));
            return operation;
        }

        /// <summary>
        /// Even the only loaded scene is unloaded, leaving no active scene (-1); Unity refuses to
        /// unload the last scene and returns null.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            operations.Enqueue((operation, sceneBuildIndex, false, LoadSceneMode.Additive));
            return operation;
        }

        internal static void Reset()
        {
            activeScene = -1;
            loaded.Clear();
            operations.Clear();
        }

        /// <summary>Takes the pending loads and unloads one step further, in order, as the engine does each frame.</summary>
        internal static void Advance()
        {
            while (operations.Count > 0)
            {
                var (operation, index, load, mode) = operations.Peek();
                if (load && operation.progress < 0.9f)
                {
                    // Progress climbs by 0.3 per step instead of following real loading: an async
                    // load reaches 0.9 after three calls and finishes on the fourth, while a
                    // LoadScene entry, starting at 0.9, finishes on the first.
                    operation.progress = System.Math.Min(0.9f, operation.progress + 0.3f);
                    return;
                }
                if (load && !operation.allowSceneActivation)
                {
                    return;
                }
                operations.Dequeue();
                if (load)
                {
                    if (mode == LoadSceneMode.Single)
                    {
                        foreach (var scene in loaded.ToList())
                        {
                            Unload(scene);
                        }
                    }
                    loaded.Add(index);
                    if (activeScene < 0 || mode == LoadSceneMode.Single)
                    {
                        activeScene = index;
                    }
                    Host.BuildScene(index);
                }
                else
                {
                    Unload(index);
                }
                operation.progress = 1;
                operation.isDone = true;
            }
        }

        private static void Unload(int index)
        {
            loaded.Remove(index);
            foreach (var root in Host.objects.Where(o => o.scene == index && o.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            if (activeScene == index)
            {
                activeScene = loaded.Count > 0 ? loaded[loaded.Count - 1] : -1;
            }
        }
    }
}
