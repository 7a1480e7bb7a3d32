// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity engine): text assets are read from Resources/ beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only text assets can be loaded in this stub, and any other asset type gives null;
            // Unity loads any asset type found under Resources.
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) } as T;
            return null;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }
}
