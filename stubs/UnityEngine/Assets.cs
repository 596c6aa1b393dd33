// Stand-in for UnityEngine (engine core): Resources, AssetBundle, TextAsset and the async
// operations (done on the frame after they start). Resources.Load reads the Resources folder
// (UNITY_RESOURCES_DIR, else <app folder>/Resources): a file found by path (any extension) is a
// TextAsset, or a Texture2D/Sprite for .png/.jpg; a path with no file, and every asset of an
// AssetBundle, gives a blank placeholder of the kind asked (a GameObject for a prefab, a silent
// AudioClip for a sound under Audio/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] m_Bytes = new byte[0];

        public TextAsset()
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private readonly Action m_OnComplete;
        private bool m_IsDone;
        internal int m_StartFrame;

        internal AsyncOperation(Action onComplete)
        {
            m_OnComplete = onComplete;
            Engine.Register(this);
        }

        public virtual bool isDone
        {
            get { return m_IsDone; }
        }

        public virtual float progress
        {
            // Only 0 or 1 here, while Unity reports values in between as a load goes on.
            get { return m_IsDone ? 1f : 0f; }
        }

        internal void Complete()
        {
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
            m_IsDone = true;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object m_Asset;

        internal ResourceRequest(Object asset) : base(null)
        {
            m_Asset = asset;
        }

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    /// <summary>As in later Unity versions, a ResourceRequest: the same asset once done.</summary>
    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest(Object asset) : base(asset)
        {
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle) : base(null)
        {
            m_Bundle = bundle;
        }

        public AssetBundle assetBundle
        {
            get { return m_Bundle; }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            // A path with no matching file gives a blank placeholder here, and that placeholder is
            // cached, whereas Unity's Resources.Load returns null.
            asset = LoadFile(path, systemTypeInstance) ?? Blank(path, systemTypeInstance);
            s_Loaded[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // The asset is already loaded when the request is made, not in the background as in
            // Unity.
            return new ResourceRequest(Load(path));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing, unlike Unity, which frees assets that are no longer referenced.
            return new AsyncOperation(null);
        }

        internal static void ClearCache()
        {
            s_Loaded.Clear();
        }

        private static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable("UNITY_RESOURCES_DIR");
            return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
        }

        private static Object LoadFile(string path, Type type)
        {
            string full = Path.Combine(Folder(), path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, stem + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != stem || file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string ext = Path.GetExtension(file).ToLowerInvariant();
                bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
                byte[] bytes = File.ReadAllBytes(file);
                Object asset = null;
                if (image && (type == typeof(Object) || type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)))
                {
                    Texture2D tex = new Texture2D(0, 0, TextureFormat.RGBA32, false);
                    tex.LoadImage(bytes);
                    asset = tex;
                    if (type == typeof(Sprite))
                    {
                        tex.name = stem;
                        asset = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    }
                }
                else if (!image && type.IsAssignableFrom(typeof(TextAsset)))
                {
                    asset = new TextAsset(bytes);
                }
                if (asset != null)
                {
                    asset.name = stem;
                    return asset;
                }
            }
            return null;
        }

        // A blank placeholder of the kind asked: for a prefab (GameObject, or any engine object
        // when no kind is given) a blank GameObject; for a component the component on one.
        internal static Object Blank(string path, Type type)
        {
            string file = path.Replace('\\', '/');
            string name = Path.GetFileNameWithoutExtension(file);
            if (file.StartsWith("Audio/") && type.IsAssignableFrom(typeof(AudioClip)))
            {
                type = typeof(AudioClip);
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return Placeholders.NewBlank(name, true);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Placeholders.NewBlank(name, true).GetComponent(type);
            }
            if (!type.IsAbstract)
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            return null;
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        internal AssetBundle()
        {
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            // The bytes are ignored and the bundle starts empty, unlike Unity, which reads the
            // bundle from this data.
            return new AssetBundleCreateRequest(new AssetBundle());
        }

        public Object LoadAsset(string name)
        {
            Object asset;
            if (!m_Loaded.TryGetValue(name, out asset))
            {
                // Any name gives a blank placeholder here, whereas Unity returns null for an asset
                // that the bundle does not hold.
                asset = Resources.Blank(name, typeof(Object));
                m_Loaded[name] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest(LoadAsset(name));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Loaded.Values)
                {
                    Engine.DestroyNow(asset);
                }
            }
            m_Loaded.Clear();
            m_Destroyed = true;
        }
    }
}
