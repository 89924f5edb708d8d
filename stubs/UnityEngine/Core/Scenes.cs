// Stand-in for the Unity engine: build settings and scene loading. The host registers each scene's
// builder by name in build order; a load swaps scenes at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name { get { return SceneManager.Loaded(handle)?.name; } }
        public int buildIndex { get { return SceneManager.Loaded(handle)?.index ?? -1; } }

    }

    public static class SceneManager
    {
        internal class Entry
        {
            public string name;
            public int index;
            public Action build;
        }

        class Pending
        {
            public Entry entry;
            public LoadSceneMode mode;
            public AsyncOperation operation;
            public int readyFrame;
        }

        /// <summary>Frames an asynchronous load takes before the new scene replaces the old.</summary>
        public const int AsyncLoadFrames = 10;

        static readonly List<Entry> buildSettings = new List<Entry>();
        static readonly Dictionary<int, Entry> loaded = new Dictionary<int, Entry>();
        static readonly List<Pending> pending = new List<Pending>();
        static int nextHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Adds a scene to the build settings; build makes its objects as the scene file would hold them.</summary>
        public static void AddToBuildSettings(string name, Action build)
        {
            buildSettings.Add(new Entry { name = name, index = buildSettings.Count, build = build });
        }

        public static int sceneCountInBuildSettings { get { return buildSettings.Count; } }

        internal static Entry Loaded(int handle) { return loaded.TryGetValue(handle, out Entry e) ? e : null; }

        public static Scene GetActiveScene() { return new Scene(EngineLoop.ActiveSceneHandle); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(Find(sceneBuildIndex), mode, 0); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(Find(sceneName), mode, AsyncLoadFrames); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(Find(sceneBuildIndex), mode, AsyncLoadFrames); }

        internal static Entry Find(int index) { return buildSettings.FirstOrDefault(e => e.index == index); }

        internal static Entry Find(string nameOrPath)
        {
            string n = System.IO.Path.GetFileNameWithoutExtension(nameOrPath ?? "");
            return buildSettings.FirstOrDefault(e => string.Equals(e.name, n, StringComparison.OrdinalIgnoreCase));
        }

        static AsyncOperation Queue(Entry entry, LoadSceneMode mode, int frames)
        {
            if (entry == null)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var p = new Pending { entry = entry, mode = mode, operation = new AsyncOperation(), readyFrame = Time.frameCount + frames };
            pending.Add(p);
            return p.operation;
        }

        /// <summary>Loads the scene now; the host starts the game with scene 0 this way.</summary>
        public static void LoadNow(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            SwapPending();
        }

        internal static void SwapPending()
        {
            foreach (Pending p in pending.Where(p => p.readyFrame <= Time.frameCount).ToList())
            {
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                {
                    EngineLoop.UnloadScenes();
                    loaded.Clear();
                }
                int handle = ++nextHandle;
                loaded[handle] = p.entry;
                int previous = EngineLoop.ActiveSceneHandle;
                EngineLoop.ActiveSceneHandle = handle;
                EngineLoop.Build(() => { p.entry.build(); return 0; });
                if (p.mode == LoadSceneMode.Additive && loaded.ContainsKey(previous)) EngineLoop.ActiveSceneHandle = previous;
                p.operation.Complete();
                sceneLoaded?.Invoke(new Scene(handle), p.mode);
            }
        }
    }

    public static class SceneUtility
    {
        public static int GetBuildIndexByScenePath(string scenePath) { return SceneManager.Find(scenePath)?.index ?? -1; }
    }
}
