// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): plain classes that really keep objects, components and their lifecycle, run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a working object model in which each Object gets a fresh id, and a destroyed one
    /// compares equal to null and converts to false, so a destroyed reference reads as missing
    /// while the C# reference still exists. A GameObject built through a public constructor
    /// registers with Engine and always holds its Transform as its first component. AddComponent
    /// adds RequireComponent dependencies before the requested type. Component lookups skip
    /// destroyed components, and child searches walk the Transform tree. Destroying, cloning,
    /// messages and coroutines go through Engine, and cloning resets a MonoBehaviour's coroutine
    /// and invoke lists. SendMessageOptions has only RequireReceiver, unlike Unity, which also
    /// offers DontRequireReceiver, so an unreceived message always logs an error here.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver }

    public class Object
    {
        static int s_NextId;
        int _id = ++s_NextId;
        string _name;
        internal bool m_Destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public int GetInstanceID() { return _id; }

        internal virtual void OnCloned() { _id = ++s_NextId; m_Destroyed = false; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return _id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.m_Scene = SceneManager.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Engine.Clone(original, parent, instantiateInWorldSpace, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, Tuple.Create(position, rotation));
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
                return Engine.LiveObjects().Where(g => g.activeInHierarchy).Cast<T>().ToArray();
            return Engine.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal Scene m_Scene;
        internal bool m_ActiveSelf = true;
        internal bool m_Live;
        internal bool m_IsAsset;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            m_Transform = (Transform)Activator.CreateInstance(tt);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool asClone)
        {
            this.name = name;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return transform.root.gameObject.m_Scene; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null ? !m_IsAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshLive(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
            if (typeof(Transform).IsAssignableFrom(type))
                return m_Transform.GetType() == type ? m_Transform : m_Transform.ReplaceWith(type);
            Component c = (Component)Activator.CreateInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal IEnumerable<Component> Alive { get { return m_Components.Where(c => !c.m_Destroyed); } }

        public T GetComponent<T>() { return Alive.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type t) { return Alive.FirstOrDefault(t.IsInstanceOfType); }
        public T[] GetComponents<T>() { return Alive.OfType<T>().ToArray(); }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in m_Transform.m_Children.ToArray())
                foreach (GameObject g in c.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            // The object itself is searched even when inactive, as in the engine.
            IEnumerable<GameObject> all = new[] { this }.Concat(m_Transform.m_Children.ToArray()
                .SelectMany(c => c.gameObject.SelfAndDescendants(includeInactive)));
            return all.SelectMany(g => g.Alive.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Unlike Unity, whose GetComponentInParent skips inactive objects by default, this stub
        /// checks every ancestor whatever its active state.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.LiveObjects())
            {
                if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                Transform t = g.transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.name == path[i];
                }
                if (ok) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        /// <summary>
        /// A tag that is not defined just yields an empty array here, unlike Unity, which throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                any |= Engine.SendToObject(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public bool CompareTag(string t) { return m_GameObject.tag == t; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (m_GameObject != null && m_GameObject.m_Live) Engine.EnabledChanged(this, value);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal List<Engine.InvokeTimer> m_Invokes = new List<Engine.InvokeTimer>();

        internal override void OnCloned()
        {
            base.OnCloned();
            m_Awoken = m_Started = false;
            m_Coroutines = new List<Coroutine>();
            m_Invokes = new List<Engine.InvokeTimer>();
        }


        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Engine.CallMethod(this, methodName, value, true);
            if (r is IEnumerator e) return Engine.StartCoroutine(this, e, methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.Where(c => c.m_MethodName == methodName).ToArray()) c.Stop();
        }

        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new Engine.InvokeTimer { method = methodName, due = Time.time + time, rate = repeatRate, frame = Time.frameCount });
        }

        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking(string methodName) { return m_Invokes.Any(i => i.method == methodName); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The header text is discarded, unlike Unity's HeaderAttribute, which keeps it in a public
    /// header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// The tooltip text is discarded, unlike Unity's TooltipAttribute, which keeps it in a public
    /// tooltip field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
