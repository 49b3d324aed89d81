// Stand-in for UnityEngine's runtime services: Time and Input (set by the host each frame), Debug
// and Application (log, URL, level loading and quitting are reported through logMessageReceived and
// quitting), Resources (files under the build's Resources folder, plus the prefabs the host adds),
// JsonUtility (public fields), PlayerPrefs (kept in memory) and the community helper PlayerPrefsX.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Log }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Time
    {
        /// <summary>Both advanced by the host, one frame at a time.</summary>
        public static float time, deltaTime;
    }

    public static class Input
    {
        /// <summary>Set by the host for the one frame of a tap.</summary>
        public static bool tapThisFrame;

        public static bool GetMouseButtonDown(int button) { return button == 0 && tapThisFrame; }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Report(message, LogType.Log); }
        public static void LogError(object message) { Application.Report(message, LogType.Error); }
    }

    public static class Application
    {
        public static event Action<string, string, LogType> logMessageReceived = delegate { };
        public static event Action quitting = delegate { };

        public static RuntimePlatform platform { get; set; }
        /// <summary>The app's bundle id, set by the host as the build's player settings would be.</summary>
        public static string identifier { get; set; }
        public static string loadedLevelName { get; private set; }

        internal static void Report(object message, LogType type) { logMessageReceived("" + message, "", type); }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>Leaves the scene: its objects are no longer found. The host builds the next one.</summary>
        public static void LoadLevel(string name)
        {
            GameObject.UnloadScene();
            loadedLevelName = name;
            Debug.Log("LoadLevel " + name);
        }

        public static void Quit() { quitting(); }
    }

    public static class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Makes a prefab loadable under path, as a file under Resources would be.</summary>
        public static void Add(string path, GameObject prefab) { loaded[path] = prefab; }

        /// <summary>The asset at path, without its extension, or null.</summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;
            var dir = Path.Combine(root, Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : loaded[path] = Read(file);
        }

        public static T[] LoadAll<T>(string path)
        {
            var dir = Path.Combine(root, path);
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f) : Enumerable.Empty<string>();
            var assets = files.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).ToList();
            assets.AddRange(loaded.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value));
            return assets.Select(a => a is GameObject && typeof(Component).IsAssignableFrom(typeof(T)) ? ((GameObject)a).GetComponent(typeof(T)) : a)
                         .OfType<T>().Distinct().ToArray();
        }

        private static Object Read(string file)
        {
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".png": asset = new Texture(); break;
                case ".physicsMaterial2D": asset = new PhysicsMaterial2D(); break;
                default: asset = new TextAsset { text = File.ReadAllText(file) }; break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    public static class JsonUtility
    {
        private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) ? (string)v : defaultValue; }
        public static void DeleteAll() { values.Clear(); }
    }
}

/// <summary>Stand-in for the community PlayerPrefsX helper: booleans kept as ints in PlayerPrefs.</summary>
public static class PlayerPrefsX
{
    public static void SetBool(string key, bool value) { UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0); }
    public static bool GetBool(string key, bool defaultValue = false) { return UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
}
