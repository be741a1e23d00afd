/*
 * Plays the medal change effect. First the sprite animation appears. After a delay a texture fades
 * in while growing to stageBounceEffectSize_, and a callback marks when the medal should change.
 * The texture then fades out while shrinking back, and a final callback reports the end.
 * StartEffect moves the object, stores the callbacks and restarts the coroutine; totalRate_ scales
 * all three timings and the animation speed in Awake, and two inspector flags let Update start the
 * effect or apply the scaling again.
 */
using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uStageMedalChangeEffect : MonoBehaviour
    {
        [SerializeField]
        bool TEST_IsStartEffect_ = false;

        [SerializeField]
        bool TEST_SetTotalRate_ = false;

        [SerializeField]
        float stageChangeEffectAppearTime_ = 1.0f;

        [SerializeField]
        float stageChangeEffectStartDuration_ = 1.0f;

        [SerializeField]
        float stageChangeEffectEndDuration_ = 1.0f;

        [SerializeField]
        float stageBounceEffectSize_ = 1.2f;

        [SerializeField]
        UITexture stageChangeEffect_;

        [SerializeField]
        NGUISpriteAnimation effect_;

        [Header("전체시간조절용")]
        [SerializeField]
        float totalRate_ = 1.0f;

        Coroutine co_ = null;

        /// <summary>
        /// Called once between the fade-in and the fade-out.
        /// </summary>
        private Action onTimeToMedalChange_;
        private Action onEffectEnd_;

        private void Awake() {
            stageChangeEffect_.gameObject.SetActive(false);
            effect_.gameObject.SetActive(false);
            stageChangeEffect_.gameObject.SetActive(false);

            if(totalRate_!=1.0f && totalRate_ > 0.0f)
            {
                stageChangeEffectAppearTime_ *= totalRate_;
                stageChangeEffectStartDuration_ *= totalRate_;
                stageChangeEffectEndDuration_ *= totalRate_;

                // The result is cast to int, so the division truncates; e.g. 25 / 2 gives 12.
                effect_.frameRate = (int)(effect_.frameRate / totalRate_);
            }
        }

        /// <summary>
        /// Both callbacks are optional; a null callback is skipped.
        /// </summary>
        public void StartEffect(Vector3 _worldPos, Action _onTimeToMedalChange=null ,Action _onEffectEnd=null)
        {
            SoundManager.Instance.PlayFx("stage-medal", false);
            gameObject.SetActive(true);
            transform.position = _worldPos;
            onTimeToMedalChange_ = _onTimeToMedalChange;
            onEffectEnd_ = _onEffectEnd;

            // Stopping the running coroutine first keeps two runs from writing the same texture;
            // the stopped run calls none of its remaining callbacks.
            if (co_ != null)
            {
                StopCoroutine(co_);
            }
            co_ = StartCoroutine(Co_StartEffect());
        }
        IEnumerator Co_StartEffect()
        {
            effect_.gameObject.SetActive(true);
            yield return new WaitForSeconds(stageChangeEffectAppearTime_);
            stageChangeEffect_.gameObject.SetActive(true);

            // The texture's RGB is kept; only alpha is driven by the loops below.
            Color originColor = stageChangeEffect_.color;
            float stageChangeEffectAppearStartTime_ = Time.time;
            while (true)
            {
                float passedTime = Time.time - stageChangeEffectAppearStartTime_;
                // Lerp clamps rate, so the last frame shows full alpha and full size even when
                // rate passes 1; e.g. duration 0.5 s and 0.25 s passed give rate 0.5, alpha 0.5
                // and scale 1.1 for a bounce size of 1.2.
                float rate = passedTime / stageChangeEffectStartDuration_;
                stageChangeEffect_.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.Lerp(0f, 1f, rate));
                stageChangeEffect_.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * stageBounceEffectSize_, rate);
                if (rate >= 1.0f)
                {
                    break;
                }
                yield return null;
            }

            if (onTimeToMedalChange_ != null)
            {
                onTimeToMedalChange_();
            }

            // The fade-out mirrors the fade-in, from full alpha and bounce size back to
            // transparent at scale 1.
            float stageChangeEffectDisAppearStartTime_ = Time.time;
            while (true)
            {
                float passedTime = Time.time - stageChangeEffectDisAppearStartTime_;
                float rate = passedTime / stageChangeEffectEndDuration_;
                stageChangeEffect_.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.Lerp(1f, 0f, rate));
                stageChangeEffect_.transform.localScale = Vector3.Lerp(Vector3.one * stageBounceEffectSize_, Vector3.one, rate);
                if (rate >= 1.0f)
                {
                    break;
                }
                yield return null;
            }

            if (onEffectEnd_ != null)
            {
                onEffectEnd_();
            }
        }

        private void Update()
        {
            // Inspector test trigger; the flag clears itself, so one start happens per set.
            if (TEST_IsStartEffect_)
            {
                TEST_IsStartEffect_ = false;
                StartEffect(Vector3.zero, null, null);
            }
            if (TEST_SetTotalRate_)
            {
                TEST_SetTotalRate_ = false;
                // Scaling again multiplies the already scaled values; e.g. rate 2 applied in Awake
                // and once here gives four times the base durations.
                if (totalRate_ != 1.0f && totalRate_ > 0.0f)
                {
                    stageChangeEffectAppearTime_ *= totalRate_;
                    stageChangeEffectStartDuration_ *= totalRate_;
                    stageChangeEffectEndDuration_ *= totalRate_;

                    effect_.frameRate = (int)(effect_.frameRate / totalRate_);
                }
            }
        }


    }
}
