// Stand-in for Unity's Material (no shaders): named colours and texture offsets/scales held as values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string MainTex = "_MainTex";
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Texture mainTexture;

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTex); }
            set { SetTextureOffset(MainTex, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MainTex); }
            set { SetTextureScale(MainTex, value); }
        }

        public void SetColor(string propertyName, Color value)
        {
            m_Colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            m_Offsets[propertyName] = value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 value)
        {
            m_Scales[propertyName] = value;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return m_Scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }
    }
}
