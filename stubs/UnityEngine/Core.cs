// Stand-in for Unity's Time, Debug, Application, PlayerPrefs, Screen, Resources, SceneManager and script
// attributes (the engine isn't here).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)t;
        /// <summary>
        /// Fixed at 0.02 with no setter; Unity lets a script set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        /// <summary>
        /// Every frame advances exactly 0.02 seconds of unscaled time, whereas Unity measures the
        /// real time each frame took.
        /// </summary>
        internal static void Advance()
        {
            unscaledDeltaTime = 0.02f;
            deltaTime = 0.02f * timeScale;
            t = System.Math.Round(t + 0.02 * timeScale, 9);
            ut = System.Math.Round(ut + 0.02, 9);
            frameCount++;
        }
        internal static void Reset() { t = ut = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Application.Emit(Text(message), "", LogType.Log);
        public static void LogWarning(object message) => Application.Emit(Text(message), "", LogType.Warning);
        public static void LogError(object message) => Application.Emit(Text(message), "", LogType.Error);
        public static void LogException(System.Exception exception) =>
            Application.Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception, exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Emit(string condition, string stackTrace, LogType type, System.Exception e = null)
        {
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            System.Console.WriteLine(prefix + (e != null ? e.ToString() : condition));
            var handlers = logMessageReceived;
            if (handlers == null) return;
            foreach (LogCallback h in handlers.GetInvocationList())
            {
                try { h(condition, stackTrace, type); }
                catch (System.Exception ex) { System.Console.WriteLine("[Exception] in a log handler: " + ex.GetType().Name + ": " + ex.Message); }
            }
        }
        internal static void Reset() { logMessageReceived = null; }

        public static void LoadLevel(string name) => Engine.QueueLoad(name, -1);
        public static void LoadLevel(int index) => Engine.QueueLoad(null, index);
        /// <summary>
        /// Only prints the URL; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => System.Console.WriteLine("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Save does nothing; Unity writes PlayerPrefs to disk.
        /// </summary>
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T x ? x : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void Save() { }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720; Unity reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>
        /// Only finds what the host registered with EngineHost.AddResource; Unity loads assets from
        /// Resources folders.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out var o) && o ? o : null;
        public static Object GetBuiltinResource(System.Type type, string path)
        {
            var o = (Object)System.Activator.CreateInstance(type, true);
            o.name = System.IO.Path.GetFileNameWithoutExtension(path);
            return o;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : System.Attribute
    {
        internal System.Type type;
        public RequireComponentAttribute(System.Type requiredComponent) { type = requiredComponent; }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : System.Attribute { }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}

namespace UnityEngine.SceneManagement
{
    // The game imports this namespace; the scenes themselves are held by the engine (EngineHost.AddScene).
    public static class SceneManager { }
}
