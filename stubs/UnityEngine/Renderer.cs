// Stand-in for Unity's Renderer (nothing is drawn): enabled flag and material only.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled = true;

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }

        public Material[] materials
        {
            get { return new[] { material }; }
            set { m_Material = value.Length > 0 ? value[0] : null; }
        }
    }
}
