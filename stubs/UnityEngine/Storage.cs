// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a JSON file, Resources read from
// the Resources folder copied next to the build, and WWW's URL escaping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Dictionary<string, string> _values = Read();

        /// <summary>
        /// Where the preferences are kept; setting it reads them from that file. Not a Unity API.
        /// </summary>
        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                _values = Read();
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return int.Parse(GetString(key, defaultValue.ToString()));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            _values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values));
        }

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(_filePath))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_filePath));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// The path may leave out the file's extension. A GameObject is a prefab whose file names its
        /// components, one a line. A missing file gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!File.Exists(file))
                file = Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(file) + ".*").FirstOrDefault();
            if (file == null)
                return null;
            var text = File.ReadAllText(file);
            if (typeof(T) == typeof(GameObject))
            {
                var components = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                return (T)(Object)new GameObject(Path.GetFileName(path), components.Select(c => typeof(GameObject).Assembly.GetType(c.Trim(), true)).ToArray());
            }
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = text };
        }
    }

    public class WWW
    {
        /// <summary>
        /// Form encoding: a space becomes '+'.
        /// </summary>
        public static string EscapeURL(string s)
        {
            return HttpUtility.UrlEncode(s);
        }
    }
}
