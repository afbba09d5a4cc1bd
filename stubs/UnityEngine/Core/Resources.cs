// Stand-in for the engine's Resources, TextAsset, ScriptableObject and JsonUtility: assets are
// files in the Resources folder beside the program; a TextAsset is a text or XML file, and a
// ScriptableObject is filled from a JSON file by JsonUtility, which System.Text.Json carries.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        /// <summary>The folder assets are read from; by default Resources beside the program.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            var basePath = Path.Combine(Folder, path.Replace('\\', '/'));
            var file = Directory.Exists(Path.GetDirectoryName(basePath))
                ? Directory.GetFiles(Path.GetDirectoryName(basePath), Path.GetFileName(basePath) + ".*").FirstOrDefault()
                : null;
            if (file == null)
            {
                return null;
            }
            var text = File.ReadAllText(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var asset = (Object)JsonUtility.FromJson(text, type);
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            }
            return new TextAsset(text) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>NULs at the end are dropped, as the engine's parser ignores the zeros a string read from a fixed-size network buffer ends with.</summary>
        public static object FromJson(string json, Type type)
        {
            return JsonSerializer.Deserialize(json.TrimEnd('\0'), type, options);
        }
    }
}
