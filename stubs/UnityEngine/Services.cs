// Stand-in for Unity's static services: Debug (writes a line to standard error), Application,
// Camera (world = screen), PlayerPrefs (kept in the file that PLAYERPREFS names), Resources
// (text assets beside the program), Social (hands on to the sign-in stand-in) and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum SystemLanguage { English = 10, Vietnamese = 39 }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always English here, whatever the machine's language is. Unity reports the device's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string identifier => "com.example.hexapuzzle";
        public static string companyName => "DefaultCompany";
        /// <summary>
        /// Only sets a flag and writes PlayerPrefs to its file, where Unity's Quit closes the
        /// player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; PlayerPrefs.Save(); }
        /// <summary>
        /// Only writes the URL to the log, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public Color backgroundColor;
        public static Camera main
        {
            get
            {
                // Makes a camera on first use when none is held. Unity returns null when no
                // enabled camera is tagged MainCamera.
                if (mainCamera == null) mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
                return mainCamera;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/&lt;path&gt;.txt beside the program as a TextAsset; null if absent.</summary>
        public static Object Load(string path) => Load(path, typeof(TextAsset));
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (type != typeof(TextAsset) && type != typeof(Object) || !File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    /// <summary>Values kept as lines "key\ttype\tvalue" (backslash escapes) in the PLAYERPREFS file.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p.Length > 0 ? p : "PlayerPrefs.txt";

        static Dictionary<string, (char type, string value)> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, (char type, string value)>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length == 3 && parts[1].Length == 1) values[Unescape(parts[0])] = (parts[1][0], Unescape(parts[2]));
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void SetString(string key, string value) => Values[key] = ('s', value ?? "");
        public static void SetInt(string key, int value) => Values[key] = ('i', value.ToString());
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v.type == 's' ? v.value : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v.type == 'i' ? int.Parse(v.value) : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + kv.Value.type + "\t" + Escape(kv.Value.value)));
        }
    }

    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback) =>
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, board, callback);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.SceneManagement { internal static class SceneManagementStandIn { } }
namespace UnityEngine.SocialPlatforms { internal static class SocialPlatformsStandIn { } }
