using UnityEngine;

namespace Midavex.Base
{
    /// <summary>
    /// DontDestory on Load
    /// </summary>
    public class KGDontDestroyOnLoad : NZMonoBehaviour
    {
        void Awake()
        {
            // Keeps the whole GameObject, not only this component, alive across scene loads.
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
