// Stand-in for the Unity engine: renderers, particles, Animator/Animation (states end after a short fixed time), Camera and the flat-world raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Component
    {
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        internal MinMaxCurve m_StartLifetime = 5f;
        public void Play() { }
        public void Stop() { }
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>How long (game time) a state entered by a parameter change, a trigger or Rebind lasts.</summary>
        internal const float StateTime = 0.5f;
        [NonSerialized] float m_StateUntil = -1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        void EnterState() { m_StateUntil = Time.time + StateTime; }
        public void SetTrigger(string name) { EnterState(); }
        public void SetBool(string name, bool value) { EnterState(); }
        public void SetInteger(string name, int value) { EnterState(); }
        public void SetFloat(string name, float value) { EnterState(); }
        public void Rebind() { EnterState(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(Time.time < m_StateUntil); }
    }

    /// <summary>The state entered by the last parameter change: it answers to any name or tag until it ends.</summary>
    public struct AnimatorStateInfo
    {
        readonly bool m_InState;
        internal AnimatorStateInfo(bool inState) { m_InState = inState; }
        public bool IsName(string name) { return m_InState; }
        public bool IsTag(string tag) { return m_InState; }
    }

    public class AnimationClip : Object { }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float normalizedTime;
        public float speed = 1f;
    }

    public enum PlayMode { StopAll = 4 }

    /// <summary>Legacy Animation: a played clip counts as playing for a short fixed time.</summary>
    public class Animation : Behaviour
    {
        internal const float PlayTime = 0.5f;
        internal List<AnimationState> m_States = new List<AnimationState>();
        [NonSerialized] string m_Playing;
        [NonSerialized] float m_Until = -1f;

        public void AddClip(AnimationClip clip, string newName) { m_States.Add(new AnimationState { name = newName }); }
        public int GetClipCount() { return m_States.Count; }
        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
        /// <summary>Plays the default (first added) clip.</summary>
        public bool Play(PlayMode mode)
        {
            if (m_States.Count == 0) return false;
            m_Playing = m_States[0].name;
            m_Until = Time.time + PlayTime;
            return true;
        }
        public bool isPlaying { get { return m_Playing != null && Time.time < m_Until; } }
        public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first live camera.</summary>
        public static Camera main
        {
            get
            {
                // Any live camera in the world qualifies, whereas Unity's Camera.main returns the
                // first enabled camera tagged MainCamera.
                foreach (var c in EngineHost.s_Components) if (c is Camera cam && cam.m_Live && cam.m_GameObject.InWorld) return cam;
                return null;
            }
        }
        /// <summary>
        /// The screen x,y become world x,y unchanged, whereas Unity projects the point through the
        /// camera's position and view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, pos.y, transform.position.z)); }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The active object on the asked layers whose rectangle holds the ray's x,y: its RectTransform's rect,
        /// else a unit box scaled by its scale around its position. Nearest = smallest z, then last in the hierarchy.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // maxDistance is ignored, so a hit at any depth counts, unlike Unity, which limits
            // hits to that distance.
            Transform best = null;
            foreach (var root in EngineHost.RootObjects()) Visit(root.transform, ray.origin, layerMask, ref best);
            hitInfo = new RaycastHit { transform = best };
            return best != null;
        }
        static void Visit(Transform t, Vector3 p, int mask, ref Transform best)
        {
            if (!t.m_GameObject.activeInHierarchy) return;
            if ((mask & (1 << t.m_GameObject.layer)) != 0 && WorldRect(t).Contains(p) && (best == null || t.position.z <= best.position.z)) best = t;
            foreach (var c in t.m_Children) Visit(c, p, mask, ref best);
        }
        internal static Rect WorldRect(Transform t)
        {
            if (t is RectTransform rt) return rt.WorldRect();
            Vector3 pos = t.position, s = t.lossyScale;
            return new Rect(pos.x - Math.Abs(s.x) / 2, pos.y - Math.Abs(s.y) / 2, Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Always true, and cam is ignored, whereas Unity returns false when the ray through
            // the point misses the rectangle's plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
