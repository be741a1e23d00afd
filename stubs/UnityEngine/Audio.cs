// Headless Unity engine stand-in: AudioSource. No sound is played; it is "playing" for the clip's length
// (or until stopped when looping) on stand-in time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Playing;
        float m_Start;
        readonly List<float> m_OneShotEnds = new List<float>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        float ClipLength => m_Clip != null ? m_Clip.length : 0f;
        public float time => m_Playing ? (Time.time - m_Start) % System.Math.Max(ClipLength, 1e-6f) : 0f;

        public bool isPlaying
        {
            get
            {
                m_OneShotEnds.RemoveAll(e => e <= Time.time);
                bool main = m_Playing && m_Clip != null && (m_Loop || Time.time - m_Start < ClipLength);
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

        public void Pause() => m_Playing = false;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) m_OneShotEnds.Add(Time.time + clip.length);
        }

        internal override void EngineEnabledChanged(bool enabledNow)
        {
            if (enabledNow && m_PlayOnAwake && m_Clip != null && !m_Playing) Play();
            else if (!enabledNow) m_Playing = false;
        }
    }
}
