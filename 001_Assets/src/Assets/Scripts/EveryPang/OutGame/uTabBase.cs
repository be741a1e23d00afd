/*
 * The base class for tabs: SetTabOn stores the state in on_, and subclasses override it to change
 * their look.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uTabBase : MonoBehaviour
    {
        protected bool on_ = false;

        #region Unity Event
        public virtual void SetTabOn(bool _on)
        {
            on_ = _on;
        }
        public void OnDestroy()
        {
        }
        #endregion
    }
}
