/*
 * Pause dialog that writes the music and sound toggles back to the stored user settings and offers
 * resume, restart and exit. Opening it loads the toggles from the settings and pauses the board
 * hint; closing it resumes the hint.
 */
using UnityEngine;
using Evdanix;
using EveryPang.OutGame;

namespace EveryPang.Game
{
    public class UIGamePauseDialog : UIDialogBase
    {
        public UIToggle bgmToggle;
        public UIToggle soundToggle;

        protected override void OnEscapeClick()
        {
            // Escape behaves like Resume, so it is ignored while the dialog is closed or locked.
            OnResumeButtonDown();
        }

        //==========================================================================
        // Functions
        //==========================================================================
        public void OnBgmToggleChange()
        {
            cs_settings_info_c settingInfo = UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_;
            int music = bgmToggle.value ? 1 : 0;
            // Settings are written and the BGM started or stopped only when the toggle differs
            // from the stored value; the click sound plays either way.
            if (settingInfo.music != music)
            {
                settingInfo.music = music;
                UserInfoManager.Instance.UserInfo.settingInfo_.UpdateSettingInfo(settingInfo);

                GameSoundManager.enableBGM = bgmToggle.value;
                if (bgmToggle.value)
                {
                    GameSoundManager.I.PlayBGM();
                }
                else
                {
                    GameSoundManager.I.StopBGM();
                }
            }

            GameSoundManager.I.PlaySound("UI", "button");
        }

        public void OnSoundToggleChange()
        {
            cs_settings_info_c settingInfo = UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_;
            int sound = soundToggle.value ? 1 : 0;
            if (settingInfo.sound != sound)
            {
                settingInfo.sound = sound;
                UserInfoManager.Instance.UserInfo.settingInfo_.UpdateSettingInfo(settingInfo);

                // Only the global flag changes here; no playing sound is stopped by this handler.
                GameSoundManager.enableSound = soundToggle.value;
            }

            GameSoundManager.I.PlaySound("UI", "button");
        }

        public void OnResumeButtonDown()
        {
            if (isEnable == false) return;
            if (isEnableSelectable == false) return;

            Enable(false);
        }

        public void OnRestartButtonDown()
        {
            if (isEnable == false) return;
            if (isEnableSelectable == false) return;

            // Restart closes the dialog before reporting the fail with code 1, while Exit reports
            // code 2 and leaves the dialog open.
            Enable(false);
            GameManager.I.StageFail(1);
        }

        public void OnExitButtonDown()
        {
            if (isEnable == false) return;
            if (isEnableSelectable == false) return;

            GameManager.I.StageFail(2);
        }

        public override void Enable(bool enable_)
        {
            base.Enable(enable_);

            if (isEnable)
            {
                cs_settings_info_c settingInfo = UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_;
                // Any nonzero stored value counts as on.
                bgmToggle.startsActive = settingInfo.music == 0 ? false : true;
                soundToggle.startsActive = settingInfo.sound == 0 ? false : true;

                // The hint is paused while the dialog is open and released when it closes, and
                // pausing hides its arrow.
                GameUIManager.I.hintObject.Pause(true);
            }
            else
            {
                GameUIManager.I.hintObject.Pause(false);
            }
        }
    }
}
