using UnityEngine;

namespace Midavex.Base
{
    /// <summary>
    /// NZMonoBehaviour that extends MonoBehaviour class
    /// </summary>
    public class NZMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Adds the missing component.
        /// </summary>
        /// <returns>The missing component.</returns>
        /// <typeparam name="T">Type name of Component T.</typeparam>
        public T AddMissingComponent<T>() where T : Component
        {
            var selfObject = this.gameObject;
            T obj = selfObject.GetComponent<T>();
            // This resolves to the Unity object equality, so a destroyed component also counts as
            // missing and gets re-added.
            if (obj == null)
            {
                obj = selfObject.AddComponent<T>();
            }
            return obj;
        }
    }
}
