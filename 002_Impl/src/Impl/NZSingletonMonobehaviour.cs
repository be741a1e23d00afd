using UnityEngine;

namespace Midavex.Base
{
    /// <summary>
    /// <p>Generic Singleton MonoBehaviour class.</p>
    /// <p>It auto generate singleton instance.</p>
    /// <example>
    /// Use cases:
    /// NZSingletonMonobehaviour.Instance returns the singleton instance created in Awake.
    /// public class SomethingClass : NZSingletonMonobehaviour&lt;SomethingClass&gt;
    /// {
    /// }
    /// </example>
    /// </summary>
    [RequireComponent(typeof(KGDontDestroyOnLoad))]
    internal class NZSingletonMonobehaviour<T> : NZMonoBehaviour where T : MonoBehaviour
    {
        // Instance variable
        private static T _instance;

        /// <summary>
        /// instance.
        /// </summary>
        public static T Instance
        {
            get
            {
                // Uses the same lock that Awake writes under; stays null until some Awake has run.
                lock (_lock)
                {
                    return _instance;
                }
            }
        }

        // When Awake method calls, make singleton object.      
        void Awake()
        {
            lock (_lock)
            {
                this.AddMissingComponent<KGDontDestroyOnLoad>();

                // If this object is itself a T, that component is returned; a later Awake on
                // another object overwrites _instance rather than being rejected.
                _instance = this.AddMissingComponent<T>();
            }
        }

        // Runtime object lock variable
        private static object _lock = new object();
    }
}
