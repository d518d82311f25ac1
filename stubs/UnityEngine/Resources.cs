// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle (Unity engine stand-in).
// Resources.Load reads the files the project ships under a Resources folder beside the program: text, and prefabs
// as placeholder files (<name>.prefab, see PlaceholderAsset); art that is not shipped comes back as a blank
// placeholder, other prefabs and missing text as null. An asset bundle file is a placeholder file too.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    public static partial class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        /// <summary>The folder that holds the shipped Resources (copied beside the program by the build).</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FindFile(string path)
        {
            string basePath = Path.Combine(Root, path);
            return s_textExtensions.Select(e => basePath + e).FirstOrDefault(File.Exists);
        }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
            string prefab = Path.Combine(Root, path + ".prefab");
            if (File.Exists(prefab) && (type == typeof(Object) || type == typeof(GameObject))) return new PlaceholderAsset(File.ReadAllText(prefab)).Load(Path.GetFileName(path));
            if (type == typeof(Object) || type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            return Placeholder(type, Path.GetFileName(path));
        }
        /// <summary>A blank placeholder asset of the given type (missing art).</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public partial class AssetBundle : Object
    {
        PlaceholderAsset m_contents = new PlaceholderAsset("");
        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path), m_contents = new PlaceholderAsset(File.ReadAllText(path)) } : null; }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; }
        // The names GetAllAssetNames reports, those of the placeholder file.
        public bool Contains(string name) { return name != null && Array.IndexOf(GetAllAssetNames(), name.ToLowerInvariant()) >= 0; }
        public Object LoadAsset(string name) { return m_contents.Load(name); }
        public Object LoadAsset(string name, Type type) { var asset = LoadAsset(name); return type.IsInstanceOfType(asset) ? asset : null; }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset<T>(name) }; }
        public string[] GetAllAssetNames() { return m_contents.Names.Select(n => n.ToLowerInvariant()).ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
    }
    public partial class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
    public partial class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
}
