// Headless Unity engine stand-in: AudioSource. No sound is played; it is "playing" for the clip's length
// (or until stopped when looping) on stand-in time, and plays its clip on enable as Unity's play-on-awake does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        bool m_Playing;
        float m_Start;
        readonly List<float> m_OneShotEnds = new List<float>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        public bool isPlaying
        {
            get
            {
                m_OneShotEnds.RemoveAll(e => e <= Time.time);
                bool main = m_Playing && m_Clip != null && (m_Loop || Time.time - m_Start < m_Clip.length);
                return main || m_OneShotEnds.Count > 0;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Start = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnds.Clear();
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) m_OneShotEnds.Add(Time.time + clip.length);
        }

        internal override void EngineEnabledChanged(bool enabledNow)
        {
            if (enabledNow && m_Clip != null && !m_Playing) Play();
            else if (!enabledNow) m_Playing = false;
        }
    }
}
