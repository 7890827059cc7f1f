// Stand-in for Unity's Material (no shaders): texture offsets/scales held as values; colours are not kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string MainTex = "_MainTex";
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

        /// <summary>
        /// In this stub SetColor ignores its arguments and stores nothing. Unity sets the named
        /// colour property on the material.
        /// </summary>
        public void SetColor(string propertyName, Color value)
        {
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
