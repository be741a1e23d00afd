/*
 * Plays the stage open effect with the same phases as the medal change effect, but without sound
 * or scaling. The sprite animation appears, and after a delay a texture is shown at full alpha for
 * the start duration. A callback then fires, the texture fades to transparent, and a final
 * callback fires. StartEffect positions the object, stores the callbacks and restarts the
 * coroutine; totalRate_ scales the timings and animation speed in Awake, and inspector flags in
 * Update start the effect or apply the scale again.
 */
using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uStageOpenEffect : MonoBehaviour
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
        UITexture stageChangeEffect_;

        [SerializeField]
        NGUISpriteAnimation effect_;

        [Header("전체시간조절용")]
        [SerializeField]
        float totalRate_ = 1.0f;

        /// <summary>
        /// Called once after the hold phase, before the fade-out.
        /// </summary>
        Action onTimeToMedalChange_;
        Action onEffectEnd_;

        Coroutine co_ = null;

        private void Awake()
        {
            stageChangeEffect_.gameObject.SetActive(false);
            effect_.gameObject.SetActive(false);
            stageChangeEffect_.gameObject.SetActive(false);

            if (totalRate_ != 1.0f && totalRate_ > 0.0f)
            {
                stageChangeEffectAppearTime_ *= totalRate_;
                stageChangeEffectStartDuration_ *= totalRate_;
                stageChangeEffectEndDuration_ *= totalRate_;

                effect_.frameRate = (int)(effect_.frameRate / totalRate_);
            }
        }

        public void StartEffect(Vector3 _worldPos, Action _onTimeToMedalChange = null, Action _onEffectEnd = null)
        {
            gameObject.SetActive(true);
            transform.position = _worldPos;
            onTimeToMedalChange_ = _onTimeToMedalChange;
            onEffectEnd_ = _onEffectEnd;

            // Stopping the running coroutine first means only one run drives the texture.
            if (co_ != null)
            {
                StopCoroutine(co_);
            }
            co_ = StartCoroutine(Co_StartEffect());
        }
        IEnumerator Co_StartEffect()
        {
            effect_.gameObject.SetActive(true);
            // The delay lets the sprite animation play alone before the texture appears.
            yield return new WaitForSeconds(stageChangeEffectAppearTime_);
            stageChangeEffect_.gameObject.SetActive(true);

            Color originColor = stageChangeEffect_.color;
            float stageChangeEffectAppearStartTime_ = Time.time;
            while (true)
            {
                float passedTime = Time.time - stageChangeEffectAppearStartTime_;
                float rate = passedTime / stageChangeEffectStartDuration_;
                // Alpha stays at 1 for the whole start duration; the loop only waits until rate
                // reaches 1.
                stageChangeEffect_.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.Lerp(1f, 1f, rate));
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

            float stageChangeEffectDisAppearStartTime_ = Time.time;
            while (true)
            {
                float passedTime = Time.time - stageChangeEffectDisAppearStartTime_;
                float rate = passedTime / stageChangeEffectEndDuration_;
                // Lerp clamps rate, so the last frame ends fully transparent; e.g. end duration 1
                // s with 0.3 s passed gives alpha 0.7.
                stageChangeEffect_.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.Lerp(1f, 0f, rate));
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
            // Inspector test trigger, cleared at once so each set starts one run.
            if (TEST_IsStartEffect_)
            {
                TEST_IsStartEffect_ = false;
                StartEffect(Vector3.zero, null, null);
            }
            if (TEST_SetTotalRate_)
            {
                TEST_SetTotalRate_ = false;
                // Each use multiplies the current values again, so the scaling compounds with the
                // scaling done in Awake.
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
