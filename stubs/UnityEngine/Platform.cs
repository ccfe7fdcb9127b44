// Stand-in for the Unity engine: Debug, Application, Screen, Resources, Input and KeyCode.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("WARNING: ", message); }
        public static void LogError(object message) { Write("ERROR: ", message); }
        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Always false in this stub, whereas Unity reports true when running on a mobile device.
        /// </summary>
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// Only a flag for the host is set and the caller keeps running, whereas Unity ends the
        /// player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>Writes a blank 1x1 PNG under that name (no renderer here).</summary>
        [Obsolete("use ScreenCapture.CaptureScreenshot")]
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int height { get; private set; } = 1080;
        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
        }
        /// <summary>
        /// Width and full are ignored and height changes at once, whereas Unity applies the new
        /// resolution when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { height = h; }
    }

    public class Sprite : Object
    {
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
    }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        /// <summary>A prefab registered by the host under that path; Sprite, AudioClip and RuntimeAnimatorController: a blank placeholder named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            path = path.Replace('\\', '/');
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
                return EngineHost.s_Prefabs.TryGetValue(path, out var prefab) ? prefab as T : null;
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip) && typeof(T) != typeof(RuntimeAnimatorController) || !EngineHost.ArtExists(path)) return null;
            string key = typeof(T).Name + ":" + path;
            if (!EngineHost.s_Placeholders.TryGetValue(key, out var o))
                EngineHost.s_Placeholders[key] = o = (T)Activator.CreateInstance(typeof(T), true);
            o.m_Name = path;
            return (T)o;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
        public static bool GetMouseButtonDown(int button) { return EngineHost.s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return EngineHost.s_MouseUp[button]; }
        public static bool GetKeyDown(KeyCode key)
        {
            return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 ? EngineHost.s_MouseDown[key - KeyCode.Mouse0] : EngineHost.s_KeysDown.Contains(key);
        }
        public static bool anyKeyDown { get { return EngineHost.s_KeysDown.Count > 0 || Array.IndexOf(EngineHost.s_MouseDown, true) >= 0; } }
        public static int touchCount { get { return 0; } }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
