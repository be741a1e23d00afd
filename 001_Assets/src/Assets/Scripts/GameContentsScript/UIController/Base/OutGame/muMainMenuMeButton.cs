/*
 * Plays an open or close animation on a main menu button through its Animator, then calls
 * AnimationEndCallback when that animation finishes. The callback is empty and virtual here, so
 * subclasses can react to it. Awake registers end-callback data for both names, ChangeShowState
 * picks one, and PlayAnimation skips repeats and starts a coroutine that waits for the state to
 * finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    public class muMainMenuMeButton : MonoBehaviour
    {
        public Animator anim;
        public string _openAnimationName = "UI-Button-Enable-Right";
        public string _closeAnimationName = "UI-Button-Disable-Right";

        /// <summary>
        /// Keyed by animation name. Each entry's _stateID is compared with the Animator's
        /// fullPathHash in CheckCurrentState.
        /// </summary>
        protected Dictionary<string, uOutGamePopUpUIAnimationBase.AnimEndCallBackData> _animCallBackTable = new Dictionary<string, uOutGamePopUpUIAnimationBase.AnimEndCallBackData>();

        // Use this for initialization
        private void Awake()
        {
            _animCallBackTable.Clear();

            // Empty names are not registered. Two equal non-empty names would make the second Add
            // throw.
            if (string.IsNullOrEmpty(_openAnimationName) == false)
            {
                _animCallBackTable.Add(_openAnimationName, new uOutGamePopUpUIAnimationBase.AnimEndCallBackData("Base Layer.", _openAnimationName, AnimationEndCallback));
            }

            if (string.IsNullOrEmpty(_closeAnimationName) == false)
            {
                _animCallBackTable.Add(_closeAnimationName, new uOutGamePopUpUIAnimationBase.AnimEndCallBackData("Base Layer.", _closeAnimationName, AnimationEndCallback));
            }

        }

        public void Init()
        {
            // Jumps to normalized time 1 of the close animation, so the button starts in its
            // closed pose without playing it. lastAnimationName is not updated, so a later close
            // request still plays.
            anim.Play(_closeAnimationName,0,1);
        }

        public void ChangeShowState(bool state)
        {
            PlayAnimation(state ? _openAnimationName : _closeAnimationName);
        }

        string lastAnimationName = string.Empty;
        void PlayAnimation(string animationname)
        {
            // Asking again for the animation already played last does nothing, and no second
            // coroutine is started.
            if (lastAnimationName == animationname)
                return;

            lastAnimationName = animationname;

            anim.Play(animationname, 0, 0.0f);

            if (_animCallBackTable.ContainsKey(animationname) == true)
            {
                StartCoroutine(CheckCurrentState(_animCallBackTable[animationname]));
            }
        }

        /// <summary>
        /// 애니메이션 플레이가 끝나면 콜 해준다
        /// </summary>
        /// <param name="animationname"></param>
        protected virtual void AnimationEndCallback(string animationname)
        {
        }

        protected virtual IEnumerator CheckCurrentState(uOutGamePopUpUIAnimationBase.AnimEndCallBackData data)
        {
            // Waiting to the end of the frame lets the Animator switch to the newly played state
            // before it is read.
            yield return new WaitForEndOfFrame();

            AnimatorStateInfo stateinfo = anim.GetCurrentAnimatorStateInfo(0);

            if (stateinfo.fullPathHash == data._stateID)
            {
                // Remaining time = (1 - normalizedTime) × length. For example, 0.25 into a 0.8 s
                // clip waits 0.6 s.
                yield return new WaitForSeconds((1f - anim.GetCurrentAnimatorStateInfo(0).normalizedTime) * anim.GetCurrentAnimatorStateInfo(0).length);
            } else
            {
                // Checks at most five more frames. The callback below runs after those checks
                // whether or not the state was ever matched.
                int checkcount = 0;
                while(true)
                {
                    if (++checkcount > 5)
                        break;

                    yield return new WaitForEndOfFrame();

                    stateinfo = anim.GetCurrentAnimatorStateInfo(0);
                    if (stateinfo.fullPathHash == data._stateID)
                    {
                        yield return new WaitForSeconds((1f - anim.GetCurrentAnimatorStateInfo(0).normalizedTime) * anim.GetCurrentAnimatorStateInfo(0).length);
                    }

                }
            }

            

            // 다음 State로 넘어 갈경우
            if (data.CheckEndcall != null)
            {
                data.CheckEndcall(data._animationName);
            }

            yield break;
        }
    }
}
