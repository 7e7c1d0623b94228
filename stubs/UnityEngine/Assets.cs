// Stand-in for the Unity engine's assets: Resources (assets the host registered, else files under the
// build output's Resources/ folder), ScriptableObject, TextAsset, Sprite (a blank placeholder with a
// name and a size), Texture2D and AudioClip. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// A .json or .txt file loads as a TextAsset; a .json file asked for as a ScriptableObject
        /// type fills a new instance of that type. A missing asset is null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out Object asset)) return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            foreach (string extension in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (!File.Exists(file)) continue;
                string text = File.ReadAllText(file);
                string name = Path.GetFileNameWithoutExtension(file);
                if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(text) { name = name };
                if (!typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) || extension != ".json") return null;
                ScriptableObject filled = ScriptableObject.CreateInstance(systemTypeInstance);
                using (JsonDocument json = JsonDocument.Parse(text)) Serialization.Fill(filled, json.RootElement);
                filled.name = name;
                return filled;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }

        internal static Sprite Placeholder(string name)
        {
            return new Sprite { name = name };
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    public sealed class AudioClip : Object { }
}
