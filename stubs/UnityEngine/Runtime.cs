// Stand-in for the Unity engine's runtime services (Time, Debug, Application, Resources, LayerMask, Screen,
// Cursor, Sprite): plain state, with time advanced by Engine and the log kept for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range."); _timeScale = value; }
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Every line logged since the last reset, prefixed by its level; the host reads it.</summary>
        public static readonly List<string> Lines = new List<string>();

        /// <summary>Host setting: also write each line to the console.</summary>
        public static bool Echo;

        static void Add(string level, object message)
        {
            string line = level + message;
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        internal static void Clear() { Lines.Clear(); }

        public static void Log(object message) { Add("", message); }
        public static void LogError(object message) { Add("[Error] ", message); }
        public static void LogException(Exception e) { Add("[Exception] ", e); }
    }

    public static class Application
    {
        static string _persistent;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit, which first sends OnApplicationQuit to every live script; the host decides what quitting means.</summary>
        public static bool QuitRequested { get; internal set; }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>The save folder; the host may point it elsewhere (tests use a temporary one).</summary>
        public static string persistentDataPath
        {
            get { return _persistent ?? (_persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HillRacer")); }
            set { _persistent = value; }
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public sealed class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object[]> s_Cache = new Dictionary<string, Object[]>();

        /// <summary>Loads the sprites whose files lie under Resources/path beside the program, named after the files,
        /// in natural order (numbers within names compare by value).</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!s_Cache.TryGetValue(path, out Object[] all))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                all = !Directory.Exists(dir) ? new Object[0] : Directory.GetFiles(dir, "*.png", SearchOption.AllDirectories)
                    .Select(Path.GetFileNameWithoutExtension)
                    .OrderBy(n => Regex.Replace(n, @"\d+", m => m.Value.PadLeft(10, '0')), StringComparer.Ordinal)
                    .Select(n => (Object)Sprite.Create(n)).ToArray();
                s_Cache[path] = all;
            }
            return all.OfType<T>().ToArray();
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { null, null, null, null, null, null, null, null, "Terrain" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
