/*
 * Base for animated popup dialogs: Enable picks an open or close clip, and the start and end hooks
 * switch the panels and whether child buttons and toggles accept input. isEnableSelectable is the
 * gate that the escape key and derived dialogs check, so input stays locked from EnableStart or
 * DisableStart until EnableEnd runs. SetStep resets the step timer shared with subclasses.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class UIDialogBase : EscapeKeyProcess
    {
        public GameObject backRect;
        public GameObject pivot;
        public bool popDialog;

        protected int _step;        // 스텝
        protected float _stepTime;  // 스텝 시간

        //
        // Properties
        //
        public Animator animator { get; protected set; }
        public bool isEnable { get; protected set; }
        public bool isEnableSelectable { get; protected set; }

        //
        // MonoBehaviour Functions
        //
        protected virtual void Awake()
        {
            // The panels start hidden, so nothing shows until EnableStart turns them on.
            backRect.SetActive(false);
            pivot.SetActive(false);

            animator = GetComponent<Animator>();
        }


        protected override void OnEscapeClick()
        {
            if (isEnableSelectable == false) return;

            Enable(false);
        }



        //
        // Functions
        //
        protected virtual void EnableStart()
        {
            backRect.SetActive(true);
            pivot.SetActive(true);

            // Passing true collects inactive widgets too, so every widget under the freshly
            // activated panels gets its visibility refreshed.
            UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);

            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i].UpdateVisibility(true, true);
            }

            EnableSelectable(false);
        }

        protected virtual void EnableEnd()
        {
            EnableSelectable(true);
        }

        protected virtual void DisableStart()
        {
            EnableSelectable(false);
        }

        protected virtual void DisableEnd()
        {
            gameObject.SetActive(false);
        }

        public virtual void Enable(bool enable_)
        {
            isEnable = enable_;
            // The step timer is cleared before the clip starts; popDialog only chooses which pair
            // of clip names is played.
            SetStep(0);

            if (isEnable)
            {
                gameObject.SetActive(true);

                if (popDialog)
                {
                    animator.Play("Dialog-Enable-Pop", 0, 0.0f);
                }
                else
                {
                    animator.Play("Dialog-Enable", 0, 0.0f);
                }
            }
            else
            {
                if (popDialog)
                {
                    animator.Play("Dialog-Disable-Pop", 0, 0.0f);
                }
                else
                {
                    animator.Play("Dialog-Disable", 0, 0.0f);
                }
            }
        }


        public void EnableSelectable(bool enable_)
        {
            // Only active children are found here, so controls under a hidden object keep their
            // old state. Each toggle must carry a BoxCollider, since its collider is switched
            // rather than a flag.
            UIButton[] buttons = GetComponentsInChildren<UIButton>();
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].isEnabled = enable_;
            }

            UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].GetComponent<BoxCollider>().enabled = enable_;
            }
            isEnableSelectable = enable_;
        }

        protected void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }
    }
}
