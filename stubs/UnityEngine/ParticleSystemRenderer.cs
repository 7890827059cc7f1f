// Stand-in for Unity's ParticleSystemRenderer (nothing is drawn): the particle mesh only.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh;
    }
}
