/*
 * Terms consent panel with two toggle buttons that hides itself as soon as both are checked. While
 * either toggle is unchecked, the link handlers open external pages. ShowPolicy resets both
 * toggles and the alert before showing the panel. DisableEnd saves PolicyState = 1 only when a
 * callback was supplied and then runs it, and CheckAlreadyRead reads that flag back with 0 as the
 * default.
 */
using Midavex.SDK;
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class muTitlePolicyUI : muTitleSubAnimationBase
    {
        /// <summary>
        /// Serializable so its sprites can be assigned in the Inspector; muTitlePermission reuses
        /// this type for its confirm button.
        /// </summary>
        [Serializable]
        public class PolicyBtn
        {
            public GameObject bgSP;
            public GameObject checkSP;

            float duration = 0.2f;
            Color check = Color.white;

            public bool IsCheck
            {
                get;
                protected set;
            }

            public void SetBtnState(bool state)
            {
                IsCheck = state;
                // Checked gives a white background and an opaque check mark, unchecked gives a
                // half-grey background and a hidden mark, each tweened over 0.2 s.
                TweenColor.Begin(bgSP, duration, IsCheck ? Color.white : new Color(0.5f, 0.5f, 0.5f));
                TweenAlpha.Begin(checkSP, duration, IsCheck ? 1 : 0, 0);
            }
        }

        public UILabel topLabel;
        public UILabel bottomLabel;
        public PolicyBtn topBtn;
        public PolicyBtn bottomBtn;
        public muTitlePolicyAlert alert;

        private Action endCallback = null;

        protected override void Awake()
        {
            base.Awake();
        }

        public void ShowPolicy(Action end)
        {
            endCallback = end;
            alert.gameObject.SetActive(false);
            topBtn.SetBtnState(false);
            bottomBtn.SetBtnState(false);
            ChangeShowState(true);
        }
        protected override void DisableEnd()
        {
            base.DisableEnd();
            _cachedObj.SetActive(false);
            // EditorShow passes null, so previewing the panel never records the policy as read.
            if (endCallback != null)
            {
                SaveLocalUtil.SaveValue("PolicyState", 1);
                endCallback();
            }
        }

        public bool CheckAlreadyRead()
        {
            int state;
            SaveLocalUtil.GetValue("PolicyState", out state, 0);
            return state == 1;
        }

        public void OnClickTopBtn()
        {
            topBtn.SetBtnState(!topBtn.IsCheck);
            // Hides once both are checked; the alert below is still shown for this click.
            if (topBtn.IsCheck && bottomBtn.IsCheck)
            {
                ChangeShowState(false);
            }

            // Formats DateTime.Now into one of two fixed messages, chosen by the top button's new
            // state.
            string msg = topBtn.IsCheck ? string.Format("{0:yyyy}년 {0:MM}월 {0:dd}일 푸쉬 알림, 광고성 정보 수신이 허용 되었습니다.", DateTime.Now) : string.Format("{0:yyyy}년 {0:MM}월 {0:dd}일 푸쉬 알림, 광고성 정보 수신이 거부 되었습니다.", DateTime.Now);
            alert.ShowAlert(msg);
        }

        public void OnClickBottomBtn()
        {
            bottomBtn.SetBtnState(!bottomBtn.IsCheck);
            if (topBtn.IsCheck && bottomBtn.IsCheck)
            {
                ChangeShowState(false);
            }
        }

        public void OnClickShowPolicy()
        {
            // Both links stop responding once both boxes are checked and the panel is closing.
            if (topBtn.IsCheck && bottomBtn.IsCheck)
                return;

            Application.OpenURL("http://www.gamestudio.example/policy/Terms_and_Conditions.html");
        }

        public void ONClickShowPrivacy()
        {
            if (topBtn.IsCheck && bottomBtn.IsCheck)
                return;

            Application.OpenURL("http://www.gamestudio.example/policy/Privacy_Policy.html");
        }

        [ContextMenu("Editor show")]
        void EditorShow()
        {
            ShowPolicy(null);
        }

        [ContextMenu("Editor logout")]
        void EditorObnenixLogout()
        {
            // Editor context action; the logout result is ignored.
            if(KGSession.isLoggedIn)
            {
                KGSession.Logout((result) =>
                {

                });
            }
        }
    }
}
