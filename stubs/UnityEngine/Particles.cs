// Headless Unity engine stand-in: ParticleSystem as a state machine on stand-in time: it plays on awake,
// runs for its duration (5 s, Unity's default, unless the prefab sets m_Duration; no particle assets are
// loaded) and then stops; one live particle stands for "emitting". ParticleSystemRenderer keeps the renderer state.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        bool m_Playing;
        bool m_Paused;
        float m_Start;
        float m_Elapsed;

        float Elapsed => m_Paused ? m_Elapsed : m_Elapsed + Time.time - m_Start;
        bool Running => m_Playing && Elapsed < m_Duration;

        public bool isStopped => !Running;
        public int particleCount => Running ? 1 : 0;

        // Like Unity, these act on the child systems too.
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.PlayOne();
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = p.m_Paused = false;
        }

        public void Pause()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!p.Running || p.m_Paused) continue;
                p.m_Elapsed = p.Elapsed;
                p.m_Paused = true;
            }
        }

        void PlayOne()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_Start = Time.time;
            }
            else if (!Running)
            {
                m_Playing = true;
                m_Elapsed = 0f;
                m_Start = Time.time;
            }
        }

        internal override void EngineAwake() => PlayOne();
    }

    public class ParticleSystemRenderer : Renderer { }
}
