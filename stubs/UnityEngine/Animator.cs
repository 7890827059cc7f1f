// Stand-in for Unity's Animator (no animation runs): the last state played held as values.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float playbackTime;
        public int stateHash;
        public float normalizedTime;

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            stateHash = stateNameHash;
            this.normalizedTime = normalizedTime;
        }
    }
}
