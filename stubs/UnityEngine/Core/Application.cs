// Stand-in for the Unity engine: Application, Debug, PlayerPrefs (a file under persistentDataPath), Resources (files in the data folder's Resources/, else beside the program), SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string dataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in", "Data");
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in", "persistent");
        /// <summary>
        /// Always Android in this stub; Unity gives the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Here this only sets a flag for the host; in a Unity player it ends the application.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;

        /// <summary>The machine's UI language; English when none fits.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                var word = (c.IsNeutralCulture || c.Parent == null ? c : c.Parent).EnglishName.Split(' ', '(')[0];
                return Enum.TryParse(word, out SystemLanguage l) && l != SystemLanguage.Unknown ? l : SystemLanguage.English;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Host.Print("Warning: " + message);
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
                        prefs[kv.Key] = kv.Value[0] == 'i' ? int.Parse(kv.Value[2..]) : kv.Value[0] == 'f' ? float.Parse(kv.Value[2..], CultureInfo.InvariantCulture) : kv.Value[2..];
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs.ToDictionary(kv => kv.Key, kv => kv.Value switch
            {
                int i => "i:" + i,
                float f => "f:" + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "s:" + kv.Value
            })));
        }
    }

    /// <summary>
    /// Assets are files under Resources/ in the data folder (as in the editor), else beside the program: Load(path) gives a
    /// TextAsset from path.txt; Load&lt;T&gt; of a ScriptableObject fills T's public fields from path.json (enums by name; a
    /// GameObject or component by the name of a prefab the host made; any other engine object, e.g. a Sprite, as a blank one
    /// of that name).
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter(), new AssetNames() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { ti => { foreach (var p in ti.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList()) ti.Properties.Remove(p); } }
            }
        };

        /// <summary>
        /// Always looks for a TextAsset (path.txt) in this stub; Unity returns whatever asset is
        /// stored at that path.
        /// </summary>
        public static Object Load(string path) => Load<TextAsset>(path);

        public static T Load<T>(string path) where T : Object
        {
            var key = typeof(T).FullName + ":" + path;
            if (cache.TryGetValue(key, out var found)) return (T)found;
            bool text = typeof(T) == typeof(TextAsset);
            var file = new[] { Application.dataPath, AppContext.BaseDirectory }.Select(d => Path.Combine(d, "Resources", path + (text ? ".txt" : ".json"))).FirstOrDefault(File.Exists);
            if (file == null) return null;
            var asset = text ? new TextAsset(File.ReadAllText(file)) : (Object)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), json);
            if (!text) Object.Fill(asset);
            asset.name = Path.GetFileName(path);
            cache[key] = asset;
            return (T)asset;
        }

        sealed class AssetNames : JsonConverterFactory
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) => (JsonConverter)Activator.CreateInstance(typeof(ByName<>).MakeGenericType(t));
        }

        sealed class ByName<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                var n = reader.GetString();
                var prefab = GameObject.prefabs.FirstOrDefault(g => g.name == n);
                if (typeof(T) == typeof(GameObject)) return prefab as T;
                if (typeof(Component).IsAssignableFrom(typeof(T))) return prefab?.GetComponent<T>();
                var a = (T)Activator.CreateInstance(typeof(T), true);
                a.name = n;
                return a;
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) => writer.WriteStringValue(value.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the next frame, before any Start: every root object not kept by DontDestroyOnLoad is destroyed, then the host's builder of that scene runs.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        internal static void Load()
        {
            var name = Host.pendingScene;
            Host.pendingScene = null;
            if (!Host.scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
            foreach (var g in GameObject.scene.ToArray())
                if (g.transform.p is null && !g.keep) Object.Kill(g);
            build();
        }
    }
}
