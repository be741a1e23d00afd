/*
 * Base classes for title-screen panels. muTitleUIBase caches the GameObject and keeps an IsShow
 * flag. muTitleSubAnimationBase plays an Animator enable or disable state on each show change and
 * waits until that state has finished playing. Only then does it call EnableEnd or DisableEnd,
 * which subclasses override.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{

    public class muTitleUIBase : MonoBehaviour
    {
        protected GameObject _cachedObj { get; set; }
        public bool IsShow { get; protected set; }

        protected virtual void Awake()
        {
            _cachedObj = gameObject;
        }

        public virtual void ChangeShowState(bool state)
        {
            IsShow = state;
        }
    }

    public class muTitleSubAnimationBase : muTitleUIBase
    {
        public Animator _anim;

        protected int _disableStateID = 0;
        protected int _enableStateID = 0;

        protected override void Awake()
        {
            base.Awake();
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }

            _enableStateID = Animator.StringToHash("Base Layer.UI-Dialog-Enable-Left");
            _disableStateID = Animator.StringToHash("Base Layer.UI-Dialog-Disable-Left");
        }

        public override void ChangeShowState(bool state)
        {
            // Runs Awake directly when ChangeShowState is called before Unity has run it, so that
            // _cachedObj and the state hashes are set.
            if (_cachedObj == null)
            {
                Awake();
            }

            base.ChangeShowState(state);
            if (IsShow)
            {
                _cachedObj.SetActive(true);
                _anim.Play(_enableStateID, 0, 0);

                StartCoroutine(CheckCurrentState(_enableStateID, EnableEnd));
            }
            else
            {
                // Hiding an object that is already inactive does nothing, so DisableEnd is not
                // called in that case.
                if (_cachedObj.activeSelf)
                {
                    _anim.Play(_disableStateID, 0, 0);
                    StartCoroutine(CheckCurrentState(_disableStateID, DisableEnd));
                }
            }
        }

        protected virtual void EnableEnd()
        {

        }

        protected virtual void DisableEnd()
        {

        }

        /// <summary>
        /// Polls about once per frame until the Animator reaches stateid, then waits for the
        /// remaining part of the clip. For example, normalizedTime 0.25 with length 0.4 s waits 0.3
        /// s before checkend runs.
        /// </summary>
        IEnumerator<WaitForSeconds> CheckCurrentState(int stateid, System.Action checkend)
        {
            while (true)
            {
                yield return new WaitForSeconds(Time.smoothDeltaTime);
                if (_anim.GetCurrentAnimatorStateInfo(0).fullPathHash == stateid)
                {
                    yield return new WaitForSeconds((1.0f - (_anim.GetCurrentAnimatorStateInfo(0).normalizedTime)) * _anim.GetCurrentAnimatorStateInfo(0).length);
                    break;
                }
            }


            if (checkend != null) checkend();
        }
    }
}
