// Stand-in for the Unity engine: AssetBundle from memory (a bundle is read as text: one asset path a line,
// optionally "<TAB>TypeName", and "name: <bundle name>" for the name the bundle was built with), placeholder
// assets (a ScriptableObject takes its values from <path>.asset, see Core/Resources.Asset.cs), async requests, and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        readonly List<KeyValuePair<string, string>> assets = new List<KeyValuePair<string, string>>();
        public AssetBundle() { }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0) return null;
            var b = new AssetBundle();
            string text;
            try { text = new UTF8Encoding(false, true).GetString(binary); } catch (ArgumentException) { text = ""; }
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.Trim('\r', ' ', '\uFEFF');
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("name:")) { b.name = line.Substring(5).Trim(); continue; }
                var parts = line.Split('\t');
                b.assets.Add(new KeyValuePair<string, string>(parts[0].Trim().ToLowerInvariant(), parts.Length > 1 ? parts[1].Trim() : null));
            }
            return b;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }

        public string[] GetAllAssetNames() { return assets.Select(a => a.Key).ToArray(); }

        // Unity matches a full path, or a file name with or without its extension, ignoring case.
        KeyValuePair<string, string>? Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var n = name.ToLowerInvariant();
            foreach (var a in assets)
                if (a.Key == n || Path.GetFileName(a.Key) == n || Path.GetFileNameWithoutExtension(a.Key) == n) return a;
            return null;
        }

        public bool Contains(string name) { return Find(name) != null; }

        public Object LoadAsset(string name) { return LoadAsset(name, null); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type)
        {
            // A null or empty name gives null here, unlike Unity, which throws; a null type is
            // also treated as Object, where Unity rejects it.
            var a = Find(name);
            if (a == null) return null;
            var t = type;
            if (t == null || t == typeof(Object)) t = DeclaredType(a.Value.Value) ?? TypeFromExtension(a.Value.Key);
            return Placeholder(a.Value.Key, t);
        }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        /// <summary>
        /// This stub does nothing and the bundle keeps loading assets, whereas Unity's Unload stops
        /// the bundle from loading more and, with true, also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }

        static Type DeclaredType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(typeName) ?? asm.GetType("UnityEngine." + typeName);
                if (t != null) return t;
            }
            return null;
        }

        static Type TypeFromExtension(string path)
        {
            switch (Path.GetExtension(path))
            {
                case ".prefab": return typeof(GameObject);
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": return typeof(Texture2D);
                case ".anim": return typeof(AnimationClip);
                case ".controller": return typeof(RuntimeAnimatorController);
                case ".mat": return typeof(Material);
                case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
                case ".ttf": case ".otf": case ".fontsettings": return typeof(Font);
                case ".txt": case ".json": case ".bytes": case ".csv": case ".xml": return typeof(TextAsset);
                case ".shader": return typeof(Shader);
                default: return typeof(Object);
            }
        }

        static Object Placeholder(string path, Type t)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            if (t == typeof(GameObject))
            {
                var go = Resources.Load<GameObject>(StripAssets(path));
                if (go != null) return go;
                go = new GameObject(name);
                go.SetActive(false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name);
                go.SetActive(false);
                return go.AddComponent(t);
            }
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            if (o is ScriptableObject) Prefab.ReadAsset(o, StripAssets(path));
            return o;
        }

        // "assets/xxx/resources/a/b.prefab" and "a/b.prefab" both look for the prefab "a/b".
        static string StripAssets(string path)
        {
            var p = path.Replace('\\', '/');
            int i = p.LastIndexOf("/resources/", StringComparison.OrdinalIgnoreCase);
            if (i >= 0) p = p.Substring(i + "/resources/".Length);
            var ext = Path.GetExtension(p);
            return ext.Length > 0 ? p.Substring(0, p.Length - ext.Length) : p;
        }
    }

    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        /// <summary>
        /// The request is already complete when it is made, while a Unity bundle load finishes on a
        /// later frame.
        /// </summary>
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; Complete(); }
        public AssetBundle assetBundle { get; private set; }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset) { this.asset = asset; Complete(); }
        public Object asset { get; private set; }
    }

    public static partial class Caching
    {
        /// <summary>
        /// Deletes nothing and always returns true, while Unity removes the cached bundles.
        /// </summary>
        public static bool CleanCache() { return true; }
    }
}
