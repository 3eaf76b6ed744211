// Stand-in for UnityEngine's AudioSource and AudioClip (see README): nothing is heard; a source keeps its settings and
// knows what it plays: a clip plays from Play until Stop, or until its length has passed in real (unscaled) time unless
// it loops; PlayOneShot sounds count as playing for their length too.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; } // host's side, not a Unity API

        /// <summary>Seconds.</summary>
        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool m_Playing;
        float m_ClipEnd, m_OneShotEnd;   // unscaled times at which the clip and the one-shot sounds end

        public bool isPlaying =>
            (m_Playing && clip != null && (loop || Time.unscaledTime < m_ClipEnd)) || Time.unscaledTime < m_OneShotEnd;

        public void Play()
        {
            m_Playing = clip != null;
            if (m_Playing) m_ClipEnd = Time.unscaledTime + clip.length;
        }

        /// <summary>Stops the clip and the one-shot sounds.</summary>
        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + clip.length);
        }
    }
}
