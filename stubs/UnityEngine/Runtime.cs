// Stands in for the engine: time, logging, preferences, the application, the screen and resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = 0;
            unscaledDeltaTime = Engine.FrameTime;
            time = 0;
            realtimeSinceStartup = 0;
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        static Time() { Reset(); }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the example prints it.</summary>
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { output("Error: " + message); }
        /// <summary>
        /// The context argument is ignored here, whereas Unity uses it to highlight that object
        /// when the message is selected in the editor console.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>A key/value store that lasts as long as the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>The stored value as text, for the example's prefs command.</summary>
        public static string Describe(string key)
        {
            object v;
            return values.TryGetValue(key, out v) ? v.ToString() : "(none)";
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static string bundleIdentifier = "com.example.game";
        public static bool isEditor;
        public static string lastOpenedURL;

        /// <summary>No scenes exist here: loading a level records its name.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            loadedLevelName = levelName;
            Debug.Log("Loaded level " + levelName);
            return new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            // This stub only records and logs the URL, whereas Unity opens it with the system's
            // default handler, such as a browser.
            lastOpenedURL = url;
            Debug.Log("Opened " + url);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        /// <summary>
        /// The fullscreen argument is ignored here, whereas Unity also switches fullscreen mode
        /// with it.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Resources
    {
        /// <summary>No assets exist here: a blank placeholder object named as asked.</summary>
        public static Object Load(string path)
        {
            // This stub never returns null, whereas Unity's Resources.Load returns null when no
            // asset exists at the path.
            GameObject placeholder = new GameObject(path);
            Engine.Unregister(placeholder);
            return placeholder;
        }
    }
}

namespace UnityEngine.SceneManagement
{
}
