// Stand-in for the Unity engine: Resources and TextAsset, over the files in <app dir>/Resources.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static TextAsset Asset(string file) => new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(file) };

        /// <summary>Every file under Resources/path (subfolders too) as a TextAsset, by path order.</summary>
        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).Select(Asset).ToArray<Object>();
        }
    }
}
