// Stand-in for UnityEngine.SceneManagement: the build list holds the scenes the host registered, each with the
// builder that stands in for its scene file. LoadScene replaces every object not kept by DontDestroyOnLoad
// at the end of the frame; LoadSceneAsync does the same behind an AsyncOperation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool allowSceneActivation = true;
        public bool isDone => done;
        /// <summary>
        /// Reports 0.9 until done and then 1, without the gradual rise Unity shows while a scene
        /// loads.
        /// </summary>
        public float progress => done ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => buildIndex >= 0;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int pending = -1;
        static AsyncOperation pendingOperation;


        internal static void Reset()
        {
            scenes.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            pending = -1;
            pendingOperation = null;
        }

        internal static void Add(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        public static Scene GetActiveScene() => active;

        static int IndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.name == name || s.name.EndsWith("/" + name));
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return i;
        }

        public static void LoadScene(string name) { Request(IndexOf(name)); }
        public static void LoadScene(int index) { Request(index); }
        public static AsyncOperation LoadSceneAsync(string name) => RequestAsync(IndexOf(name));
        public static AsyncOperation LoadSceneAsync(int index) => RequestAsync(index);

        static AsyncOperation RequestAsync(int index)
        {
            var op = new AsyncOperation();
            if (index < 0 || index >= scenes.Count) { op.done = true; return op; }
            pendingOperation = op;
            pending = index;
            return op;
        }

        static void Request(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                if (index >= scenes.Count) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = index;
            pendingOperation = null;
            // Outside a frame the new scene is built at once, whereas Unity finishes a LoadScene
            // call only in the next frame; inside a frame it waits for RunPending.
            if (!Engine.inFrame) RunPending();
        }

        internal static void RunPending()
        {
            if (pending < 0 || (pendingOperation != null && !pendingOperation.allowSceneActivation)) return;
            int index = pending;
            AsyncOperation op = pendingOperation;
            pending = -1;
            pendingOperation = null;
            bool wasInFrame = Engine.inFrame;
            Engine.inFrame = false;
            try
            {
                Engine.DestroyScene();
                active = new Scene { name = scenes[index].name, buildIndex = index };
                Time.timeSinceLevelLoad = 0f;
                scenes[index].build?.Invoke();
            }
            finally { Engine.inFrame = wasInFrame; }
            if (op != null) op.done = true;
            bool outside = !Engine.inFrame;
            Engine.inFrame = true;
            try { Engine.RefreshAll(); } finally { Engine.inFrame = !outside; }
        }
    }
}
