// Stand-in for the Unity engine's Resources and TextAsset (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads what the host registered under a path, else a text file under Host.ResourcesFolder.</summary>
    public static class Resources
    {
        static readonly string[] extensions = { ".txt", ".xml", ".json", ".bytes" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (Host.resources.TryGetValue(path, out Object o) && o && type.IsInstanceOfType(o)) return o;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Host.ResourcesFolder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            return null;
        }
    }

    /// <summary>A text file loaded as an asset.</summary>
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get; }
        public byte[] bytes { get; internal set; }
        public override string ToString() => text;
    }
}
