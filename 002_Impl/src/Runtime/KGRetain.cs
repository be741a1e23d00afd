/*
 * Keeps one KGRetain object alive across scene loads, destroying this object when another copy
 * already exists.
 */
using UnityEngine;

namespace Midavex.SDK
{
    [DisallowMultipleComponent]
    public sealed class KGRetain : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            Object[] obj = FindObjectsOfType(GetType());

            // The search counts this object too, so more than one means a duplicate.
            if (obj.Length > 1)
            {
                Destroy(gameObject);
            }
        }
    }
}
