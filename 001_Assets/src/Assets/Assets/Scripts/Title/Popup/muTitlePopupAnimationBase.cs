/*
 * Base for title-screen popups that drive an Animator through an enable clip and a disable clip.
 * SetData caches the PopupData, sets IsShow and calls ChangeShowState. On hide, that method plays
 * the disable clip and starts a coroutine that waits for the clip to end before OnCloseAnimEnd
 * sets the object's activity. Awake has to run first, because it computes the state hash the
 * coroutine waits for. Subclasses fill their labels in SetData and choose what confirm and escape
 * do.
 */
using System.Collections;
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class muTitlePopupAnimationBase : muTitleUIBase
    {
        /// <summary>
        /// Caller-built payload held by reference; OnDestroy clears its callbacks, so a caller
        /// reusing the same object afterwards finds them null.
        /// </summary>
        public class PopupData
        {
            public string Title;
            public string Message;
            public Action OnConfirm;
            public Action OnCancel;
            public bool Repeat;
            public int MsgType;
            /// <summary>
            /// Deadline in Time.realtimeSinceStartup seconds that muTitleOneBtnPopup counts down
            /// to; 0 means no countdown.
            /// </summary>
            public float EndTime;

            public PopupData()
            {
                Repeat = false;
                MsgType = 0;
            }

            public PopupData(string title, string message, Action ok, Action cancel = null)
            {
                Title = title;
                Message = message;
                OnConfirm = ok;
                OnCancel = cancel;
                Repeat = false;
                MsgType = 0;
            }

            public void Clean()
            {
                OnConfirm = null;
                OnCancel = null;
            }
        }

        public Animator _anim;

        public PopupData CachedPopupData
        {
            get;
            protected set;
        }

        protected int _endStateID;

        protected override void Awake()
        {
            base.Awake();

            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }

            // Full path hash, comparable with AnimatorStateInfo.fullPathHash in CheckCurrentState.
            _endStateID = Animator.StringToHash("Base Layer.UI-Dialog-Disable-Pop");
        }

        public virtual void SetData(PopupData data)
        {
            CachedPopupData = data;

            IsShow = true;

            if (_cachedObj == null)
            {
                _cachedObj = gameObject;
            }

            ChangeShowState(IsShow);
        }

        public virtual void OnConfirm()
        {
            ChangeShowState(false);
        }

        public virtual void OnEscape()
        {
        }

        public override void ChangeShowState(bool state)
        {
            base.ChangeShowState(state);

            if (IsShow)
            {
                _cachedObj.SetActive(IsShow);

                _anim.Play("UI-Dialog-Enable-Pop", 0, 0);
            }
            else
            {
                _anim.Play("UI-Dialog-Disable-Pop", 0, 0);

                // StartCoroutine cannot run on an inactive GameObject, so the wait is started only
                // while the object is active.
                if (_cachedObj.activeSelf)
                    StartCoroutine(CheckCurrentState(_endStateID));
            }
        }

        /// <summary>
        /// Uses IsShow rather than false, so a popup shown again before its close clip ends stays
        /// active.
        /// </summary>
        virtual protected void OnCloseAnimEnd()
        {
            gameObject.SetActive(IsShow);
        }

        private IEnumerator CheckCurrentState(int stateid)
        {
            while (true)
            {
                yield return new WaitForSeconds(Time.smoothDeltaTime);
                if (_anim.GetCurrentAnimatorStateInfo(0).fullPathHash == stateid)
                {
                    // Waits out the rest of the clip: with length 0.5 s and normalizedTime 0.4
                    // this is (1 - 0.4) × 0.5 = 0.3 s.
                    yield return new WaitForSeconds((1 - _anim.GetCurrentAnimatorStateInfo(0).normalizedTime) * _anim.GetCurrentAnimatorStateInfo(0).length);
                    break;
                }
            }

            OnCloseAnimEnd();
            yield break;
        }

        protected virtual void OnDestroy()
        {
            if (CachedPopupData != null)
                CachedPopupData.Clean();

            CachedPopupData = null;
        }
    }
}
