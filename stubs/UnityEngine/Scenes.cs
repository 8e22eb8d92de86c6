// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement and AsyncOperation): the host
// registers the build list; loads progress over frames, hold at 0.9 while activation is not allowed, then build
// the scene's objects, wake them and raise completed; unloads destroy the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> _completed;
        internal Action m_Finish;
        internal bool m_IsLoad;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        /// <summary>
        /// priority is stored but never read: ProcessOperations handles operations in the order
        /// they were queued, whereas Unity uses priority to order pending operations.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else _completed += value; }
            remove { _completed -= value; }
        }

        internal void Complete()
        {
            m_Finish?.Invoke();
            progress = 1f;
            isDone = true;
            _completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public bool loaded, deferred;
    }

    public struct Scene
    {
        internal SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data?.name; } }
        public int buildIndex { get { return m_Data == null ? -1 : m_Data.buildIndex; } }
        public bool isLoaded { get { return m_Data != null && m_Data.loaded; } }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return m_Data == null ? 0 : m_Data.GetHashCode(); }
    }

    public static class SceneManager
    {
        static readonly SortedDictionary<int, KeyValuePair<string, Action>> s_BuildList = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static SceneData s_Active, s_Building;
        static readonly SceneData s_DontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };

        static SceneManager() { Reset(); }

        internal static Scene DontDestroyScene { get { return new Scene(s_DontDestroy); } }

        internal static Scene CreationScene { get { return new Scene(s_Building ?? s_Active ?? s_Loaded.FirstOrDefault()); } }

        /// <summary>Host call: adds a scene to the build list; the builder creates its objects, as a scene file would.</summary>
        public static void AddToBuild(int buildIndex, string name, Action builder = null)
        {
            s_BuildList[buildIndex] = new KeyValuePair<string, Action>(name, builder);
        }

        internal static void Reset()
        {
            s_BuildList.Clear();
            s_Loaded.Clear();
            s_Operations.Clear();
            s_Building = null;
            s_Active = new SceneData { name = "Untitled", buildIndex = -1, loaded = true };
            s_Loaded.Add(s_Active);
        }


        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.m_Data == s_DontDestroy) throw new ArgumentException("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active");
            s_Active = scene.m_Data;
            return true;
        }

        public static Scene GetSceneByName(string name) { return new Scene(s_Loaded.FirstOrDefault(s => s.name == name)); }
        public static Scene GetSceneByBuildIndex(int index) { return new Scene(s_Loaded.FirstOrDefault(s => s.buildIndex == index)); }

        static int IndexOf(string name)
        {
            foreach (var p in s_BuildList) if (p.Value.Key == name) return p.Key;
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static void LoadScene(int index) { LoadScene(index, LoadSceneMode.Single); }

        /// <summary>Loads at once (the host's first scene); the engine would finish it at the next frame.</summary>
        public static void LoadScene(int index, LoadSceneMode mode) { Activate(index, mode); }

        public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(index, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { return LoadSceneAsync(IndexOf(name), mode); }

        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode)
        {
            if (!s_BuildList.ContainsKey(index)) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded");
            var op = new AsyncOperation { m_IsLoad = true };
            op.m_Finish = () => Activate(index, mode);
            s_Operations.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int index) { return Unload(s_Loaded.FirstOrDefault(s => s.buildIndex == index)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(scene.m_Data); }

        static AsyncOperation Unload(SceneData scene)
        {
            // Unlike Unity, which refuses to unload the last loaded scene, this stub queues that
            // unload too, and once it finishes no scene is active.
            if (scene == null || !s_Loaded.Contains(scene))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var op = new AsyncOperation();
            op.m_Finish = () => UnloadNow(scene);
            s_Operations.Add(op);
            return op;
        }

        static void UnloadNow(SceneData scene)
        {
            if (!s_Loaded.Remove(scene)) return;
            scene.loaded = false;
            foreach (GameObject go in Engine.ObjectsOf(scene)) Engine.DestroyNow(go);
            if (s_Active == scene) s_Active = s_Loaded.FirstOrDefault();
        }

        static void Activate(int index, LoadSceneMode mode)
        {
            var entry = s_BuildList[index];
            var scene = new SceneData { name = entry.Key, buildIndex = index, loaded = true, deferred = true };
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in s_Loaded.ToArray()) UnloadNow(old);
            s_Loaded.Add(scene);
            if (s_Active == null) s_Active = scene;
            s_Building = scene;
            try
            {
                entry.Value?.Invoke();
            }
            finally
            {
                s_Building = null;
                scene.deferred = false;
            }
            foreach (GameObject go in Engine.ObjectsOf(scene)) Engine.RefreshLive(go);
        }

        /// <summary>One frame of progress: loads rise to 0.9 and activate in order once allowed; unloads finish.</summary>
        internal static void ProcessOperations()
        {
            bool earlierLoadWaiting = false;
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                if (op.m_IsLoad)
                {
                    // Progress rises by a fixed 0.3 per call, so every load reaches 0.9 on its
                    // third frame whatever the scene; in Unity the rise follows the real loading
                    // work.
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    if (earlierLoadWaiting || op.progress < 0.9f || !op.allowSceneActivation)
                    {
                        earlierLoadWaiting = true;
                        continue;
                    }
                }
                s_Operations.Remove(op);
                op.Complete();
            }
        }
    }
}
