// Stand-in for Unity's AudioSource (nothing is heard): what plays and until when, on unscaled time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_PlayStart;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying
        {
            // Nothing is heard here; unlike Unity, isPlaying just turns false once the clip's
            // length has passed in unscaled time.
            get { return m_Playing && clip != null && (loop || Time.unscaledTime < m_PlayStart + clip.length); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void Play(ulong delay)
        {
            PlayDelayed(delay / 44100f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_PlayStart = Time.unscaledTime + delay;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
