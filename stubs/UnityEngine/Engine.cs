// Stand-in for the Unity engine's player loop: the frame driver that a host (the example, a test) calls.
// A frame advances time by a fixed step and runs Start, FixedUpdate with the physics step, Update,
// coroutines and Invoke timers, LateUpdate, tweens, scene operations, then the deferred Destroy calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>When true (the default), an exception thrown by a script stops the frame and reaches the host.</summary>
        public static bool RethrowExceptions = true;

        internal static event Action FrameStartHooks;
        internal static event Action FixedStepHooks;
        internal static event Action LateHooks;
        internal static event Action ResetHooks;

        internal sealed class InvokeTimer { public string method; public float due, rate; public int frame; }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<GameObject> s_Assets = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        // ---- host calls ----

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            FrameStartHooks?.Invoke();
            RunStarts();
            // Unity runs FixedUpdate on its own fixed timestep, zero or several times in a frame,
            // but this stub runs it and the physics step hooks exactly once per frame whenever the
            // frame's deltaTime is above zero.
            if (Time.deltaTime > 0f)
            {
                Broadcast("FixedUpdate");
                FixedStepHooks?.Invoke();
            }
            Broadcast("Update");
            RunCoroutinesAndInvokes();
            Broadcast("LateUpdate");
            LateHooks?.Invoke();
            SceneManager.ProcessOperations();
            RunPendingDestroys();
        }

        public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Step(); }

        /// <summary>Runs frames for the given span of unscaled time.</summary>
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameTime - 0.001f)); }

        /// <summary>Runs frames until the condition holds; throws TimeoutException after maxSeconds of unscaled time.</summary>
        public static void RunUntil(Func<bool> condition, float maxSeconds = 120f)
        {
            int max = Mathf.CeilToInt(maxSeconds / FrameTime);
            for (int i = 0; i < max; i++)
            {
                if (condition()) return;
                Step();
            }
            if (!condition()) throw new TimeoutException("condition not met within " + maxSeconds + " s");
        }

        /// <summary>Marks an object as a prefab asset: it takes no part in the frame and lookups, and Instantiate clones it.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.m_IsAsset = true;
            s_Objects.Remove(go);
            s_Assets.Add(go);
            RefreshLive(go);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Sends a message (such as "OnTriggerEnter2D") to every script on the object, as the engine does.</summary>
        public static bool Message(GameObject target, string methodName, object value = null)
        {
            return SendToObject(target, methodName, value);
        }

        /// <summary>Destroys every object, scene and tween, and restarts time, without running any script.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.Concat(s_Assets))
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Assets.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            Time.Reset();
            Debug.Clear();
            SceneManager.Reset();
            RethrowExceptions = true;
            Application.QuitRequested = false;
            ResetHooks?.Invoke();
        }

        // ---- objects ----

        internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

        internal static IEnumerable<GameObject> ObjectsOf(SceneData scene)
        {
            return s_Objects.Where(g => !g.m_Destroyed && g.transform.m_Parent == null && g.m_Scene.m_Data == scene).ToArray();
        }

        internal static void Register(GameObject go)
        {
            go.m_Scene = SceneManager.CreationScene;
            s_Objects.Add(go);
            RefreshLive(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            if (c.gameObject.m_Live) Activate(c);
        }

        static bool ShouldBeLive(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            SceneData s = go.scene.m_Data;
            return s == null || !s.deferred;
        }

        internal static void RefreshLive(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(true).ToArray())
            {
                if (go.m_Destroyed) continue;
                bool live = ShouldBeLive(go);
                if (live == go.m_Live) continue;
                go.m_Live = live;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (go.m_Destroyed || !go.m_Live == live) break;
                    if (c.m_Destroyed) continue;
                    if (live) Activate(c);
                    else if (c is MonoBehaviour mb)
                    {
                        if (mb.enabled && mb.m_Awoken) CallMessage(mb, "OnDisable", null);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake", null);
            }
            if (!mb.m_Destroyed && mb.gameObject.m_Live && mb.enabled) CallMessage(mb, "OnEnable", null);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb && mb.m_Awoken) CallMessage(mb, enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunPendingDestroys()
        {
            var due = s_PendingDestroy.Where(p => p.Value <= Time.time).ToArray();
            foreach (var p in due)
            {
                s_PendingDestroy.Remove(p);
                if (p.Key) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                GameObject[] all = go.SelfAndDescendants(true).ToArray();
                foreach (GameObject g in all)
                    foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToArray())
                        Teardown(mb, g.m_Live);
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    g.m_Live = false;
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    s_Objects.Remove(g);
                    s_Assets.Remove(g);
                }
                go.transform.DetachFromParent();
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Teardown(mb, c.gameObject.m_Live);
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Teardown(MonoBehaviour mb, bool live)
        {
            if (mb.m_Destroyed) return;
            if (live && mb.enabled) CallMessage(mb, "OnDisable", null);
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            if (mb.m_Awoken) CallMessage(mb, "OnDestroy", null);
            mb.m_Destroyed = true;
            s_Behaviours.Remove(mb);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                Object copy = original.ShallowCopy();
                copy.OnCloned();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject[] sources = srcRoot.SelfAndDescendants(true).ToArray();
            foreach (GameObject src in sources)
            {
                var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
                g.m_ActiveSelf = src.m_ActiveSelf;
                map[src] = g;
                foreach (Component c in src.m_Components.Where(c => !c.m_Destroyed))
                {
                    var nc = (Component)Activator.CreateInstance(c.GetType());
                    nc.m_GameObject = g;
                    g.m_Components.Add(nc);
                    if (nc is Transform nt)
                    {
                        nt.CopyFrom((Transform)c);
                        g.m_Transform = nt;
                    }
                    map[c] = nc;
                }
                if (src != srcRoot)
                {
                    Transform p = ((GameObject)map[src.transform.m_Parent.gameObject]).transform;
                    g.m_Transform.m_Parent = p;
                    p.m_Children.Add(g.m_Transform);
                }
            }
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);

            var root = (GameObject)map[srcRoot];
            root.name = srcRoot.name + "(Clone)";
            Transform rt = root.transform;
            root.m_Scene = SceneManager.CreationScene;
            if (placement == null && (parent == null || worldSpace))
            {
                rt.localPosition = srcRoot.transform.position;
                rt.localRotation = srcRoot.transform.rotation;
            }
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (placement == null && worldSpace)
                {
                    rt.position = srcRoot.transform.position;
                    rt.rotation = srcRoot.transform.rotation;
                }
            }
            if (placement != null)
            {
                rt.position = placement.Item1;
                rt.rotation = placement.Item2;
            }
            foreach (GameObject src in sources)
            {
                var g = (GameObject)map[src];
                s_Objects.Add(g);
                s_Behaviours.AddRange(g.m_Components.OfType<MonoBehaviour>());
            }
            RefreshLive(root);
            return map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // Every struct counts as serializable here, so Instantiate copies the fields of custom
            // structs that lack [Serializable], which Unity's serializer would leave at their
            // defaults.
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, IsSerializable(f.FieldType) ? CopyValue(f.GetValue(v), map) : null);
            return copy;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            s_Methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a method of the script by name, with the value when it takes one; reports what it throws.</summary>
        internal static object CallMethod(MonoBehaviour mb, string name, object value, bool required)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                if (required) Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist");
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static object CallMessage(MonoBehaviour mb, string name, object value) { return CallMethod(mb, name, value, false); }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            if (RethrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
        }

        internal static bool SendToObject(GameObject go, string name, object value)
        {
            if (!go || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.m_Destroyed || FindMethod(mb.GetType(), name) == null) continue;
                any = true;
                CallMessage(mb, name, value);
            }
            return any;
        }

        static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.gameObject.m_Live; }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !Runs(mb)) continue;
                    mb.m_Started = true;
                    any = true;
                    if (CallMessage(mb, "Start", null) is IEnumerator e) StartCoroutine(mb, e, "Start");
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Runs(mb)) CallMessage(mb, message, null);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.m_Live && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            owner.m_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.Stop();
                    Report(e);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= c.m_WaitUntil;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                // WaitForEndOfFrame and WaitForFixedUpdate reach this case and never hold, so both
                // resume like a null yield, in the next frame's coroutine pass after Update. Unity
                // resumes the first at the end of the same frame and the second after the next
                // FixedUpdate.
                case YieldInstruction y: return !y.KeepWaiting;
                default: return true;
            }
        }

        static void RunCoroutinesAndInvokes()
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                foreach (Coroutine c in mb.m_Coroutines.ToArray())
                    if (!c.m_Done && c.m_WaitFrame < Time.frameCount && Ready(c)) Advance(c);
            foreach (MonoBehaviour mb in all)
            {
                foreach (InvokeTimer t in mb.m_Invokes.ToArray())
                {
                    if (mb.m_Destroyed || !mb.m_Invokes.Contains(t) || Time.time < t.due) continue;
                    if (t.rate < 0f) mb.m_Invokes.Remove(t);
                    else t.due += Math.Max(t.rate, FrameTime);
                    CallMethod(mb, t.method, null, true);
                }
            }
        }
    }

    public class YieldInstruction
    {
        /// <summary>A stand-in's own wait (such as a tween's completion) holds its coroutine while this is true.</summary>
        internal virtual bool KeepWaiting { get { return false; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(root);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A wait that the coroutine runner polls as a nested routine: it holds while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return _predicate(); } }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float _seconds;
        float _until = -1f;
        public WaitForSecondsRealtime(float time) { _seconds = time; }

        public override bool keepWaiting
        {
            get
            {
                // This stub measures the wait against Time.unscaledTime, which Step advances by
                // exactly 1/60 s per frame, so the wait counts simulated frames. Unity's version
                // uses real elapsed time.
                if (_until < 0f) _until = Time.unscaledTime + _seconds;
                if (Time.unscaledTime < _until) return true;
                _until = -1f;
                return false;
            }
        }
    }
}
