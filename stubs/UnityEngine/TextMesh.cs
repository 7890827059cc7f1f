// Stand-in for Unity's TextMesh (nothing is drawn): text and colour held as values.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
