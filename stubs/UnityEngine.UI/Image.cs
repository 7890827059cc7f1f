// Stand-in for Unity UI's Image (nothing is drawn): sprite and fill amount held as values.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
