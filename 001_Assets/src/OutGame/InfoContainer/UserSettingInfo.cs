/*
 * Holds the player's settings, keeps a local copy of them, and applies the language code and sound
 * mutes. Settings arrive either from the server through UpdateSettingInfo, which also saves them
 * locally, or from local storage through LoadInfoFromLLocal. Both paths set recievedInfo_ before
 * ApplySettingInfo runs.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class UserSettingInfo
    {
        public cs_settings_info_c recievedInfo_ { get; private set; }

        public UserSettingInfo()
        {
            // This language code is used until settings are applied.
            languageCode_ = "en";
        }

        public void UpdateSettingInfo(cs_settings_info_c _info)
        {
            recievedInfo_ = _info; //서버 통신 함수 쪽에서는 서버에게 받은 정보를 넘겨준다.

            SaveInfoToLocal(_info); //로컬에 저장

            //클라이언트 쪽에서 세팅한 적용 시키기
            ApplySettingInfo(_info);
        }

        private void SaveInfoToLocal(cs_settings_info_c _info)
        {
            SaveLocalUtil.SaveValue("setting:lang", _info.lang);
            SaveLocalUtil.SaveValue("setting:music", _info.music);
            SaveLocalUtil.SaveValue("setting:sound", _info.sound);
            SaveLocalUtil.SaveValue("setting:push", _info.push);
            SaveLocalUtil.SaveValue("setting:obnenix", _info.obnenix_alert);
            SaveLocalUtil.SaveValue("setting:random", _info.random_friend);
        }

        public void LoadInfoFromLLocal()
        {
            cs_settings_info_c settingInfo = new cs_settings_info_c();

            // Missing keys fall back to the device's default language, and to 1 for every switch.
            SaveLocalUtil.GetValue("setting:lang", out settingInfo.lang, Singleton<DeviceInfoManager>.Instance.DefaultLanguageID);
            SaveLocalUtil.GetValue("setting:music", out settingInfo.music, 1);
            SaveLocalUtil.GetValue("setting:sound", out settingInfo.sound, 1);
            SaveLocalUtil.GetValue("setting:push", out settingInfo.push, 1);
            SaveLocalUtil.GetValue("setting:obnenix", out settingInfo.obnenix_alert, 1);
            SaveLocalUtil.GetValue("setting:random", out settingInfo.random_friend, 1);

            recievedInfo_ = settingInfo;

            ApplySettingInfo(settingInfo);
        }

        public string languageCode_ { get; protected set; }

        /// <summary>
        /// The mute flags are read from recievedInfo_ rather than from the argument, so
        /// recievedInfo_ must be set before this runs, as both callers do. A value of 0 mutes; any
        /// other value unmutes.
        /// </summary>
        private void ApplySettingInfo(cs_settings_info_c _info)
        {
            languageCode_ = Singleton<DeviceInfoManager>.Instance.SearchLanguageIDToCode(_info.lang);

            //음악 설정
            SoundManager.Instance.SetMuteBgm(recievedInfo_.music == 0 ? true : false);

            //효과음 설정
            SoundManager.Instance.SetMuteFx(recievedInfo_.sound == 0 ? true : false);
        }
    }
}
