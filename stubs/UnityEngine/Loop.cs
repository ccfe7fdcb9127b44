// Stand-in for the Unity engine: the player loop, script messages, coroutines, Time, Instantiate/Destroy and the host API (EngineHost).
#pragma warning disable SYSLIB0050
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
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; m_Stack.Push(routine); }
        internal void Stop() { m_Done = true; m_Owner.m_Coroutines.Remove(this); }
    }

    public static class Time
    {
        public static float time { get { return (float)EngineHost.s_Time; } }
        /// <summary>
        /// Always FrameStep, the fixed step each Frame adds to time; Unity measures the real length
        /// of the last frame instead.
        /// </summary>
        public static float deltaTime { get { return EngineHost.FrameStep; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    /// <summary>The host's side of the stand-in: scenes, prefabs, the loop, input and the log.</summary>
    public static class EngineHost
    {
        // ---- host API ----
        public static string[] SceneNames = new string[0];
        public static Action<string, int> ComposeScene;
        public static float FrameStep = 0.05f;
        public static bool QuitRequested;
        public static readonly List<string> Log = new List<string>();
        public static Vector3 MousePosition;

        /// <summary>Runs build with Awake/OnEnable deferred; then wakes every component whose object is active, in creation order.</summary>
        public static void Compose(Action build)
        {
            s_Suspend++;
            try { build(); }
            finally { s_Suspend--; if (s_Suspend == 0) foreach (var c in s_Components.ToArray()) Refresh(c); }
        }

        /// <summary>An inactive template kept outside any scene; children added under it belong to it.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.m_ActiveSelf = false;
            go.m_Kind = GameObject.KindPrefab;
            return go;
        }
        public static void RegisterPrefab(string path, GameObject prefab) { s_Prefabs[path.Replace('\\', '/')] = prefab; }
        /// <summary>Whether Resources holds art (a blank placeholder) under a path; set by the host.</summary>
        public static Func<string, bool> ArtExists = path => true;

        public static void PressMouse(int button) { s_MouseDown[button] = true; }
        public static void ReleaseMouse(int button) { s_MouseUp[button] = true; }
        /// <summary>A mouse "key" is a click of that button: down and up in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) { PressMouse(key - KeyCode.Mouse0); ReleaseMouse(key - KeyCode.Mouse0); }
            else s_KeysDown.Add(key);
        }

        public static IEnumerable<GameObject> RootObjects()
        {
            return s_Objects.Where(g => !g.m_Destroyed && g.m_Transform.m_Parent == null && g.m_Kind != GameObject.KindPrefab).ToList();
        }

        /// <summary>One frame: Start, Update, coroutines, then destroys and a queued scene load; input cleared, time advanced.</summary>
        public static void Frame()
        {
            s_Frame++;
            foreach (var c in s_Components.ToArray())
                if (c is Behaviour b && b.m_Live && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Send(b, "Start", null);
                }
            // Only EngineUpdate and Update run here; Unity also calls FixedUpdate and LateUpdate
            // each frame, which this loop never sends.
            foreach (var c in s_Components.ToArray())
                if (c is Behaviour b && b.m_Live && b.m_Started && !b.m_Destroyed)
                {
                    try { b.EngineUpdate(); } catch (Exception e) { LogException(e); }
                    if (!b.m_Destroyed && b.m_Live) Send(b, "Update", null);
                }
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && s_Frame >= co.m_ResumeFrame && s_Time >= co.m_ResumeTime && (co.m_WaitFor == null || co.m_WaitFor.m_Done))
                    Resume(co);
            s_Coroutines.RemoveAll(co => co.m_Done);
            DoPendingDestroys();
            if (s_PendingScene >= 0) LoadSceneNow();
            DoPendingDestroys();
            Array.Clear(s_MouseDown, 0, 3);
            Array.Clear(s_MouseUp, 0, 3);
            s_KeysDown.Clear();
            s_Time += FrameStep;
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>For tests: destroys every object, forgets prefabs, clears the log; time 0, no active scene.</summary>
        public static void Reset()
        {
            foreach (var g in s_Objects.ToArray()) if (g.m_Transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear(); s_Components.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear();
            s_Prefabs.Clear(); s_Placeholders.Clear(); Log.Clear();
            s_Time = 0; s_Frame = 0; s_Suspend = 0; s_PendingScene = -1;
            s_ActiveScene = new Scene("", -1);
            Array.Clear(s_MouseDown, 0, 3); Array.Clear(s_MouseUp, 0, 3); s_KeysDown.Clear();
            MousePosition = Vector3.zero; QuitRequested = false;
            UnityEngine.EventSystems.EventSystem.current = null;
        }

        // ---- internals ----
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        internal static readonly bool[] s_MouseDown = new bool[3], s_MouseUp = new bool[3];
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static double s_Time;
        internal static int s_Frame, s_Suspend, s_PendingScene = -1;
        internal static Scene s_ActiveScene = new Scene("", -1);

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e);
        }

        // Script messages: found by name on the most derived script class that declares them, any visibility.
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_Messages.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t.Assembly != typeof(EngineHost).Assembly && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (argc < 0 || x.GetParameters().Length == argc));
            return s_Messages[key] = m;
        }
        internal static void Send(Behaviour b, string name, object[] args)
        {
            var m = FindMethod(b.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, args);
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { LogException(e); }
        }
        internal static void SendMessage(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                var m = FindMethod(c.GetType(), name, -1);
                if (m == null) continue;
                received = true;
                int n = m.GetParameters().Length;
                try { m.Invoke(c, n == 0 ? null : new object[n]); }
                catch (Exception e) { LogException(e); }
            }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>Brings a component's state in line with its object: Awake, OnEnable, OnDisable (deferred inside Compose).</summary>
        internal static void Refresh(Component c)
        {
            if (s_Suspend > 0 || c.m_Destroyed || !(c is Behaviour b)) return;
            var go = b.m_GameObject;
            if (!go.activeInHierarchy) StopCoroutines(b);
            if (go.activeInHierarchy && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake", null);
                if (b.m_Destroyed) return;
            }
            bool live = go.activeInHierarchy && b.enabled && b.m_Awoken;
            if (live && !b.m_Live)
            {
                b.m_Live = true;
                try { b.EngineEnable(); } catch (Exception e) { LogException(e); }
                Send(b, "OnEnable", null);
            }
            else if (!live && b.m_Live)
            {
                b.m_Live = false;
                try { b.EngineDisable(); } catch (Exception e) { LogException(e); }
                Send(b, "OnDisable", null);
            }
        }
        static void StopCoroutines(Behaviour b) { if (b is MonoBehaviour mb) mb.StopAllCoroutines(); }
        internal static void RefreshTree(GameObject go)
        {
            if (s_Suspend > 0) return;
            foreach (var c in go.m_Components.ToArray()) Refresh(c);
            foreach (var t in go.m_Transform.m_Children.ToArray()) RefreshTree(t.m_GameObject);
        }

        // Coroutines: a stack of enumerators; a nested IEnumerator runs inside the same coroutine.
        internal static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.Stop(); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                co.m_ResumeFrame = s_Frame + 1; co.m_ResumeTime = 0; co.m_WaitFor = null;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.m_ResumeTime = s_Time + w.m_Seconds;
                else if (y is Coroutine other) co.m_WaitFor = other;
                return;
            }
        }

        /// <summary>Steps a coroutine; those waiting on it go on in the same frame when it ends.</summary>
        static void Resume(Coroutine co)
        {
            Step(co);
            if (co.m_Done) foreach (var w in s_Coroutines.ToArray()) if (w.m_WaitFor == co && !w.m_Done) Resume(w);
        }

        // Destruction.
        static void DoPendingDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                foreach (var t in go.m_Transform.m_Children.ToArray()) DestroyNow(t.m_GameObject);
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Destroyed = true;
                s_Components.Remove(go.m_Transform);
                s_Objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) { DestroyComponent(c); c.m_GameObject.m_Components.Remove(c); }
            else obj.m_Destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c is Transform || c.m_Destroyed) return;
            if (c is Behaviour b)
            {
                StopCoroutines(b);
                if (b.m_Live)
                {
                    b.m_Live = false;
                    try { b.EngineDisable(); } catch (Exception e) { LogException(e); }
                    Send(b, "OnDisable", null);
                }
                if (b.m_Awoken) Send(b, "OnDestroy", null);
                StopCoroutines(b);
            }
            c.m_Destroyed = true;
            s_Components.Remove(c);
        }

        // Scenes.
        static void LoadSceneNow()
        {
            int index = s_PendingScene;
            s_PendingScene = -1;
            foreach (var g in RootObjects().ToArray()) if (g.m_Kind == GameObject.KindScene) DestroyNow(g);
            string name = SceneNames[index];
            s_ActiveScene = new Scene(name, index);
            try { Compose(() => { if (ComposeScene != null) ComposeScene(name, index); }); }
            catch (Exception e) { LogException(e); }
            foreach (var c in s_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_GameObject.InWorld && mb.m_GameObject.activeInHierarchy)
                    Send(mb, "OnLevelWasLoaded", new object[] { index });
        }

        // Instantiate: a copy of the whole tree, fields copied, references inside the tree pointed at the copies.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.m_Name = original.m_Name + "(Clone)";
                CopyFields(original, copy, map);
                return copy;
            }
            s_Suspend++;
            GameObject root;
            try
            {
                var pairs = new List<KeyValuePair<Component, Component>>();
                root = CopyTree(srcGo, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                var st = srcGo.m_Transform; var rt = root.m_Transform;
                root.m_Name = srcGo.m_Name + "(Clone)";
                root.m_ActiveSelf = srcGo.m_ActiveSelf || (st.m_Parent == null && srcGo.m_Kind == GameObject.KindPrefab);
                bool local = parent != null && !worldPositionStays && position == null;
                rt.m_LocalPosition = local ? st.m_LocalPosition : st.position;
                rt.m_LocalEuler = local ? st.m_LocalEuler : st.eulerAngles;
                rt.m_LocalScale = local ? st.m_LocalScale : st.lossyScale;
                if (parent != null) rt.SetParent(parent, !local);
                if (position != null) { rt.position = position.Value; rt.rotation = rotation.Value; }
            }
            finally { s_Suspend--; }
            RefreshTree(root);
            return (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.m_Name, src.m_Transform is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf; go.layer = src.layer;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, go.m_Transform));
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                var cc = CopyTree(child.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }
        static readonly object Keep = new object();
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == typeof(EngineHost).Assembly && f.IsNotSerialized) continue;
                    var v = CopyValue(f.GetValue(src), map);
                    if (v != Keep) f.SetValue(dst, v);
                }
        }
        /// <summary>Unity objects: the copy if inside the tree, else the same; arrays, Lists, dictionaries and [Serializable] objects: copied;
        /// delegates: pointed at the copies; other plain objects: the copy keeps its own constructed value (Keep), as the engine does not copy them.</summary>
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (t.IsValueType)
            {
                if (t.Assembly == typeof(EngineHost).Assembly) return v;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var fv = CopyValue(f.GetValue(v), map);
                    if (fv != Keep) f.SetValue(v, fv);
                }
                return v;
            }
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                map[v] = n;
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map); n.SetValue(e == Keep ? a.GetValue(i) : e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in (IList)v) { var ce = CopyValue(e, map); n.Add(ce == Keep ? e : ce); }
                return n;
            }
            // Dictionaries are copied here, but Unity does not serialize them, so a Unity clone
            // does not get the original's entries.
            if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                map[v] = n;
                foreach (DictionaryEntry e in d) { var k = CopyValue(e.Key, map); var ev = CopyValue(e.Value, map); n[k == Keep ? e.Key : k] = ev == Keep ? e.Value : ev; }
                return n;
            }
            // Delegates carry over to the copy, retargeted at copied objects; Unity serializes no
            // delegates, so a Unity clone gets none of the original's AddListener calls or
            // delegate fields.
            if (v is Delegate del)
            {
                Delegate r = null;
                foreach (var x in del.GetInvocationList())
                    r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(t, nt, x.Method) : x);
                return r;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Namespace?.StartsWith("System") != true)
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                // Mapping the original first keeps shared references shared and cycles closed in
                // the copy; Unity inlines each serializable class, so two fields holding one
                // object there become two separate copies.
                map[v] = n;
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var fv = CopyValue(f.GetValue(v), map);
                        f.SetValue(n, fv == Keep ? f.GetValue(v) : fv);
                    }
                return n;
            }
            return Keep;
        }
    }
}
