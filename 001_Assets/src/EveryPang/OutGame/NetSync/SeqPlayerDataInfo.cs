/*
 * Runs the startup steps that log the player in to the game server and load their data, one
 * SequenceBase subclass per step. Most steps send one WWWRequest in SetSequence with a DelegateSet
 * that passes the parsed reply to a UserInfoManager setter, and set IsEnd from the completion
 * callback so whatever drives the steps can move on. The join check needs an active IDP login,
 * sends the login request with the locally saved UID, and branches on the account status the
 * server returns. Stage info repeats its request chapter by chapter from its own callback, and
 * SequenceEnd finishes after one second of game time instead of after a reply.
 */
using System;
using EveryPang.ObnenixPlatform;
using Midavex.SDK;
using UnityEngine;
using UnityEngine.Networking;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Login step: checks the IDP session, then sends the game login request and handles flagged
    /// accounts before marking itself done.
    /// </summary>
    public class SequenceJoinCheck : SequenceBase
    {
        public SequenceJoinCheck() { }

        public override SequenceType type
        {
            get { return SequenceType.JOINCHECK; }
        }

        public override string Message
        {
            get { return "로그인 상태 체크"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            // With no IDP login there is nothing to send, so the step returns without setting
            // IsEnd and the popup's close handler resets the whole app.
            if (!PlatformManager.Instance.IsIDPLogin)
            {
                // 아이디 연동 실패, 로그인 재시도 해라 그냥 하는것.
                Debug.Log("로그인이 되지않음 첨부터 다시");
                WWWRequest.Requestcheck_d("IDPLogin Is False", null, null);

                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("22"))
                        .onClosed_ = () =>
                        {
                            MonoAppEvent<AppController>.Instance.ResetApp();
                        };

                return;
            }

            int nUID = -1;

            // A UID saved by an earlier login is handed to UserInfoManager before the request goes
            // out; nUID also decides the new-user flag sent below.
            if(SaveLocalUtil.GetValue("UID", out nUID, -1))
            {
                UserInfoManager.Instance.InitUId(nUID);
            }

            // Error handling comes from DefaultErrorParsing; only the data callback is added here.
            var questdel = DelegateSet<cs_obnenix_login_c>.DefaultErrorParsing;
            questdel.AddCompleteDataDel(
                (cs_obnenix_login_c data) =>
                {
                    // A positive idpstatus means the account needs handling; IsEnd is set only
                    // when the status is zero or below, so every flagged case leaves this step
                    // unfinished and ends in a logout, app reset, quit or re-run.
                    if (data.idpstatus > 0)
                    {
                        // 다른 계정으로
                        switch (data.idpstatus)
                        { 
                            // 계정 변경
                            case 1:
                                // Logout runs first and the 461 error handling is raised from its
                                // callback, whatever the logout result.
                                Singleton<PlatformManager>.Instance.Logout((logoutresult) => {
                                    WWWResponse.DefaultErrorCode(461);
                                });
                                break;

                                // 탈퇴 대기
                            case 2:
                                String szTitle = StringLocalUtil.GetStrTable("popup_title01");
                                String szMsg = StringLocalUtil.GetStrTable("setting_19_delete_cancel");
                                

                                // The first button cancels the unregister and then calls
                                // SetSequence again, which repeats the whole check and login
                                // request; the second logs out and resets the app.
                                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(
                                    szTitle,
                                    szMsg,
                                    () =>
                                    {
                                        NetworkManager.Instance.UnRegisterCancel(() => {
                                            SetSequence();
                                        });
                                    }, 
                                    () => {
                                        Singleton<PlatformManager>.Instance.Logout((logout) =>
                                        {
                                            if (logout.isSuccess)
                                            {
                                                MonoAppEvent<AppController>.Instance.ResetApp();
                                            }
                                            else
                                            {
                                                // The failure details are reported before the popup,
                                                // and the cast requires the current main UI to be a
                                                // muTitle, or it throws InvalidCastException.
                                                WWWRequest.Requestcheck_d(logout.message + " _ " + logout.description + " _ " + logout.code, null, null);
                                                ((muTitle)OutGameUIManager.Instance.CurMainUI_).OpenPopup(
                                                    StringLocalUtil.GetStrTable("popup_title01"),
                                                    "Logout Fail", new Action(() =>
                                                    {
                                                        MonoAppEvent<AppController>.Instance.ResetApp();
                                                    })
                                                    );
                                            }
                                        });
                                    }, StringLocalUtil.GetStrTable("btn_delete_cancel"), StringLocalUtil.GetStrTable("btn_no")));
                                break;

                                // 탈퇴 유저
                            case 3:
                                // The logout result is not checked; the popup opens either way and
                                // closing it quits the application.
                                Singleton<PlatformManager>.Instance.Logout((logoutresult) => {
                                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("463"))
                                    .onClosed_ = () =>
                                    {
                                        Application.Quit();
                                    };
                                });
                                break;

                            default:
                                {
                                    // An unknown status is only reported and logged, and IsEnd is
                                    // not set.
                                    WWWRequest.Requestcheck_d("IDP_Status_NotDefine_:_" + data.idpstatus, null, null);
                                    Debug.Log("IDP_Status_NotDefine_:_" + data.idpstatus);
                                }
                                break;
                                
                        }
                    }
                    else
                    {
                        IsEnd = true;
                    }

                    // This runs for every status, so login data and the UID are stored even for
                    // flagged accounts; once the UID is saved, the next launch sends 0 as the
                    // new-user flag.
                    UserInfoManager.Instance.SetObnenixLogin(data);

                    SaveLocalUtil.SaveValue("UID", data.uid);
                }
                );


            KGLocalPlayer player = PlatformManager.Instance.cachedLocalPlayer;

            // The new-user flag is 1 when nUID is -1 and 0 otherwise; the time zone argument is
            // the whole-hour part of the UTC offset, so +5:30 sends 5.
            WWWRequest.Requestkakao_login(
                questdel, (nUID == -1) ? 1 : 0,
                PlatformManager.Instance.PlayerID,
                PlatformManager.Instance.IdpUserID,
                KGSession.accessToken,
                PlatformManager.Instance.IdpCode.ToLower(),
                StringLocalUtil.ViewVersion,
                0,
                Singleton<DeviceInfoManager>.Instance.cachedCountryCode,
                UserInfoManager.Instance.UserInfo.settingInfo_.languageCode_,
                SingletonMono<NativeWrapper>.Instance.GetNotificationToken(),
                 PlatformManager.Instance.ImageUrl,
                  PlatformManager.Instance.NickName,
                System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).Hours,
                Singleton<DeviceInfoManager>.Instance.cachedOSName,
                Singleton<DeviceInfoManager>.Instance.cachedDeviceModel,
                Singleton<DeviceInfoManager>.Instance.cachedDeviceId,
                null
                );
        }
    }

    /// <summary>
    /// Character info step: the parsed reply goes to SetCharacterInfo and the step ends when the
    /// request completes.
    /// </summary>
    public class SequenceCharInfo : SequenceBase
    {
        public SequenceCharInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.CHARACTERINFO; }
        }

        public override string Message
        {
            get { return "케릭터 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_char_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetCharacterInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );

            WWWRequest.Requestchar_info(questdel, null);
        }
    }

    /// <summary>
    /// Character piece info step: the reply goes to SetCharacterPieceInfo, then IsEnd is set.
    /// </summary>
    public class SequenceCharPieceInfo : SequenceBase
    {
        public SequenceCharPieceInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.CHARACTERPIECE; }
        }

        public override string Message
        {
            get { return "케릭터 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_char_piece_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetCharacterPieceInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );

            WWWRequest.Requestchar_piece_info(questdel, null);
        }
    }

    /// <summary>
    /// Quest info step: one request, with its reply stored by SetQuestInfo.
    /// </summary>
    public class SequenceQuestInfo : SequenceBase
    {
        public SequenceQuestInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.QUESTINFO; }
        }

        public override string Message
        {
            get { return "퀘스트 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_quest_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetQuestInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );

            WWWRequest.Requestquest_info(questdel, null);
        }
    }

    /// <summary>
    /// Item info step: one request, with its reply stored by SetItemInfo.
    /// </summary>
    public class SequenceItemInfo : SequenceBase
    {
        public SequenceItemInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.ITEMINFO; }
        }

        public override string Message
        {
            get { return "아이템 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_item_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetItemInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );

            WWWRequest.Requestitem_info(questdel, null);
        }
        
        private float EndTime = 0.0f;
    }

    /// <summary>
    /// Loads stage info one chapter per request, from the chapter before the last opened one up to
    /// that chapter.
    /// </summary>
    public class SequenceStageInfo : SequenceBase
    {
        public SequenceStageInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.STAGEINFO; }
        }

        public override string Message
        {
            get { return "스테이지 정보"; }
        }

        /// <summary>
        /// Shared by SetSequence and the data callback to track which chapter the next request asks
        /// for; SetSequence resets it on each run.
        /// </summary>
        private int curRequestChapterID_ = 1;

        public override void SetSequence()
        {
            base.SetSequence();

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            // Maps the last opened stage to its chapter, which requires the stage table to return
            // at least one row for that stage ID.
            int lastOpenedChapterID = MyData.Data.DataManager.Getmst_stage_stage_index(lastOpenedStageID)[0].chapter_index;

            var questdel = DelegateSet<cs_stage_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetStageInfo);

            // Starting one chapter back also loads the previous chapter: if the last opened stage
            // is in chapter 5, chapters 4 and 5 are requested; in chapter 1 the value 0 is raised
            // back to 1, so only chapter 1 is requested.
            curRequestChapterID_ = lastOpenedChapterID - 1;

            if (curRequestChapterID_ <= 0)
            {
                curRequestChapterID_ = lastOpenedChapterID;
            }

            // Each reply advances the counter and either requests the next chapter or, once past
            // the last opened chapter, finishes the step; SetStageInfo has already stored the
            // reply through ErrorNDataDel.
            questdel.AddCompleteDataDel(
                (cs_stage_info_c data) => 
                {
                    Debug.LogFormat("Recieve StageInfo Success, Chapter : {0}", curRequestChapterID_);

                    curRequestChapterID_++;
                    if (curRequestChapterID_ > lastOpenedChapterID)
                    {
                        // When max_open_flag is 1, the character is placed one stage below
                        // stage_max (37 gives 36), and the cleared stage info is updated only if
                        // that stage is already in dicStageInfo_.
                        if (data.max_open_flag == 1)
                        {
                            int charStandingStageID = data.stage_max - 1;
                            UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ = charStandingStageID;

                            if (UserInfoManager.Instance.UserInfo.stageInfo_.dicStageInfo_.ContainsKey(charStandingStageID))
                                UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_ = UserInfoManager.Instance.UserInfo.stageInfo_.dicStageInfo_[charStandingStageID];

                            // One more chapter is requested here, but IsEnd is set right after
                            // sending, so the step does not wait for that reply.
                            WWWRequest.Requeststage_info(questdel, curRequestChapterID_, null);

                            IsEnd = true;
                        }
                        else
                        {
                            Debug.LogFormat("Recieve StageInfo End");
                            IsEnd = true;
                        }
                    }
                    else
                    {
                        WWWRequest.Requeststage_info(questdel, curRequestChapterID_, null);
                    }
                }
            );

            WWWRequest.Requeststage_info(questdel, curRequestChapterID_, null);
        }
    }
    
    /// <summary>
    /// Mailbox step: SetMailInfo stores the reply, then the gift and friend mail counts are logged
    /// before the step ends.
    /// </summary>
    public class SequenceMailInfo : SequenceBase
    {
        public SequenceMailInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.MAILINFO; }
        }

        public override string Message
        {
            get { return "우편함 정보"; }
        }


        private int curRequestChapterID_ = 1;

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_mailbox_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetMailInfo);
            questdel.SetCompleteDel(
                () =>
                {
                    Debug.LogFormat("Recieve MailInfo Success, giftMailCount : {0}, friendMailCount : {1}"
                        , UserInfoManager.Instance.MailInfo.giftMailList.Count
                        , UserInfoManager.Instance.MailInfo.friendMailList.Count
                        );
                    IsEnd = true;
                }
            );

            WWWRequest.Requestmailbox_info(questdel, null);
        }
    }

    /// <summary>
    /// Etc info step: SetEtcInfo stores the reply, and the completion callback logs the gift and
    /// friend mail list counts before setting IsEnd.
    /// </summary>
    public class SequenceEtcInfo : SequenceBase
    {
        public SequenceEtcInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.ETCINFO; }
        }

        public override string Message
        {
            get { return "기타 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_etc_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetEtcInfo);
            questdel.SetCompleteDel(() =>
            {
                Debug.LogFormat("Recieve EtcInfo Success, adCount : {0}, AdRemainTime : {1}"
                        , UserInfoManager.Instance.MailInfo.giftMailList.Count
                        , UserInfoManager.Instance.MailInfo.friendMailList.Count
                        );
                IsEnd = true;
            }
            );

            WWWRequest.Requestetc_info(questdel, null);
        }
    }


    /// <summary>
    /// Settings step: SetSettingInfo stores the reply and completion ends the step.
    /// </summary>
    public class SequenceSettingInfo : SequenceBase
    {
        public SequenceSettingInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.SETTING; }
        }

        public override string Message
        {
            get { return "설정 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_settings_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetSettingInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );

            WWWRequest.Requestsettings_info(questdel, null);
        }
    }

    /// <summary>
    /// Tutorial step: SetTutorialInfo stores the reply and completion ends the step.
    /// </summary>
    public class SequenceTutorialInfo : SequenceBase
    {
        public SequenceTutorialInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.TUTORIAL; }
        }

        public override string Message
        {
            get { return "튜토리얼 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_tutorial_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetTutorialInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );

            WWWRequest.Requesttutorial_info(questdel, null);
        }
    }

    /// <summary>
    /// Image notice step: UpdateNoticeInfo receives the reply, then IsEnd is set.
    /// </summary>
    public class SequenceImageNoticeInfo : SequenceBase
    {
        public SequenceImageNoticeInfo() { }

        public override SequenceType type
        {
            get { return SequenceType.IMAGENOTICE; }
        }

        public override string Message
        {
            get { return "이미지 공지 정보"; }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            var questdel = DelegateSet<cs_image_notice_info_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateNoticeInfo);
            questdel.SetCompleteDel(() =>
            {
                IsEnd = true;
            }
            );
            WWWRequest.Requestimage_notice_info(questdel, null);
        }
    }

    /// <summary>
    /// Overrides only type and Message and sends no request, so it never sets IsEnd itself.
    /// </summary>
    public class SequenceWait : SequenceBase
    {
        public SequenceWait() { }

        public override SequenceType type
        {
            get { return SequenceType.WAIT; }
        }

        public override string Message
        {
            get { return "대기"; }
        }
    }



    /// <summary>
    /// Final step: instead of waiting for a server reply, it ends on a one-second timer read in
    /// PerCheckState.
    /// </summary>
    public class SequenceEnd : SequenceBase
    {
        private float EndTime;

        public SequenceEnd() { }

        public override SequenceType type
        {
            get { return SequenceType.END; }
        }

        public override string Message
        {
            get { return "완료"; }
        }

        /// <summary>
        /// The deadline is one second after this call; for example, at Time.time 12.4 it becomes
        /// 13.4.
        /// </summary>
        public override void SetSequence()
        {
            base.SetSequence();

            
            Debug.Log(UserInfoManager.Instance.SelectCharIDX);
            EndTime = -1.0f;
            EndTime = Time.time + 1.0f;
        }

        /// <summary>
        /// IsEnd becomes true on the first check at or after the deadline; the comparison only runs
        /// while EndTime is above -1.
        /// </summary>
        public override void PerCheckState()
        {
            if(EndTime > -1.0f)
                IsEnd = ( Time.time >= EndTime );
        }

    }
}
