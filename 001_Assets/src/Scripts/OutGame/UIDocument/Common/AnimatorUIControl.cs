/*
 * Plays the enable and disable pop animations on a dialog-style object and deactivates it once the
 * closing animation has finished. ChangeShowState is the entry point. Hiding starts a coroutine
 * that polls the animator until it reaches the end state, waits for the rest of that clip, and
 * then calls OnCloseAnimEnd, which sets active state and fires EndCallBack. CachedObj is not
 * assigned in this class, and ChangeShowState dereferences it, so a subclass or caller must set it
 * first.
 */
using UnityEngine;
using System.Collections;
using System;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 사라지는 UI 애니메이션 처리 후 비활성화 하고 싶을때 사용
    /// </summary>
    public class AnimatorUIControl : MonoBehaviour
    {
        public Animator _anim = null;
        /// <summary>
        /// This must be the full layer path of the closing state; Awake hashes it into EndStateID,
        /// which is compared with fullPathHash.
        /// </summary>
        public string _endStateName = "Base Layer.UI-Dialog-Disable-Pop";

        protected GameObject CachedObj { get; set; }
        public bool IsShow { get; protected set; }
        public Action EndCallBack { get; set; }
        public int EndStateID { get; protected set; }

        /// <summary>
        /// Falls back to the Animator on the same object. An empty state name leaves EndStateID at
        /// 0, and ChangeShowState then just toggles the object.
        /// </summary>
        protected virtual void Awake()
        {
            if (_anim == null)
                _anim = GetComponent<Animator>();

            if (_anim == null)
                Debug.Log("Aimator Not Find");

            if (!string.IsNullOrEmpty(_endStateName))
                EndStateID = Animator.StringToHash(_endStateName);
        }

        protected virtual void OnDisable()
        {
            // Stopping the coroutines means that disabling the object partway through the close
            // skips OnCloseAnimEnd and EndCallBack.
            StopAllCoroutines();
        }

        public void ChangeShowState(bool state, bool immediately = false)
        {
            IsShow = state;
            // The immediate path only toggles CachedObj and never fires EndCallBack.
            if (immediately || _anim == null || EndStateID == 0)
            {
                CachedObj.SetActive(IsShow);
                return;
            }

            if (IsShow)
            {
                CachedObj.SetActive(IsShow);
                // The named state is played on layer 0 from normalized time 0.
                _anim.Play("UI-Dialog-Enable-Pop", 0, 0f);
            }
            else
            {
                _anim.Play("UI-Dialog-Disable-Pop", 0, 0f);
                StartCoroutine(CheckCurrentState(EndStateID));
            }
        }

        /// <summary>
        /// Polls about once a frame until layer 0's current full path hash matches, then waits out
        /// the remaining clip time. For example, a length of 0.5 s at normalized time 0.4 waits 0.3
        /// s. If the state is never reached, polling continues until the object is disabled.
        /// </summary>
        IEnumerator CheckCurrentState(int stateid)
        {
            bool bLoop = true;
            while (bLoop)
            {
                yield return new WaitForSeconds(Time.smoothDeltaTime);
                if (_anim.GetCurrentAnimatorStateInfo(0).fullPathHash == stateid)
                {
                    yield return new WaitForSeconds((1.0f - _anim.GetCurrentAnimatorStateInfo(0).normalizedTime) * _anim.GetCurrentAnimatorStateInfo(0).length);
                    bLoop = false;
                }
            }
            OnCloseAnimEnd();
        }
        protected virtual void OnCloseAnimEnd()
        {
            // This uses IsShow rather than false, so a show request that arrives during the close
            // leaves the object active.
            gameObject.SetActive(IsShow);
            if (EndCallBack != null)
                EndCallBack();
        }
    }
}
