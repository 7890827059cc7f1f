// Stand-in for Unity UI's Text (nothing is drawn): the string held as a value.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = string.Empty;
    }
}
