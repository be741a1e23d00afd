/*
 * Single-button popup. SetData fills the title, the message and the localized OK label and keeps
 * the confirm callback, and escape behaves as confirm. When the cached EndTime is non-zero, Update
 * rewrites the message each frame with the remaining time appended.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class muTitleOneBtnPopup : muTitlePopupAnimationBase
    {   
        public UILabel _titleLB;
        public UILabel _messageLB;
        public UILabel _btnLB;
        public Action _onConfrim;

        public override void SetData(PopupData data)
        {
            base.SetData(data);

            _titleLB.text = data.Title;
            _messageLB.text = data.Message;
            _onConfrim = data.OnConfirm;

            _cachedObj.SetActive(true);

            _btnLB.text = StringLocalUtil.GetStrTable("btn_ok");
        }

        public override void OnEscape()
        {
            base.OnEscape();
            OnConfirm();
        }

        public override void OnConfirm()
        {
            // Hides first and then runs the callback, so the callback runs while the close
            // animation is already playing.
            base.OnConfirm();
            if (_onConfrim != null)
                _onConfrim();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _onConfrim = null;
        }

        void Update()
        {
            if(CachedPopupData.EndTime != 0f)
            {
                // Clamped at zero and truncated: EndTime 130.5 at time 100.0 leaves 30.5, passed
                // on as 30 seconds.
                var time = Mathf.Max(0, CachedPopupData.EndTime - Time.realtimeSinceStartup);
                _messageLB.text = CachedPopupData.Message + SaveLocalUtil.SecondToTimeStr((int)time);
            }
        }
    }
}
