// Stand-in for Unity's 3D Collider (engine is not rebuilt): only enabled, which SA_BackButton toggles; never simulated.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
    }
}
