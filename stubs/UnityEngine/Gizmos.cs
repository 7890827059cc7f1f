// Stand-in for Unity's Gizmos (editor drawing): nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
