/*
 * Base for pooled particle objects. Play activates the object and starts its particle system. Once
 * the system reports stopped, Update destroys the object if destroy is set and otherwise only
 * deactivates it so it can be reused.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>파티클 이펙트</summary>
	public class ParticleEffectObject : MonoBehaviour
    {
        /// <summary>파티클</summary>
        public ParticleSystem particleSystem { get; protected set; }
        /// <summary>파괴 여부</summary>
        public bool destroy;

        /// <summary>초기화</summary>
        private void Awake()
        {
            particleSystem = GetComponent<ParticleSystem>();
        }

        /// <summary>업데이트</summary>
        protected virtual void Update()
        {
            // This is polled every frame, so the object is removed on the first Update after its
            // particles stop.
            if (particleSystem.isStopped)
            {
                if (destroy)
                {
                    Destroy(gameObject);
                }
                else
                {
                    // Deactivating instead of destroying keeps the object available to be
                    // activated again by Play.
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>시작</summary>
        public virtual void Play()
        {
            gameObject.SetActive(true);
            particleSystem.Play();
        }
    }
}
