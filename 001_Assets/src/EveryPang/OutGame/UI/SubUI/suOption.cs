/*
 * Drives the options sub-screen. On every open it reads the user's received settings into
 * userSettingInfo_ and sets up the toggles, the language list with its selection mark, the two
 * account buttons and the version and player ID labels. Toggle handlers flip a toggle, write 1 or
 * 0 into userSettingInfo_, then either update the client copy through ApplySettingToClient or send
 * the settings with RequestSaveSettingInfo and act further in the completion delegate. A language
 * pick is confirmed in a popup, saved to the server, stored locally and followed by an app reset.
 * Update animates the language strip after the arrow buttons, keeping the panel's clip window in
 * place while the content moves.
 */
using System;
using UnityEngine;
using EveryPang.StringTable;
using EveryPang.ObnenixPlatform;
using MyData.Data;
using Midavex.SDK;

namespace EveryPang.OutGame
{
    public class suOption : uOutGameSubUIBase
    {
        [SerializeField]
        private uTweenStarter tweenStarter_;
        public GameObject languageSelectMark_;

        public UIToggle bgmToggle;
        public UIToggle soundToggle;
        public UIToggle pushToggle;
        public UIToggle obnenixToggle;
        public UIToggle randomfriendToggle;

        public uLanguageSelectButton[] listitmes;

        public UISprite leftSP;
        public UILabel leftLB;

        public UISprite rightSP;
        public GameObject googleIconSP;
        public UILabel rightLB;


        public UILabel versionLB;
        public UILabel idpLB;

        /// <summary>
        /// False while Update is still springing the language strip toward scrollTarget. The arrow
        /// handlers clear it, and Update sets it again on arrival or when bounds restriction pulls
        /// the content back.
        /// </summary>
        bool scrollmoveEnd = true;
        public UIScrollView languageScrollview;
        public UIPanel languagePanel;


        /// <summary>
        /// The settings object the handlers edit and send. InitSetting reassigns it from the
        /// received settings on every open.
        /// </summary>
        cs_settings_info_c userSettingInfo_;

        /// <summary>
        /// Language table codes, indexed by the numeric lang setting: index 0 is "KO" and index 6
        /// is "IN". InitSetting labels listitmes[i] with languages[i], so there can be at most
        /// seven list items.
        /// </summary>
        static readonly string[] languages = new string[] { 
            "KO",
            "EN",
            "CN",
            "TW",
            "JP",
            "TI",
            "IN"
        };

        public override eOutGameSubUIType GetUIType()
        {
            return eOutGameSubUIType.SU_Option;
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
	        base.OnClosed(_optionBase);
        }

        /// <summary>
        /// Writes the edited settings into the locally held user settings only; nothing is sent to
        /// the server.
        /// </summary>
        void ApplySettingToClient() {
            UserInfoManager.Instance.UserInfo.settingInfo_.UpdateSettingInfo(userSettingInfo_);
        }

        void ApplySettingToServer() {
            // Save to Server
            var dataCallBack = DelegateSet<cs_settings_set_c>.ErrorNDataDel((cs_settings_set_c __inf) => {});
            NetworkManager.Instance.RequestSaveSettingInfo(userSettingInfo_, dataCallBack, null);
        }

        /// <summary>
        /// InitSetting runs after the base open on every open, so the screen reflects the current
        /// settings.
        /// </summary>
        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
	        base.OnOpened(_optionBase);
            InitSetting();
        }

        /// <summary>
        /// Maps a lang index to its table code. Indexes 0 to 6 are valid; any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string GetLanguageTableName(int lang)
        {
            return languages[lang];
        }
        
        bool ToBool(int _settingValue) {
            bool b = false;
            if (_settingValue == 0)
                b = false;
            else
                b = true;
            return b;
        }

        /// <summary>
        /// Picking the already selected language does nothing, and any other pick asks for
        /// confirmation first. The confirm action writes the new index into userSettingInfo_ before
        /// the request, so the saved payload carries it. Moving the mark, storing the index under
        /// "setting:lang" and resetting the app run only in the completion delegate.
        /// </summary>
        void OnClickListiem(IListItem item)
        {
            if (((uLanguageSelectButton)item).scrollIndex == userSettingInfo_.lang)
                return;

            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(
            StringLocalUtil.GetStrTable("popup_title01"),
            StringLocalUtil.GetStrTable("setting_21_language"), () => {
                userSettingInfo_.lang = ((uLanguageSelectButton)item).scrollIndex;
                var dataCallBack = DelegateSet<cs_settings_set_c>.DefaultErrorParsing;
                dataCallBack.SetCompleteDel(() =>
                {
                    languageSelectMark_.transform.position = item.CachedGameObject.transform.position;
                    SaveLocalUtil.SaveValue<int>("setting:lang", userSettingInfo_.lang);
                    MonoAppEvent<AppController>.Instance.ResetApp();
                });
                NetworkManager.Instance.RequestSaveSettingInfo(userSettingInfo_, dataCallBack, null);
            }, null));
        }

        void InitSetting()
        {
            // The int fields become toggle states through Convert.ToBoolean, so any non-zero value
            // reads as on.
            userSettingInfo_ = UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_;

            bgmToggle.value = Convert.ToBoolean(userSettingInfo_.music);
            soundToggle.value = Convert.ToBoolean(userSettingInfo_.sound);
            pushToggle.value = Convert.ToBoolean(userSettingInfo_.push);

            // The platform message toggle comes from the cached local player's profile only for an
            // Obnenix login; every other login type shows it off.
            obnenixToggle.value = PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix ? ((KGObnenixProfile)PlatformManager.Instance.cachedLocalPlayer.idpProfile).isAllowedMessage : false;

            randomfriendToggle.value = Convert.ToBoolean(userSettingInfo_.random_friend);

            // Each button gets its code, its index (the value later compared with lang) and
            // OnClickListiem as its click handler.
            for (int i = 0; i < listitmes.Length; i++)
            {
                listitmes[i].SetInfo(languages[i], i, OnClickListiem);
            }

            // lang also indexes listitmes, so it must be below listitmes.Length.
            languageSelectMark_.transform.position = listitmes[userSettingInfo_.lang].CachedGameObject.transform.position;
            
            // 버튼 갱신
            InitConnectButton();

            idpLB.text = PlatformManager.Instance.PlayerID;
            // The label shows the two version strings joined with no separator.
            versionLB.text = string.Format("version : {0}", StringLocalUtil.ViewVersion + StringLocalUtil.JenkinsVersion);

            {
                // Centres the panel on the selected language. InverseTransformPoint gives the
                // item's position in the panel's local space, and its negation becomes the panel's
                // new local position; any axis the scroll view cannot move keeps its current
                // value. For example, with the panel at x 0 and the item at local x 180, the
                // target x is -180 and the move is -180, so clipOffset.x rises by 180 and the
                // clipped window stays put while the content shifts.
                Vector3 scrollTargetLocalPos = -languagePanel.cachedTransform.InverseTransformPoint(listitmes[userSettingInfo_.lang].CachedGameObject.transform.position);

                if (!languageScrollview.canMoveHorizontally)
                {
                    scrollTargetLocalPos.x = languagePanel.cachedTransform.localPosition.x;
                }
                if (!languageScrollview.canMoveVertically)
                {
                    scrollTargetLocalPos.y = languagePanel.cachedTransform.localPosition.y;
                }

                Vector3 localMoveDist = scrollTargetLocalPos - languagePanel.cachedTransform.localPosition;

                Vector2 clipOffset = languagePanel.clipOffset;
                clipOffset.x -= localMoveDist.x;
                clipOffset.y -= localMoveDist.y;

                languagePanel.clipOffset = clipOffset;
                languagePanel.cachedTransform.localPosition = scrollTargetLocalPos;

                // Pulls the content back inside the scroll bounds at once when the chosen item
                // sits near an end of the list.
                languageScrollview.RestrictWithinBounds(true, languageScrollview.canMoveHorizontally, languageScrollview.canMoveVertically);
            }
        }

        /// <summary>
        /// Sets the left and right account buttons for the current login type. It first restores
        /// the Google icon, the label offset of 26 and the right collider, because only some
        /// branches change them and the screen is set up again on every open. A login type outside
        /// the listed cases keeps those defaults and leaves the sprites and texts as they were.
        /// </summary>
        void InitConnectButton() {
            googleIconSP.gameObject.SetActive(true);
            rightLB.transform.localPosition = new Vector3(26f, -2f, 0f);
            rightSP.GetComponent<BoxCollider>().enabled = true;
            switch (Singleton<PlatformManager>.Instance.LoginType)
            {
                case PlatformManager.eLoginType.Obnenix:
                    leftSP.spriteName = "btn_256_obnenix";
                    leftLB.text = PlatformManager.Instance.IsIDPLogin ? StringLocalUtil.GetStrTable("setting_17") : StringLocalUtil.GetStrTable("setting_17_login");
                    leftLB.color = Color.black;

                    googleIconSP.gameObject.SetActive(false);
                    rightSP.spriteName = "btn_256_google";
                    rightLB.transform.localPosition = new Vector3(0f, -2f, 0f);
                    rightLB.text = PlatformManager.IsGoogleLogin ? StringLocalUtil.GetStrTable("setting_20") : StringLocalUtil.GetStrTable("title_12");
                    rightLB.color = Color.white;
                    rightSP.color = Color.gray;
                    rightSP.GetComponent<BoxCollider>().enabled = false;
                    break;

                case PlatformManager.eLoginType.Facebook:
                case PlatformManager.eLoginType.Guest:
                    // With a Facebook session, the left button shows Facebook and the right one is
                    // greyed out with its collider off. Otherwise the left button shows the guest
                    // sprite and the right one depends on the cached country code.
                    if (PlatformManager.Instance.IsFacebookLoggedIn()) {
                        leftSP.spriteName = "btn_256_facebook";
                        leftLB.text = PlatformManager.Instance.IsIDPLogin ? StringLocalUtil.GetStrTable("setting_17") : StringLocalUtil.GetStrTable("setting_08");
                        leftLB.color = Color.white;
                        rightSP.spriteName = "btn_256_google";
                        rightLB.text = PlatformManager.IsGoogleLogin ? StringLocalUtil.GetStrTable("setting_09") : StringLocalUtil.GetStrTable("setting_08");
                        rightLB.color = Color.white;
                        rightSP.color = Color.gray;
                        rightSP.GetComponent<BoxCollider>().enabled = false;
                    } else {
                        leftSP.spriteName = "btn_256_guest";
                        leftLB.text = PlatformManager.Instance.IsIDPLogin ? StringLocalUtil.GetStrTable("setting_17") : StringLocalUtil.GetStrTable("setting_08");
                        leftLB.color = Color.black;

                        googleIconSP.gameObject.SetActive(false);
                        // Only for country code "kr" does the right button keep its collider and
                        // full colour, using the Obnenix sprite and black text. Every other
                        // country gets the greyed, disabled Facebook button.
                        rightSP.spriteName = Singleton<DeviceInfoManager>.Instance.cachedCountryCode == "kr" ? "btn_256_obnenix" : "btn_256_facebook";
                        rightLB.text = Singleton<DeviceInfoManager>.Instance.cachedCountryCode == "kr" ? StringLocalUtil.GetStrTable("setting_17_login") : StringLocalUtil.GetStrTable("setting_08");
                        rightLB.color = Singleton<DeviceInfoManager>.Instance.cachedCountryCode == "kr" ? Color.black : Color.white;
                        if (Singleton<DeviceInfoManager>.Instance.cachedCountryCode != "kr") {
                            rightSP.color = Color.gray;
                            rightSP.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The sub UI is closed from the completion callback of the "close" tween, after the
        /// closing animation.
        /// </summary>
        public override void OnClickClose()
        {
            base.OnClickClose();

            tweenStarter_.PlayForward("close", () =>
            {
                OutGameUIManager.Instance.CloseSubUI(this);
            });
        }

        /// <summary>
        /// Each press aims 90 units from the strip's current position, not from the previous
        /// target, so a press during a move continues from wherever the strip is.
        /// </summary>
        public void OnClickLanguageRight()
        {
            scrollTarget = languageScrollview.transform.localPosition + Vector3.right * 90;
            scrollmoveEnd = false;
        }

        public void OnClickLanguageLeft()
        {
            scrollTarget = languageScrollview.transform.localPosition + Vector3.left * 90;
            scrollmoveEnd = false;
        }

        Vector3 scrollTarget;
        /// <summary>
        /// Runs each frame while a move is pending. SpringLerp with strength 8 eases the strip
        /// toward scrollTarget using RealTime.deltaTime, which ignores Time.timeScale. Once the
        /// result is within 0.1 units (squared distance below 0.01), it snaps to the target and
        /// ends the move.
        /// </summary>
        void Update ()
        {
            if (!scrollmoveEnd)
            {
                float deltaTime = RealTime.deltaTime;
                Vector3 before = languageScrollview.transform.localPosition;
                Vector3 after = NGUIMath.SpringLerp(
                    languageScrollview.transform.localPosition,
                    scrollTarget, 8, deltaTime
                 );
                if ((after - scrollTarget).sqrMagnitude < .01f)
                {
                    Debug.Log("End");
                    after = scrollTarget;
                    scrollmoveEnd = true;
                }

                languageScrollview.transform.localPosition = after;
                // The clip offset is shifted opposite to this frame's movement so the visible
                // window stays fixed over the moving content; for example, a move of +12 on x
                // lowers clipOffset.x by 12.
                Vector3 localMove = after - before;

                Vector2 currentClipOffset = languagePanel.clipOffset;
                currentClipOffset.x -= localMove.x;
                currentClipOffset.y -= localMove.y;
                languagePanel.clipOffset = currentClipOffset;

                // RestrictWithinBounds returns true when it had to move the content back, and that
                // also ends the move, so pressing an arrow at the end of the list stops there.
                if (!scrollmoveEnd)
                {
                    scrollmoveEnd = languageScrollview.RestrictWithinBounds(true, languageScrollview.canMoveHorizontally, languageScrollview.canMoveVertically);
                }
            }
            

        }
        
        /// <summary>
        /// Music and sound change only the client copy of the settings; neither handler sends a
        /// request.
        /// </summary>
        public void OnClickBgmToggle()
        {
            Debug.Log("Onclick Bgm Toggle : " + !bgmToggle.value);
            bgmToggle.value = !bgmToggle.value;

            userSettingInfo_.music = bgmToggle.value ? 1 : 0;
            ApplySettingToClient();
        }

        public void OnClickSoundToggle()
        {
            Debug.Log("Onclick Sound Toggle : " + soundToggle.value);
            soundToggle.value = !soundToggle.value;
            userSettingInfo_.sound = soundToggle.value ? 1 : 0;
            ApplySettingToClient();
        }

        /// <summary>
        /// Push is sent to the server right away. Only when the received settings' lang is 0 does
        /// the completion show a popup with today's year, month and day formatted into one of two
        /// texts and update the client copy.
        /// </summary>
        public void OnClickPushToggle()
        {
            pushToggle.value = !pushToggle.value;
            userSettingInfo_.push = pushToggle.value ? 1 : 0;
            var dataCallBack = DelegateSet<cs_settings_set_c>.DefaultErrorParsing;
            dataCallBack.SetCompleteDel(() =>
            {
                if (UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang == 0) {
                    string str = pushToggle.value ? "access_terms_01" : "access_terms_02";
                    DateTime now = DateTime.Now;
                    string popupStr = string.Format(StringLocalUtil.GetStrTable(str), now.Year, now.Month, now.Day);
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), popupStr);
                    ApplySettingToClient();
                }
            });
            NetworkManager.Instance.RequestSaveSettingInfo(userSettingInfo_, dataCallBack, null);
        }

        /// <summary>
        /// The toggle is not flipped here. After ChangeAllowMessageState reports back, it is reread
        /// from the profile, so it shows the profile's state whatever result.isSuccess is.
        /// </summary>
        public void OnClickObnenixPushToggle()
        {
            if (Singleton<PlatformManager>.Instance.LoginType != PlatformManager.eLoginType.Obnenix) {
                //카카오 계정으로 로그인 후 설정 가능합니다.
                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("setting_16_on"));
                return;
            }

            // 현재 상태 반대로 바꾸고, 서버로 호출.
            Singleton<PlatformManager>.Instance.ChangeAllowMessageState((result) =>
            {
                Debug.Log("Change Result : " + result.isSuccess);
                obnenixToggle.value = ((KGObnenixProfile)PlatformManager.Instance.cachedLocalPlayer.idpProfile).isAllowedMessage;
            });
        }


        /// <summary>
        /// Requires a social account. The toggle flips and is saved, and on completion a text is
        /// picked for Obnenix or Facebook logins (empty for any other social type) and shown. The
        /// friend list changes only when that popup closes: switching on requests random friends
        /// and replaces the list with the reply, and switching off empties it. Both paths then
        /// refresh the main menu's friend map.
        /// </summary>
        public void OnClickRandomFriendToggle()
        {
            if (!Singleton<PlatformManager>.Instance.IsSocialAccountType()) {
                // 해당 기능은 카카오 or 페이스북 계정 연동 후 사용할 수 있습니다.
                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("setting_15_on"));
                return;
            }

            randomfriendToggle.value = !randomfriendToggle.value;
            userSettingInfo_.random_friend = randomfriendToggle.value ? 1 : 0;
            var dataCallBack = DelegateSet<cs_settings_set_c>.DefaultErrorParsing;
            dataCallBack.SetCompleteDel(() => {
                string popupStr = string.Empty;
                if (Singleton<PlatformManager>.Instance.LoginType == PlatformManager.eLoginType.Obnenix) {
                    popupStr = randomfriendToggle.value ? StringLocalUtil.GetStrTable("setting_15_obnenix_on") : StringLocalUtil.GetStrTable("setting_15_obnenix_off");
                } else if (Singleton<PlatformManager>.Instance.LoginType == PlatformManager.eLoginType.Facebook) {
                    popupStr = randomfriendToggle.value ? StringLocalUtil.GetStrTable("setting_15_fb_on") : StringLocalUtil.GetStrTable("setting_15_fb_off");
                }

                if (Singleton<PlatformManager>.Instance.IsSocialAccountType()) {
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), popupStr).onClosed_ = () => {
                        if (randomfriendToggle.value) {
                            // 설정을 키는 경우 서버에 랜덤친구 요청
                            var random_friend_c = DelegateSet<cs_random_friend_c>.DefaultErrorParsing;
                            random_friend_c.AddCompleteDataDel((cs_random_friend_c data) => {
                                // 서버에서 친구 정보 받아서 넘겨줌 UI 갱신
                                UserInfoManager.Instance.GameFriend.UpdateRandomFriendInfo(new System.Collections.Generic.List<friend_list>(data.friend_list));
                                (OutGameUIManager.Instance.CurMainUI_ as muMainMenu).RefreshFriendMapCharacter();
                            });
                            WWWRequest.Requestrandom_friend(random_friend_c);
                        } else {
                            // 설정을 끄는 경우 일단 Local 처리.. 
                            UserInfoManager.Instance.GameFriend.UpdateRandomFriendInfo(new System.Collections.Generic.List<friend_list>());
                            (OutGameUIManager.Instance.CurMainUI_ as muMainMenu).RefreshFriendMapCharacter();
                        }
                    };
                }
            });
            NetworkManager.Instance.RequestSaveSettingInfo(userSettingInfo_, dataCallBack, null);
        }

        public void OnClickHowToPlayButton()
        {
            string address = "https://www.facebook.com/SamplePuzzlePage";
            Application.OpenURL(address);
        }

        /// <summary>
        /// The support page URL gets the player ID and client version as query values. When the
        /// received lang is 0, a different page path is used with the same values.
        /// </summary>
        public void OnClickHelpButton()
        {
            string playerId = PlatformManager.Instance.PlayerID;
            string version = StringLocalUtil.Version;
            string url = WWWUtil.ServerDNS + "/customer/customer/eng_customer_center.html?MemberNo={0}&gameClientVersion={1}";
            string openUrl = string.Format(url, playerId, version);
            
            WWWForm form = new WWWForm();
            form.AddField("MemberNo", playerId);
            form.AddField("gameClientVersion", version);

            
            Debug.Log("lnag =  " + UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang);
            if (UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang == 0) {
                string deviceModel = Singleton<DeviceInfoManager>.Instance.cachedDeviceModel;
                string userName = Singleton<PlatformManager>.Instance.NickName;

                url = WWWUtil.ServerDNS + "/customer/customer_han/han_customer_center.html?MemberNo={0}&gameClientVersion={1}";
                openUrl = string.Format(url, playerId, version);

            }
            Debug.Log("OpenURL : " + openUrl);
            Application.OpenURL(openUrl);

        }

        /// <summary>
        /// Does nothing unless IsIDPLogin is true. After confirmation, an active Facebook session
        /// is closed and "FacebookLoginState" is stored as 0 before the identity-provider logout is
        /// requested.
        /// </summary>
        public void OnClickLeftBtn()
        {
            if (PlatformManager.Instance.IsIDPLogin) {
                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(
                  StringLocalUtil.GetStrTable("popup_title01"),
                  StringLocalUtil.GetStrTable("setting_17_logout"), () => {
                      if (PlatformManager.Instance.IsFacebookLoggedIn()) {
                          PlatformManager.Instance.FBLogOut();
                          SaveLocalUtil.SaveValue<int>("FacebookLoginState", 0);
                      }
                      NetworkManager.Instance.LogoutIDP();
                  }, null));
            }
        }

        /// <summary>
        /// Only a guest login starts a platform connection. Obnenix and Facebook do nothing here,
        /// and any other type is only logged.
        /// </summary>
        public void OnClickRightBtn()
        {
            switch (Singleton<PlatformManager>.Instance.LoginType) {
                case PlatformManager.eLoginType.Guest:
                    NetworkManager.Instance.ConnectPlatform();
                    break;

                case PlatformManager.eLoginType.Obnenix:
                case PlatformManager.eLoginType.Facebook:
                    break;

                default:
                    Debug.Log("여기오면 안되는데 : " + Singleton<PlatformManager>.Instance.LoginType);
                    break;
            }
        }

        /// <summary>
        /// Account deletion runs only from the popup's confirm action.
        /// </summary>
        public void OnClickUnregister()
        {
            // 회원탈퇴를 하시겠습니까?
            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(
                  StringLocalUtil.GetStrTable("popup_title01"),
                  StringLocalUtil.GetStrTable("setting_19_delete"), () => {
                NetworkManager.Instance.Unregister();
            }, null));
        }
    }
}
