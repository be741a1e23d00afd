// Headless Unity engine stand-in: art and data assets. No art is loaded: textures, sprites, materials, shaders,
// fonts, audio clips and meshes are blank placeholders that keep the state the code sets on them.
using System;
using System.Text;

namespace UnityEngine
{
    internal static class Assets
    {
        // A blank asset of type t (Texture, Sprite, Material...), or null for types that cannot be made blank.
        internal static Object Placeholder(Type t, string name)
        {
            if (t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return null;
            try
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes => m_Bytes;

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() => text;
    }

    public class Texture : Object
    {
        [SerializeField] int m_Width = 4;
        [SerializeField] int m_Height = 4;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        static Texture2D s_White;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public static Texture2D whiteTexture => s_White ?? (s_White = new Texture2D(4, 4) { name = "UnityWhite" });
    }

    public class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 4f, 4f);

        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D(4, 4) { name = name });
        public Rect rect => m_Rect;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Texture m_MainTexture;
        [SerializeField] Vector2 m_MainTextureScale = Vector2.one;

        public Material() { }
        public Material(Shader shader) { m_Shader = shader; }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            m_MainTexture = source.m_MainTexture;
            m_MainTextureScale = source.m_MainTextureScale;
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
        public Vector2 mainTextureScale { get { return m_MainTextureScale; } set { m_MainTextureScale = value; } }
    }

    public class Font : Object { }

    public class Mesh : Object { }

    public class AudioClip : Object
    {
        [SerializeField] float m_Length = 1f;

        public float length => m_Length;
    }
}
