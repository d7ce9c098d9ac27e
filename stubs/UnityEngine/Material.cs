// Stand-in for the Unity engine: Material, Shader and the texture assets (state only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>Any name is found: there are no real shaders, only their names.</summary>
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it does not know, but this stub gives a
            // new Shader for any name, so a lookup never fails here.
            return new Shader { name = name };
        }
    }

    /// <summary>Named colours, textures, floats and texture placements, as a shader's properties would be.</summary>
    public class Material : Object
    {
        private const string MainColorName = "_Color";
        private const string MainTextureName = "_MainTex";

        [SerializeField] private Shader m_Shader;
        [SerializeField] private List<string> colorNames = new List<string>();
        [SerializeField] private List<Color> colorValues = new List<Color>();
        [SerializeField] private List<string> floatNames = new List<string>();
        [SerializeField] private List<float> floatValues = new List<float>();
        [SerializeField] private List<string> textureNames = new List<string>();
        [SerializeField] private List<Texture> textureValues = new List<Texture>();
        [SerializeField] private List<Vector2> textureOffsets = new List<Vector2>();
        [SerializeField] private List<Vector2> textureScales = new List<Vector2>();
        [SerializeField] private int m_RenderQueue = -1;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = string.Empty;
            // Only _Color is preset in this stub; Unity fills every property of a new material
            // from the shader's defaults.
            SetColor(MainColorName, Color.white);
        }

        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            name = source.name;
            m_Shader = source.m_Shader;
            colorNames = new List<string>(source.colorNames);
            colorValues = new List<Color>(source.colorValues);
            floatNames = new List<string>(source.floatNames);
            floatValues = new List<float>(source.floatValues);
            textureNames = new List<string>(source.textureNames);
            textureValues = new List<Texture>(source.textureValues);
            textureOffsets = new List<Vector2>(source.textureOffsets);
            textureScales = new List<Vector2>(source.textureScales);
            m_RenderQueue = source.m_RenderQueue;
        }

        public Color color
        {
            get => GetColor(MainColorName);
            set => SetColor(MainColorName, value);
        }

        public Texture mainTexture
        {
            get => GetTexture(MainTextureName);
            set => SetTexture(MainTextureName, value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset(MainTextureName);
            set => SetTextureOffset(MainTextureName, value);
        }

        public Vector2 mainTextureScale
        {
            get => GetTextureScale(MainTextureName);
            set => SetTextureScale(MainTextureName, value);
        }

        public void SetColor(string propertyName, Color value)
        {
            int index = colorNames.IndexOf(propertyName);
            if (index < 0)
            {
                colorNames.Add(propertyName);
                colorValues.Add(value);
            }
            else
            {
                colorValues[index] = value;
            }
        }

        /// <summary>Black (clear) for a colour never set, like a missing shader property.</summary>
        public Color GetColor(string propertyName)
        {
            int index = colorNames.IndexOf(propertyName);
            return index < 0 ? new Color(0f, 0f, 0f, 0f) : colorValues[index];
        }

        public void SetTexture(string propertyName, Texture value) => textureValues[TextureSlot(propertyName)] = value;

        public Texture GetTexture(string propertyName)
        {
            int index = textureNames.IndexOf(propertyName);
            return index < 0 ? null : textureValues[index];
        }

        public void SetTextureOffset(string propertyName, Vector2 value) => textureOffsets[TextureSlot(propertyName)] = value;

        public Vector2 GetTextureOffset(string propertyName)
        {
            int index = textureNames.IndexOf(propertyName);
            return index < 0 ? Vector2.zero : textureOffsets[index];
        }

        public void SetTextureScale(string propertyName, Vector2 value) => textureScales[TextureSlot(propertyName)] = value;

        public Vector2 GetTextureScale(string propertyName)
        {
            int index = textureNames.IndexOf(propertyName);
            return index < 0 ? Vector2.one : textureScales[index];
        }

        private int TextureSlot(string propertyName)
        {
            int index = textureNames.IndexOf(propertyName);
            if (index >= 0)
            {
                return index;
            }
            textureNames.Add(propertyName);
            textureValues.Add(null);
            textureOffsets.Add(Vector2.zero);
            textureScales.Add(Vector2.one);
            return textureNames.Count - 1;
        }
    }

    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        protected Texture()
        {
        }

        public virtual int width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public virtual int height
        {
            get => m_Height;
            set => m_Height = value;
        }
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
