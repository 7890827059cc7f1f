// Stand-in for Unity's ParticleSystem (no particles are simulated): play state and particle lifetimes on Time.time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private float m_PlayStart;
        private float m_AliveUntil = float.NegativeInfinity;

        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;

        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.time < m_PlayStart + duration); }
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                PlaySelf();
            }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.PlaySelf();
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.StopSelf();
            }
        }

        /// <summary>
        /// The count only matters as being positive. No particles are made, and IsAlive just stays
        /// true for startLifetime from now. Unity emits that many particles.
        /// </summary>
        public void Emit(int count)
        {
            if (count > 0)
            {
                m_AliveUntil = Mathf.Max(m_AliveUntil, Time.time + startLifetime);
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying || Time.time < Mathf.Max(ps.m_AliveUntil, ps.EmittingEnd() + ps.startLifetime))
                {
                    return true;
                }
            }
            return false;
        }

        private float EmittingEnd()
        {
            if (m_Playing)
            {
                return loop ? Time.time : Mathf.Min(Time.time, m_PlayStart + duration);
            }
            return float.NegativeInfinity;
        }

        private void PlaySelf()
        {
            m_Playing = true;
            m_PlayStart = Time.time;
        }

        private void StopSelf()
        {
            m_AliveUntil = Mathf.Max(m_AliveUntil, EmittingEnd() + startLifetime);
            m_Playing = false;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }
}
