/*
 * Plays a full-screen chest-opening sequence. On open, Init resets the effect objects and a
 * coroutine starts the chest's open animation, playing a sound half a second later. When the chest
 * reports that its animation has ended, a second coroutine waits a delay and fades a white overlay
 * in. Once the screen is fully white it hides the chest effects and runs the caller's callback
 * from the open option. It then fades the overlay out, turns on confetti and asks the UI manager
 * to close this sub UI.
 */
using GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class suChestOpenEffect : uOutGameSubUIBase
    {
        [SerializeField] private UITreasureBox chest_; //보물상자.

        [SerializeField] private UISprite whiteBlinder_; //하얀 화면.

        [SerializeField] private GameObject chestEffectRoot_; //보물상자, 하얗게 변하기 직전 이펙트 등등등.

        [SerializeField] private AnimationCurve whiteBlinderFadeInOutEffectCurve_; //하얀 화면 페이드 인, 아웃 커브.

        [SerializeField] private float whiteBlinderEffectDelay_ = 0.25f; //상자 오픈 후 하얀 화면 시작 딜레이.

        [SerializeField] private float whiteBlinderFadeInOutDuration_ = 0.25f; //하얀 화면이 화면을 꽉 채우거나 사라지는데 걸리는 시간.

        [SerializeField] private GameObject confettiEffect_;

        /// <summary>
        /// Set from the open option in OnOpened or built by the test path in Update; its callback
        /// is read once the white fade-in ends.
        /// </summary>
        ChestOpenEffectUIOpenOption openOption_;
        /// <summary>
        /// Holds the running start coroutine so that a restart stops the earlier run, including its
        /// pending sound. The coroutine started from OnChestOpenEnd is not held here.
        /// </summary>
        Coroutine co_ = null;

        /// <summary>
        /// Inspector switch: when set, Update builds an option with a logging callback, clears the
        /// flag and replays the effect once.
        /// </summary>
        public bool test_ = false;



        public override eOutGameSubUIType GetUIType() { return eOutGameSubUIType.SU_ChestOpenEffect; }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            // The option must be a ChestOpenEffectUIOpenOption, because the fade coroutine later
            // reads its callback field.
            openOption_ = (ChestOpenEffectUIOpenOption)_optionBase;
            StartEffect();
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        void StartEffect()
        {
            Init();
            if (co_ != null)
                StopCoroutine(co_);
            co_ = StartCoroutine(Co_StartEffect());
        }

        void Init()
        {
            chestEffectRoot_.gameObject.SetActive(true);
            confettiEffect_.SetActive(false);
            chest_.gameObject.SetActive(false);
            whiteBlinder_.gameObject.SetActive(false);
        }

        IEnumerator Co_StartEffect()
        {
            // The rest of the sequence continues from OnChestOpenEnd, not from this coroutine,
            // which only times the sound.
            chest_.Open(OnChestOpenEnd);
            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.PlayFx("chapter-open", false);
        }

        void OnChestOpenEnd()
        {
            StartCoroutine(Co_OnChestOpened());
        }

        IEnumerator Co_OnChestOpened()
        {
            yield return new WaitForSeconds(whiteBlinderEffectDelay_);
            yield return StartCoroutine(Co_WhiteBlinderFadeInOutEffect());
            confettiEffect_.SetActive(true);
            OutGameUIManager.Instance.CloseSubUI(this, null, null);
        }

        IEnumerator Co_WhiteBlinderFadeInOutEffect()
        {
            whiteBlinder_.gameObject.SetActive(true);
            // Waiting on the nested coroutine makes the chest effects hide only behind a fully
            // white screen.
            yield return StartCoroutine(Co_StartChangeWhiteBlinderAlpha(0f, 1f));

            chestEffectRoot_.gameObject.SetActive(false);

            // The caller's callback runs while the screen is fully white, before the fade-out
            // starts.
            if (openOption_.onWhiteFadeInEnd_ != null)
                openOption_.onWhiteFadeInEnd_();
            yield return StartCoroutine(Co_StartChangeWhiteBlinderAlpha(1f, 0f));
        }

        IEnumerator Co_StartChangeWhiteBlinderAlpha(float _fromAlpha, float _goalAlpha)
        {
            // Time.time is scaled time, so the fade pauses while the time scale is zero.
            float startTime = Time.time;
            var originColor = Color.white;
            originColor.a = _fromAlpha;

            var goalColor = Color.white;
            goalColor.a = _goalAlpha;

            while (true)
            {
                var passedTime = Time.time - startTime;
                // With a duration of 0.25, rate is 0.4 after 0.1 seconds. The loop applies the
                // curve once more on the frame where rate reaches 1, then stops.
                var rate = passedTime / whiteBlinderFadeInOutDuration_;
                // Both colours are white, so only alpha changes. Color.Lerp clamps the curve's
                // value to the range 0 to 1.
                whiteBlinder_.color = Color.Lerp(originColor, goalColor, whiteBlinderFadeInOutEffectCurve_.Evaluate(rate));
                if (rate >= 1f)
                    break;
                yield return null;
            }
        }

        void Update()
        {
            if (test_)
            {
                openOption_ = new ChestOpenEffectUIOpenOption();
                openOption_.onWhiteFadeInEnd_ = () =>
                {
                    Debug.Log("OnWhiteFadeInEnd");
                };
                test_ = false;
                StartEffect();
            }
        }
    }

    /// <summary>
    /// Open option that carries the callback run when the white overlay is fully opaque.
    /// </summary>
    public class ChestOpenEffectUIOpenOption : OutGameUIOptionBase
    {
        public Action onWhiteFadeInEnd_;
    }
}
