// Stand-in for the Unity engine (UnityEngine.Material, Texture, RenderTexture, Sprite, FilterMode): no shading or
// images; a material is a set of named properties, textures and sprites are named placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();

        /// <summary>For the host: an empty material (Unity makes one from a shader).</summary>
        public Material()
        {
        }

        /// <summary>A copy of the source's name and properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureOffsets = new Dictionary<string, Vector2>(source.m_TextureOffsets);
            m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
        }

        /// <summary>The color set under the name; clear (all 0) when none was.</summary>
        public Color GetColor(string name)
        {
            Color color;
            return m_Colors.TryGetValue(name, out color) ? color : new Color(0f, 0f, 0f, 0f);
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        /// <summary>For tests: the texture set under the name, or null.</summary>
        public Texture GetTexture(string name)
        {
            Texture texture;
            return m_Textures.TryGetValue(name, out texture) ? texture : null;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_TextureOffsets[name] = value;
        }

        /// <summary>For tests: (0, 0) when never set.</summary>
        public Vector2 GetTextureOffset(string name)
        {
            Vector2 offset;
            return m_TextureOffsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            m_TextureScales[name] = value;
        }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public class Texture : Object
    {
        private FilterMode m_FilterMode = FilterMode.Bilinear;

        public FilterMode filterMode
        {
            get { return m_FilterMode; }
            set { m_FilterMode = value; }
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
    }
}
