/*
 * Shows one stage's row in a building-restore list: a stage number label, a resource sprite and a
 * medal sprite tinted gray or white by whether each was earned, and a go button enabled only for
 * opened stages. Init fills the row and hides both effect roots, so it runs before anything else.
 * StartRestoreEffect blocks input and runs the chosen reward effects through the nested EffectInfo
 * coroutines. When the effect it waits on reports its end, it lifts the block and calls the end
 * callback. OnClickGoStageButton passes the stage id stored by Init to the stage manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame {
    public class uBuildingRestoreStateElement : MonoBehaviour {
        [SerializeField] private float fadeInEffectDuration_ = 0.5f;
        [SerializeField] private float scaleDonwEffectDuration_ = 0.5f;
        [SerializeField] private UILabel stageNumLabel_ = null;
        [SerializeField] private UISprite resourceImg_ = null;
        [SerializeField] private UISprite medalImg_ = null;
        [SerializeField] private UISprite stageBtnImg_ = null;     // sprite_name_lock | sprite_name_go
        [SerializeField] private GameObject buttonBlocker_ = null;
        [SerializeField] private EffectInfo resourceEffectInfo_;
        [SerializeField] private EffectInfo goldMedalEffectInfo_;
        [SerializeField] private AnimationCurve scaleDonwEffectCurve_;

        private int stageId_;

        public void Init(string _resourceImgName
            , int _stageId
            , bool _isGotResource
            , bool _isGotGoldMedal
            , bool _enable_stage_btn) {
            // The GameObject name includes the stage id and also becomes part of the input-blocker
            // key built in StartRestoreEffect.
            name = string.Format("BuildingRestoreStateElement_{0}", _stageId);
            resourceImg_.spriteName = _resourceImgName;
            if (!_isGotResource) {
                resourceImg_.color = Color.gray;
            } else {
                resourceImg_.color = Color.white;
            }
            stageId_ = _stageId;
            // The localized prefix is wrapped in an NGUI color tag, [RRGGBBAA] up to [-]. Only the
            // prefix is colored; the two spaces and the stage id follow in the label's default
            // color.
            string string_0 = "[FFFD01FF]" + StringLocalUtil.GetStrTable("restore_05") + "[-]";
            stageNumLabel_.text = string_0 + "  " + _stageId;
            if (!_isGotGoldMedal) {
                medalImg_.color = Color.gray;
            } else {
                medalImg_.color = Color.white;
            }

            // Both conditions must hold. For example, stage 12 with last opened stage 10 stays
            // gray and blocked even when _enable_stage_btn is true.
            bool enable_stage_btn 
                = _stageId <= UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_
                    && _enable_stage_btn;
            if (enable_stage_btn) {
                stageBtnImg_.color = Color.white;
                // The blocker object is shown exactly when the button is grayed, and hidden when
                // it is white.
                buttonBlocker_.gameObject.SetActive(false);
            } else {
                stageBtnImg_.color = Color.gray;
                buttonBlocker_.gameObject.SetActive(true);
            }

            resourceEffectInfo_.effectRoot_.SetActive(false);
            // The resource effect shows the same sprite name as the row image. Both effect roots
            // stay hidden until Co_StartEffect activates them.
            resourceEffectInfo_.img_.spriteName = _resourceImgName;
            goldMedalEffectInfo_.effectRoot_.SetActive(false);
        }

        #region ● 스테이지 복원 연출
        ///<summary>
        ///스테이지 복원 연출.
        ///</summary>
        public void StartRestoreEffect(bool _isShowGoldMedalGetEffect
            , bool _isShowResourceGetEffect
            , System.Action _eventRestoreEffectEnd) {
            // Input is blocked before the coroutine starts and released only at its end. The key
            // string here must match the one in the release call so that both refer to the same
            // block.
            OutGameUIManager.Instance.SetInputBlocker(true, false, this.name + "-StartRestoreEffect");
            this.StartCoroutine(this.Co_StartRestoreEffect(
                _isShowGoldMedalGetEffect
                , _isShowResourceGetEffect
                , _eventRestoreEffectEnd
                )
            );
        }

        ///<summary>
        ///스테이지 복원 연출.
        ///</summary>
        private IEnumerator Co_StartRestoreEffect(bool _isShowGoldMedalGetEffect
            , bool _isShowResourceGetEffect
            , System.Action _eventRestoreEffectEnd) {

            // isWait starts true only when some effect will run. With neither flag set, the
            // WaitUntil below passes without waiting on any effect and input is released right
            // away.
            bool isWait = _isShowResourceGetEffect || _isShowGoldMedalGetEffect;

            // When both effects play, they run side by side with the same timings, but only the
            // gold medal effect gets the end callback. The wait therefore ends when that one
            // finishes.
            if (_isShowResourceGetEffect && _isShowGoldMedalGetEffect) {
                this.resourceEffectInfo_.StartEffect(this
                    , fadeInEffectDuration_
                    , scaleDonwEffectDuration_
                    , scaleDonwEffectCurve_);
                this.goldMedalEffectInfo_.StartEffect(this
                    , fadeInEffectDuration_
                    , scaleDonwEffectDuration_
                    , scaleDonwEffectCurve_
                    , ()=> {
                        isWait = false;
                    });
            } else if (_isShowResourceGetEffect) {
                this.resourceEffectInfo_.StartEffect(this
                    , fadeInEffectDuration_
                    , scaleDonwEffectDuration_
                    , scaleDonwEffectCurve_
                    , ()=> {
                        isWait = false;
                    });
            } else if (_isShowGoldMedalGetEffect) {
                this.goldMedalEffectInfo_.StartEffect(this
                    , fadeInEffectDuration_
                    , scaleDonwEffectDuration_
                    , scaleDonwEffectCurve_
                    , ()=> {
                        isWait = false;
                    });
            }

            // isWait is a captured local, so the lambda given to EffectInfo clears it from its
            // onEnd callback and this wait resumes.
            yield return new WaitUntil(()=> { return !isWait; });

            OutGameUIManager.Instance.SetInputBlocker(false, false, this.name + "-StartRestoreEffect");
            if (_eventRestoreEffectEnd != null) {
                _eventRestoreEffectEnd();
            }
        }
        #endregion

        /// <summary>
        /// Selects the stage whose id was stored by Init.
        /// </summary>
        public void OnClickGoStageButton(bool _isShowGoldMedalGetEffect
            , bool _isShowResourceGetEffect) {
            StageManager.Instance.OnSelectStage(this.stageId_);
        }

        [System.Serializable]
        public class EffectInfo {
            public GameObject effectRoot_;
            public UISprite img_;
            public float imageGoalScaleRate_;
            public NGUISpriteAnimation starEffect_;
            private float fadeInEffectDuration_;
            private float scaleDonwEffectDuration_;
            private AnimationCurve scaleDonwEffectCurve_;
            private System.Action onEnd_;

            public void StartEffect(MonoBehaviour _actor
                , float _fadeInEffectDuration
                , float _scaleDonwEffectDuration
                , AnimationCurve _scaleDonwEffectCurve
                , System.Action _eventEnd = null) {
                this.fadeInEffectDuration_ = _fadeInEffectDuration;
                this.scaleDonwEffectDuration_ = _scaleDonwEffectDuration;
                this.scaleDonwEffectCurve_ = _scaleDonwEffectCurve;
                this.onEnd_ = _eventEnd;
                // The coroutine runs on the given MonoBehaviour because this nested class is not
                // one. Deactivating or destroying that owner's GameObject stops it.
                _actor.StartCoroutine(this.Co_StartEffect());
            }

            private IEnumerator Co_StartEffect() {
                effectRoot_.SetActive(true);
                img_.gameObject.SetActive(true);

                // The image starts at twice the goal scale. For example, imageGoalScaleRate_ 1.2
                // gives a start scale of 2.4 that shrinks back to 1.2.
                Vector3 goalScale = Vector3.one * this.imageGoalScaleRate_;
                Vector3 originScale = goalScale * 2f;
                img_.transform.localScale = originScale;

                var startTime = Time.time;
                while (true) {
                    var passedTime = (Time.time - startTime);
                    // Alpha rises from 0.5 to 1 over the fade duration. With 0.5 s, a frame 0.25 s
                    // in gives rate 0.5 and alpha 0.75. Mathf.Lerp clamps, so the last frame
                    // writes exactly 1.
                    var rate = passedTime / fadeInEffectDuration_;
                    img_.color = new Color(1f, 1f, 1f, Mathf.Lerp(0.5f, 1f, rate));
                    if (rate >= 1f) {
                        break;
                    }
                    yield return null;
                }

                SoundManager.Instance.PlayFx("congratulation", false);

                startTime = Time.time;
                while (true) {
                    var passedTime = (Time.time - startTime);
                    var rate = passedTime / scaleDonwEffectDuration_;
                    // The curve maps the elapsed fraction to the interpolation amount.
                    // Vector3.Lerp clamps that amount to 0..1, so the scale stays between the
                    // start and goal scales.
                    img_.transform.localScale = Vector3.Lerp(
                        originScale
                        , goalScale
                        , this.scaleDonwEffectCurve_.Evaluate(rate)
                    );
                    if (rate >= 1f) {
                        break;
                    }
                    yield return null;
                }

                // The caller's end callback is handed to starEffect_.onEnd, which leaves it to
                // that component to call. It is set before the star object is activated.
                starEffect_.onEnd = ()=> {
                    if(onEnd_ != null) {
                        onEnd_();
                    }
                };
                starEffect_.gameObject.SetActive(true);
            }
        }
    }
}
