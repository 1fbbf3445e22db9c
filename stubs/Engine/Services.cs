// Stand-in for UnityEngine's services: Resources, TextAsset, PlayerPrefs, Random, Time, Debug, Application, Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;

        public TextAsset(string text) { _text = text; }

        public string text { get { return _text; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Load&lt;T&gt; casts whichever matching file comes first, so when files of different
        /// types share a name and the first one is not a T, the result is null; Unity returns only
        /// an asset of type T.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null)
                return null;
            if (!cache.TryGetValue(file, out Object asset))
            {
                if (file.EndsWith(".prefab"))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                        asset = Build(Path.GetFileNameWithoutExtension(file), doc.RootElement, null);
                }
                else
                    asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
                cache[file] = asset;
            }
            return asset;
        }

        static GameObject Build(string name, JsonElement desc, Transform parent)
        {
            var go = new GameObject(name, false);
            go.transform.parentT = parent;
            if (parent != null)
                parent.children.Add(go.transform);
            if (desc.TryGetProperty("size", out JsonElement size))
                ((RectTransform)go.transform).sizeDelta = new Vector2(size[0].GetSingle(), size[1].GetSingle());
            if (desc.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type type = FindType(c.GetString());
                    if (type == null)
                        Debug.LogError("Prefab " + name + ": no component type " + c.GetString());
                    else
                        go.AddComponent(type);
                }
            if (desc.TryGetProperty("text", out JsonElement label))
                go.GetComponent<UnityEngine.UI.Text>().text = label.GetString();
            if (desc.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                    Build(child.GetProperty("name").GetString(), child, go.transform);
            return go;
        }

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type found))
            {
                var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                }).Where(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
                found = all.FirstOrDefault(t => t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI") ?? all.FirstOrDefault();
                types[name] = found;
            }
            return found;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string _file;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_values == null || file != _file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteKey(string key) { Values.Remove(key); }

        /// <summary>
        /// Values reach the file only when Save is called; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            if (_values != null)
                File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }

        internal static void Unload() { _values = null; }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        public static int Range(int min, int max)
        {
            return min >= max ? min : _rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)(_rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static bool Echo = true;

        public static event Action<string> Logged;

        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(string line)
        {
            if (Echo)
                Console.WriteLine(line);
            Logged?.Invoke(line);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Always reports Android, whatever the host actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = 60;
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("TRIBE_DATA");
                string path = string.IsNullOrEmpty(env)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TribeMaster")
                    : env;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                string v = entry?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                           ?? entry?.GetName().Version?.ToString() ?? "";
                int plus = v.IndexOf('+');
                return plus < 0 ? v : v.Substring(0, plus);
            }
        }

        /// <summary>
        /// Only prints the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>
        /// Only sets Engine.quit; the player itself is not closed here.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 portrait size, not the size of any real screen.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // A random id kept in the device_id file, so it changes whenever that file is
                // removed, unlike Unity, which takes it from the device.
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
