// Headless Unity engine stand-in: ParticleSystem as a state machine on stand-in time (playing for its
// duration unless looping, then stopped; one live particle stands for "emitting"), ParticleSystemRenderer.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Playing;
        bool m_Paused;
        float m_Start;
        float m_Elapsed;

        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        float Elapsed => m_Paused ? m_Elapsed : m_Elapsed + Time.time - m_Start;
        bool Running => m_Playing && (m_Loop || Elapsed < m_Duration);

        public bool isPlaying => Running && !m_Paused;
        public bool isPaused => Running && m_Paused;
        public bool isStopped => !Running;
        public bool isEmitting => isPlaying;
        public int particleCount => Running ? 1 : 0;
        public float time => Running ? Elapsed % m_Duration : 0f;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (p.m_Paused) { p.m_Paused = false; p.m_Start = Time.time; continue; }
                if (p.Running) continue;
                p.m_Playing = true;
                p.m_Elapsed = 0f;
                p.m_Start = Time.time;
            }
        }

        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren)) p.m_Playing = p.m_Paused = false;
        }

        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (!p.Running || p.m_Paused) continue;
                p.m_Elapsed = p.Elapsed;
                p.m_Paused = true;
            }
        }

        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }

        ParticleSystem[] Targets(bool withChildren)
            => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        internal override void EngineAwake()
        {
            if (m_PlayOnAwake) Play(false);
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
