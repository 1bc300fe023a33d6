// Stand-in for UnityEngine.Renderer (Unity engine): holds the materials (with Unity's per-renderer instancing on .material), enabled, and bounds (an empty box at its position: there is no mesh).
namespace UnityEngine
{
    public class Renderer : Component
    {
        static Material s_DefaultMaterial;

        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // The first material, copied for this renderer on first use so changes stay on this object.
        // A renderer given no material uses a default one (placeholder art), instanced the same way.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[] { DefaultMaterial() };
                m_Materials[0] = Instanced(m_Materials[0]);
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                    m_Materials[i] = Instanced(m_Materials[i]);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        // There is no mesh: an empty box at the transform's position.
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        Material Instanced(Material m)
        {
            if (m == null || m.m_InstanceOwner == this)
                return m;
            var copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.m_InstanceOwner = this;
            return copy;
        }

        static Material DefaultMaterial()
        {
            if (s_DefaultMaterial == null)
            {
                s_DefaultMaterial = new Material(Shader.Find("Standard"));
                s_DefaultMaterial.name = "Default-Material";
            }
            return s_DefaultMaterial;
        }
    }
}
