/*
 * Drives a sprite between transparent and opaque over fadeTime seconds, then runs a callback. Fade
 * sets the state and the starting color, and Update interpolates the alpha each frame. Both
 * directions finish by snapping to the end color, calling the action once and returning to WAIT.
 */
using System;
using UnityEngine;

namespace EveryPang.Game
{
    public class UIFadeInOut : MonoBehaviour
    {
        public enum State
        {
            WAIT,
            FADE_IN,
            FADE_OUT
        }

        public UI2DSprite ui2DSprite;
        public Color fadeColor;
        public float fadeTime;

        protected Action _fadeAction;

        protected int _step;        // 스텝
        protected float _stepTime;  // 스텝 타임

        //
        // Properties
        //
        public State state { get; protected set; }

        //
        // MonoBehaviour Functions
        //
        protected virtual void Awake()
        {
            SetState(State.WAIT);
        }

        protected virtual void Update()
        {
            if (state == State.WAIT) return;

            _stepTime += Time.deltaTime;
            if (state == State.FADE_IN)
            {
                // Example: with fadeTime 0.5 and 0.25 s elapsed, r is 0.5, so alpha is halfway
                // from 1 to 0. A fadeTime of zero makes r infinite, so the fade completes on its
                // first frame.
                float r = _stepTime / fadeTime;
                if (r < 1.0f)
                {
                    ui2DSprite.color = Color.Lerp(fadeColor, new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0.0f), r);
                }
                else
                {
                    ui2DSprite.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0.0f);

                    // Only a fade-in hides the object afterward; a fade-out leaves the opaque
                    // cover up.
                    gameObject.SetActive(false);

                    if (_fadeAction != null)
                    {
                        _fadeAction();
                    }

                    // This runs after the callback, so a state set by a Fade call inside the
                    // callback is replaced by WAIT.
                    SetState(State.WAIT);
                }
            }
            else if (state == State.FADE_OUT)
            {
                float r = _stepTime / fadeTime;
                if (r < 1.0f)
                {
                    ui2DSprite.color = Color.Lerp(new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0.0f), fadeColor, r);
                }
                else
                {
                    ui2DSprite.color = fadeColor;

                    if (_fadeAction != null)
                    {
                        _fadeAction();
                    }

                    SetState(State.WAIT);
                }
            }
        }



        //
        // Public Functions
        //
        public virtual void Fade(State state_, Action fade_action)
        {
            gameObject.SetActive(true);

            SetState(state_);

            // The inspector color is overwritten with opaque black on every call, so fades started
            // here go to or from black.
            fadeColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            ui2DSprite.color = fadeColor;

            _fadeAction = fade_action;

            if (state == State.FADE_IN)
            {
                ui2DSprite.color = fadeColor;
            }
            else if (state == State.FADE_OUT)
            {
                ui2DSprite.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0.0f);
            }
        }

        protected void SetState(State state_)
        {
            state = state_;
            SetStep(0);
        }

        protected void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }


    }


}
