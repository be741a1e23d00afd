/*
 * Plays the fx sound fxName_ through SoundManager, with false as the second argument, whenever the
 * object's UIEventTrigger reports a click.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace EveryPang.OutGame
{
    [RequireComponent(typeof(UIEventTrigger))]
    public class uPlayFxSound : MonoBehaviour
    {
        [SerializeField]
        private string fxName_ = string.Empty;

        private UIEventTrigger trigger_;
        private EventDelegate del_;

        #region Unity Event
        void Awake()
        {
            // The delegate binds OnClick by name, so renaming that method silences the sound; the
            // same instance is kept so OnDestroy can remove it.
            del_ = new EventDelegate(this, "OnClick");
            trigger_ = GetComponent<UIEventTrigger>();
            trigger_.onClick.Add(del_);
        }

        void OnDestroy()
        {
            trigger_.onClick.Remove(del_);
        }
        #endregion

        #region MyMethod
        void OnClick()
        {
            Play();
        }

        private void Play()
        {
            SoundManager.Instance.PlayFx(fxName_, false);
        }
        #endregion
    }
}
