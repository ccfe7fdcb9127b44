// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] internal string m_Name;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal int m_Id = ++s_NextId;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)EngineHost.Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineHost.Clone(original, null, false, position, rotation); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.s_PendingDestroy.Add(obj); }
        [Obsolete("use Object.Destroy")] public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_GameObject;
            // Any object in a hierarchy marks its topmost ancestor as kept, unlike Unity, which
            // keeps only root GameObjects and their components and warns, doing nothing, for an
            // object that has a parent.
            if (go != null) go.m_Transform.root.m_GameObject.m_Kind = GameObject.KindKept;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched, so asking for GameObject gives null in this stub,
            // whereas Unity can also find GameObjects this way.
            foreach (var c in EngineHost.s_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.InWorld && c.m_GameObject.activeInHierarchy) return c;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        internal override string GetName() { return m_GameObject.m_Name; }
        internal override void SetName(string value) { m_GameObject.m_Name = value; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { EngineHost.SendMessage(m_GameObject, methodName); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        [NonSerialized] internal bool m_Awoken, m_Live, m_Started;
        public bool enabled { get { return m_Enabled; } set { if (m_Enabled == value) return; m_Enabled = value; EngineHost.Refresh(this); } }
        // Hooks for the stand-in's own components (scripts get their messages by name instead).
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineUpdate() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            EngineHost.s_Coroutines.Add(co);
            EngineHost.Step(co);
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in m_Coroutines.ToArray()) if (co.m_Routine == routine) co.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopAllCoroutines() { foreach (var co in m_Coroutines.ToArray()) co.Stop(); }
    }

    public sealed class GameObject : Object
    {
        internal const int KindScene = 0, KindKept = 1, KindPrefab = 2;
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal int m_Kind;

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            m_Name = name;
            EngineHost.s_Objects.Add(this);
            Attach(rect ? new RectTransform() : new Transform());
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform t) m_Transform = t;
            m_Components.Add(c);
            EngineHost.s_Components.Add(c);
        }
        internal GameObject Root { get { return m_Transform.root.m_GameObject; } }
        /// <summary>In the active scene or kept across loads (not a prefab template, not destroyed).</summary>
        internal bool InWorld { get { return !m_Destroyed && Root.m_Kind != KindPrefab; } }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineHost.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.BecomeRect();
                return m_Transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineHost.Refresh(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
            list.AddRange(t.m_GameObject.m_Components.OfType<T>());
            foreach (var c in t.m_Children.ToArray()) Collect(c, includeInactive, list);
        }

        /// <summary>The first active object with that name (the active scene and the kept ones).</summary>
        public static GameObject Find(string name)
        {
            // The whole argument is compared to the object's own name, so a path such as "A/B"
            // matches only an object literally named that, unlike Unity, whose GameObject.Find
            // follows '/' through the hierarchy.
            foreach (var g in EngineHost.s_Objects) if (g.m_Name == name && g.InWorld && g.activeInHierarchy) return g;
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
