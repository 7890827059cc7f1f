// Stand-in for Unity's SpriteRenderer (nothing is drawn): sprite and tint held as values.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
