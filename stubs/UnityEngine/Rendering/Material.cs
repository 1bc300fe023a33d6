// Stand-in for UnityEngine.Material (Unity engine): a shader plus the property values set on it (colors, textures, texture offset/scale); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Shader m_Shader;
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        // The renderer this material was instanced for by Renderer.material (null for a shared one).
        internal Renderer m_InstanceOwner;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
        }

        // A copy with the same shader, name and property values.
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            foreach (var kv in source.m_Colors)
                m_Colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_Textures)
                m_Textures[kv.Key] = kv.Value;
            foreach (var kv in source.m_Offsets)
                m_Offsets[kv.Key] = kv.Value;
            foreach (var kv in source.m_Scales)
                m_Scales[kv.Key] = kv.Value;
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        // True if the shader declares the property or a value was set for it.
        public bool HasProperty(string name)
        {
            if (m_Shader != null && m_Shader.m_Properties.Contains(name))
                return true;
            return m_Colors.ContainsKey(name) || m_Textures.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Offsets[name] = value;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            m_Scales[name] = value;
        }
    }
}
