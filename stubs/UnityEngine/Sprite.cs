// Stand-in for Unity's Sprite: a rectangle of a texture with a pivot, no pixels.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }
}
