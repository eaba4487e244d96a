// Stand-in for the engine's Resources and asset types: bytes under 001_Assets/Resources load as
// TextAsset, text layouts as prefabs (see Layout); any other asset that is missing loads as a blank
// placeholder of the asked type.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            // This only checks that data is non-empty; nothing is decoded, and width and height
            // stay as constructed. Unity decodes the image and resizes the texture to it.
            return data != null && data.Length > 0;
        }

    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            // The depth argument is ignored here, whereas Unity stores it on the texture.
            this.width = width;
            this.height = height;
        }

        private bool _created;

        public bool Create()
        {
            _created = true;
            return _created;
        }

        public void Release()
        {
            _created = false;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // A new shader is always returned here, even for a name that does not exist. Unity
            // returns null for such a name.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            // Only shader, color and main texture are copied here. Textures set under other names
            // and renderQueue are not, unlike Unity, which copies all properties.
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }

        private System.Collections.Generic.Dictionary<string, Texture> _textures = new System.Collections.Generic.Dictionary<string, Texture>();

        public void SetTexture(string propertyName, Texture texture)
        {
            _textures[propertyName] = texture;
            if (propertyName == "_MainTex")
            {
                mainTexture = texture;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public static class Resources
    {
        private static string _root;

        public static string Root
        {
            get
            {
                if (_root == null)
                {
                    _root = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Find(Directory.GetCurrentDirectory()) ?? Find(AppContext.BaseDirectory);
                }
                return _root;
            }
            set { _root = value; }
        }

        private static string Find(string start)
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "001_Assets", "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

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
            string file = Root == null ? null : Path.Combine(Root, path + ".bytes");
            if (file != null && File.Exists(file) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            string image = Root == null ? null : Path.Combine(Root, path + ".png");
            if (image != null && File.Exists(image) && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
            {
                var texture = new Texture2D(0, 0) { name = Path.GetFileName(path) };
                texture.LoadImage(File.ReadAllBytes(image));
                return texture;
            }
            string layout = Layout.File(path);
            if (layout != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)))
            {
                return Layout.Build(layout, Path.GetFileName(path));
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                return null;
            }
            // Unity returns null for a missing asset, but this hands back a fresh placeholder
            // instead.
            return Placeholder(Path.GetFileName(path), systemTypeInstance);
        }

        public static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name);
                g._isAsset = true;
                EngineLoop.RemoveRoot(g);
                return typeof(Component).IsAssignableFrom(type) ? (Object)g.AddComponent(type) : g;
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static void UnloadUnusedAssets()
        {
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
