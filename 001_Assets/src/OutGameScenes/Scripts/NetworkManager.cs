/*
 * Turns game and account actions into server requests and writes the responses back into
 * UserInfoManager, the mail list and the UI. Most requests are built around a DelegateSet. A
 * method attaches completion and error callbacks, then passes the set to a WWWRequest call or to a
 * packet queued on WWWManager. Results therefore arrive later, and callers learn of them only
 * through the end or complete actions they pass in. Login runs as a fixed list of steps in the
 * static SequenceWrapper, which Update drives each frame. After login, Update also polls the clock
 * to refresh attendance data at UTC midnight. A store purchase goes through a payload request, the
 * store purchase, a server check of the receipt, then a ComfirmProduct call and Adjust events.
 */
using Midavex.Base;
using Midavex.SDK;
using EveryPang.ObnenixPlatform;
using LitJson;
using MyData.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using com.adjust.sdk;
using KGResultCode = Midavex.SDK.KGResultCode;

namespace EveryPang.OutGame
{
    /// <summary>
    /// One instance per scene is expected. Awake overwrites the static reference with itself, so a
    /// later instance replaces an earlier one and also replaces the shared SequenceWrapper.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        private static NetworkManager instance_;

        /// <summary>
        /// Falls back to a scene search when Awake has not run yet or OnDestroy has cleared the
        /// field. It returns null when no NetworkManager is loaded, so callers such as the login
        /// sequence must run while the component exists.
        /// </summary>
        public static NetworkManager Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = FindObjectOfType<NetworkManager>();
                }
                return instance_;
            }
        }

        /// <summary>
        /// Static, but created only in Awake. Until the first Awake runs it is null, and
        /// StartServerLogin, CurrentSequence and Update would throw on it. Each new Awake discards
        /// any sequence already running.
        /// </summary>
        public static SequenceWrapper SequenceWrapper { get; private set; }

        /// <summary>
        /// UTC day of the month (1 to 31) on which the last attendance refresh began. The initial 0
        /// matches no real day, so the first midnight check after login passes the day test.
        /// </summary>
        public int lastEventInfoRecievedDay_ = 0;
        /// <summary>
        /// Set by StartCheckEventInfoRequest and never cleared in this class. Once login has ended,
        /// CheckAndRequestDailyPacket is therefore polled every frame for the rest of the
        /// component's life.
        /// </summary>
        private bool startCheckEventInfoRequest_ = false;

        /// <summary>
        /// The TEST_UID property setter is the only path that writes this value to local storage as
        /// an integer. Setting the field directly, as the inspector does, saves nothing.
        /// </summary>
        [Header(" TEST_UID에 uid 적고 is_test 체크한채로 실행하면 해당 uid로 접속 ")]
        public string test_UID = string.Empty;
        public bool IS_TEST; //테스트계정 여부

        #region Common
        /// <summary>
        /// Assigning the static reference here makes Instance skip the scene search for every later
        /// caller.
        /// </summary>
        private void Awake()
        {
            instance_ = this;
            SequenceWrapper = new SequenceWrapper();
        }

        /// <summary>
        /// Only the instance reference is cleared. The static SequenceWrapper outlives this
        /// component and keeps whatever step it had reached.
        /// </summary>
        private void OnDestroy()
        {
            instance_ = null;
        }

        private void Update()
        {
            // The sequence is stepped only while it is unfinished and has a current step. This
            // keeps Update from driving the wrapper before StartSequence has set one.
            if (!SequenceWrapper.IsEnd && SequenceWrapper.Current != null)
            {
                SequenceWrapper.UpdateSequenceWrapper();
            }

            // Runs every frame once enabled. The cost stays small because
            // CheckAndRequestDailyPacket only compares clock fields until the midnight minute
            // arrives.
            if (startCheckEventInfoRequest_)
            {
                CheckAndRequestDailyPacket();
            }
        }

        public void OnLoginEnd()
        {
            StartCheckEventInfoRequest();
        }

        public void StartCheckEventInfoRequest() { startCheckEventInfoRequest_ = true; }

        /// <summary>
        /// A refresh fires only inside the first minute of a UTC day, and only if that day differs
        /// from the stored one. For example, with the stored day 14, any frame between 00:00:00 and
        /// 00:00:59 UTC on the 15th starts the refresh. If the app is not running during that
        /// minute, no refresh happens that day.
        /// </summary>
        private void CheckAndRequestDailyPacket()
        {
            // 날짜가 바뀌었으면 UTC 00시 정각에 요청
            if (DateTime.UtcNow.Day != lastEventInfoRecievedDay_)
            {
                if (DateTime.UtcNow.Hour == 0)
                {
                    if (DateTime.UtcNow.Minute == 0)
                    {
                        // The day is stored before the coroutine starts. The rest of the frames in
                        // the same minute then fail the day test and do not start a second
                        // refresh.
                        lastEventInfoRecievedDay_ = DateTime.UtcNow.Day;
                        StartCoroutine(Co_RequestEventInfo(() =>
                        {
                            // Stored again once both requests have returned, using the UTC day at
                            // that moment.
                            lastEventInfoRecievedDay_ = DateTime.UtcNow.Day;
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Sends two requests one after the other: attendance event info, then daily attendance.
        /// Each result is handed to UserInfoManager through the ErrorNDataDel data callback. The
        /// second request starts only after the first has completed or failed. _onEnd runs after
        /// both, and may be null.
        /// </summary>
        private IEnumerator Co_RequestEventInfo(Action _onEnd)
        {
            // Shared wait flag for both requests. The complete and error callbacks each clear it,
            // so either outcome lets the coroutine go on. If neither callback runs, the coroutine
            // stays suspended at the matching WaitUntil.
            bool waitRequestEventInfo_ = true;
            DelegateSet<cs_attendance_event_info_c> attendanceEventDel =
                DelegateSet<cs_attendance_event_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetAttendanceEventInfo);

            attendanceEventDel.SetCompleteDel(() =>
            {
                waitRequestEventInfo_ = false;
            });

            attendanceEventDel.SetErrorDel(() =>
            {
                waitRequestEventInfo_ = false;
            });

            WWWRequest.Requestattendance_event_info(attendanceEventDel);

            yield return new WaitUntil(() => waitRequestEventInfo_ == false);

            // The flag is reset to true before the second request is sent. The WaitUntil below
            // would otherwise pass at once on the value left by the first request.
            waitRequestEventInfo_ = true;
            DelegateSet<cs_daily_attendance_c> loginRewardDel =
                DelegateSet<cs_daily_attendance_c>.ErrorNDataDel(UserInfoManager.Instance.SetLoginRewardInfo);

            loginRewardDel.SetCompleteDel(() =>
            {
                waitRequestEventInfo_ = false;
            });

            loginRewardDel.SetErrorDel(() =>
            {
                waitRequestEventInfo_ = false;
            });

            WWWRequest.Requestdaily_attendance(loginRewardDel);

            yield return new WaitUntil(() => waitRequestEventInfo_ == false);

            if (_onEnd != null)
            {
                _onEnd();
            }
        }
        #endregion

        #region Login & Logout
        /// <summary>
        /// Replaces the wrapper's step list with the full login order, from server state through
        /// game data load to END, then starts it at SERVERSTATE. The four actions are installed
        /// before the start so that the first step can already report through them. Update steps
        /// the sequence afterwards, so this method returns before any step finishes.
        /// </summary>
        public static void StartServerLogin(Action end, Action<SequenceBase> stateplay, Action<SequenceBase> stateend, Action<SequenceBase> stateerror)
        {
            SequenceWrapper.SetSequenceList(new SequenceType[]
            {
                SequenceType.SERVERSTATE,
                SequenceType.DATAPATCHCHECK,
                SequenceType.JOINCHECK,
                SequenceType.SETTING,
                SequenceType.PLATFORMFRIEND,
                SequenceType.INVITEFRIEND,
                SequenceType.GAMEFRIEND,
                SequenceType.CHARACTERINFO,
                SequenceType.CHARACTERPIECE,
                SequenceType.QUESTINFO,
                SequenceType.ITEMINFO,
                SequenceType.STAGEINFO,
                SequenceType.MAILINFO,
                SequenceType.CHECKPUSH,
                SequenceType.OPENEVENT,
                SequenceType.LOGINREWARDINFO,
                SequenceType.ETCINFO,
                SequenceType.TUTORIAL,
                SequenceType.IMAGENOTICE,
                SequenceType.MONTHLYINFO,
                SequenceType.CHARACTERPACKAGE,
                SequenceType.GAMEDATALOAD,
                SequenceType.END
            });
            // Must come before StartSequence. Events from the first step would otherwise find no
            // callbacks.
            SequenceWrapper.SetDelegate(end, stateplay, stateend, stateerror);
            SequenceWrapper.StartSequence(SequenceType.SERVERSTATE);
        }

        /// <summary>
        /// Static pass-through to the wrapper's current step. It throws while SequenceWrapper is
        /// still null, that is, before any Awake.
        /// </summary>
        public static SequenceBase CurrentSequence
        {
            get
            {
                return SequenceWrapper.Current;
            }
        }

        /// <summary>
        /// Does nothing and never calls end.
        /// </summary>
        public void LoginGoogle(Action end)
        {
        }

        /// <summary>
        /// Calls end at once, without any platform call. A null end throws here.
        /// </summary>
        public void LogoutGoogle(Action end)
        {
            end();
        }

        /// <summary>
        /// The app is reset only when the platform logout reports success. On failure nothing
        /// changes and no message is shown.
        /// </summary>
        public void LogoutIDP()
        {
            PlatformManager.Instance.Logout((result)=>
            {
                if (result.isSuccess)
                {
                    AppController.Instance.ResetApp();
                }
            });
            
        }

        public void ConnectPlatform()
        {
            // Already on a social account: only a notice popup is shown, and no connect is
            // attempted.
            if (PlatformManager.Instance.IsSocialAccountType()) //가차계정이면
            {
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                        StringLocalUtil.GetStrTable("20"));
                return;
            }

            // The login type is chosen from the cached country code. "kr" casts 1 to eLoginType,
            // and any other code, including an empty one, casts 2.
            PlatformManager.eLoginType targettype =
                (PlatformManager.eLoginType)((Singleton<DeviceInfoManager>.Instance.cachedCountryCode == "kr") ? 1 : 2);

            // These three values are read before Connect, so that the change request can send the
            // account as it was before the switch, next to the values read again inside the
            // callback after Connect.
            string prevplayerid = PlatformManager.Instance.PlayerID;
            string previdpid = PlatformManager.Instance.IdpUserID;
            string previdpcode = PlatformManager.Instance.IdpCode.ToLower();

            PlatformManager.Instance.Connect(targettype, (result) =>
            {
                if (result.isSuccess)
                {
                    DelegateSet<cs_obnenix_idp_change_c> _changeidpdel =
                                DelegateSet<cs_obnenix_idp_change_c>.DefaultErrorParsing;
                    _changeidpdel.AddCompleteDataDel((data) =>
                    {
                        // A status of 0 or below skips the switch. Status 2 also does nothing
                        // extra, so in both cases only the UID save and app reset below run.
                        if(data.idpstatus > 0)
                        {
                            switch(data.idpstatus)
                            {
                                case 1: //차단
                                    // Status 1 raises the shared error handling for code 461.
                                    // Execution still falls through to the UID save and ResetApp.
                                    WWWResponse.DefaultErrorCode(461);
                                    break;
                                case 2: //성공
                                    break;
                                case 3: //탈퇴
                                    // Status 3 logs out and shows a popup that quits the app when
                                    // closed. The UID save and ResetApp below run at once, without
                                    // waiting for that logout.
                                    PlatformManager.Instance.Logout((logoutresult)=>
                                    {
                                        OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                            StringLocalUtil.GetStrTable("463")).onClosed_ = ()=>{
                                                Application.Quit();
                                            };
                                    });
                                    break;
                            }
                        }
                        // The server's uid is saved before the reset, so the restarted app comes
                        // back up under the account returned by the change request.
                        SaveLocalUtil.SaveValue("UID", data.uid);
                        AppController.Instance.ResetApp();
                    });
                    
                    // Sends the new account fields, read after Connect, and the device and user
                    // details, followed by the three previous values captured before Connect.
                    WWWRequest.Requestkakao_idp_change(_changeidpdel, 2, PlatformManager.Instance.PlayerID,
                    PlatformManager.Instance.IdpUserID,
                    Midavex.SDK.KGSession.accessToken,
                    PlatformManager.Instance.IdpCode.ToLower(),
                    StringLocalUtil.ViewVersion,
                    0,
                    Singleton<DeviceInfoManager>.Instance.cachedCountryCode,
                    UserInfoManager.Instance.UserInfo.settingInfo_.languageCode_,
                    NativeWrapper.Instance.GetNotificationToken(),
                    PlatformManager.Instance.ImageUrl,
                    PlatformManager.Instance.NickName, 
                    TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours,
                    Singleton<DeviceInfoManager>.Instance.cachedOSName,
                    Singleton<DeviceInfoManager>.Instance.cachedDeviceModel,
                    Singleton<DeviceInfoManager>.Instance.cachedDeviceId,
                    UserInfoManager.Instance.uid.ToString(),
                    prevplayerid,
                    previdpid,
                    previdpcode
                    );
                }
                else
                {
                    // An account already used elsewhere gets its own localized popup. Every other
                    // failure code goes to the shared error handler.
                    if(Midavex.SDK.KGResultCode.AlreadyUsedIDPAccount == result.code)
                    {
                        OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                StringLocalUtil.GetStrTable("login05")); 
                    }
                    else
                    {
                        WWWResponse.DefaultErrorCode(result.code);
                    }
                }
            });
        }
        //앱 탈퇴
        public void Unregister()
        {
            // Withdraws the account on the server. A returned status of 0 stops the flow after a
            // log line. Any other status logs out of the platform and resets the app, and the
            // reset runs whatever the logout result is.
            DelegateSet<cs_obnenix_withdraw_c> _delkakaodel = DelegateSet<cs_obnenix_withdraw_c>.DefaultErrorParsing;
            _delkakaodel.AddCompleteDataDel(
                (data)=>{
                    if(data.idpstatus == 0)
                    {
                        Debug.Log("0이 오면 안되는 상태인데");
                        return;
                    }
                    
                    PlatformManager.Instance.Logout((result)=>
                    {
                        AppController.Instance.ResetApp();
                    });
                }
            );
            WWWRequest.Requestkakao_withdraw(_delkakaodel,
            PlatformManager.Instance.PlayerID,
            PlatformManager.Instance.IdpUserID,
            Midavex.SDK.KGSession.accessToken,
            PlatformManager.Instance.IdpCode.ToLower());
        }
        //앱 탈퇴 시간내-회원정보복구(=플레이어의 탈퇴조작을 취소합니다.)
        public void UnRegisterCancel(Action cancelend)
        {
                // Cancels a pending withdrawal. Here the check is the reverse of Unregister: a
                // positive status stops the flow after a log line. Zero or a negative status runs
                // cancelend, which may be null.
                DelegateSet<cs_obnenix_withdraw_cancel_c> _delkakaodel = DelegateSet<cs_obnenix_withdraw_cancel_c>.DefaultErrorParsing;
                _delkakaodel.AddCompleteDataDel(
                    (data)=>{
                        if(data.idpstatus > 0)
                        {
                            Debug.Log("0보다 크면 안되는데 : " + data.idpstatus);
                            return;
                        }

                        if(cancelend != null)
                        {
                            cancelend();
                        }
                    }
                );
                WWWRequest.Requestkakao_withdraw_cancel(_delkakaodel,
                PlatformManager.Instance.PlayerID,
                PlatformManager.Instance.IdpUserID,
                Midavex.SDK.KGSession.accessToken,
                PlatformManager.Instance.IdpCode.ToLower());        
            }

        #endregion

        #region Recieve Packet
        //인앱-스타터패키지구매
        public void BuyInappFromStarterPack(Action end, mst_product_set tableinfo)
        {
            // Starts a store purchase for a starter or monthly product: it shows the indicator,
            // wraps the table row with success and failure handlers in InappProductSettingInfo,
            // then asks BuyInapp for a payload. On success the receipt goes to BuyInappConfirm,
            // and end runs only when the server accepts it.
            OutGameUIManager.Instance.ShowIndicator(true, null, string.Empty); // 인디케이터킴

            InappProductSettingInfo info = new InappProductSettingInfo(tableinfo, 
            (PurchaseEventArgs args, InappProductSettingInfo data) => // 구매 성공시
            {
                BuyInappConfirm(args.purchasedProduct, (state) =>
                {
                    // Ids up to 510000 are recorded as one-time items before state is checked, so
                    // a rejected receipt still records them. BuyInappConfirm sends ids above
                    // 510000 to the monthly path. For example, 510000 is recorded here and goes to
                    // the starter request, while 510001 is not recorded and goes to the monthly
                    // request.
                    if(data.product_id <= 510000)
                    {
                        UserInfoManager.Instance.UserInfo.onceInappInfo.AddInappItem(data.product_id, true);
                    }
                    OutGameUIManager.Instance.ShowIndicator(false, null, string.Empty);
                    if (state)
                    {
                        end();
                    }
                    
                });
            }, 
            (Product item, PurchaseFailureReason fail) => // 구매 실패시
            {
                Debug.Log("Inapp Failed : " + fail);
                OutGameUIManager.Instance.ShowIndicator(false, null, string.Empty);
                // A user cancel and an Unknown failure only show a popup. Any other failure reason
                // shows the failed popup and quits the app when it is closed.
                if (fail == PurchaseFailureReason.UserCancelled)
                {
                    Debug.Log("User Cancel");                    
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_cancel_title"),
                        StringLocalUtil.GetStrTable("store_buy_cancel"));
                }
                else if(fail == PurchaseFailureReason.Unknown)
                {
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed"));
                    
                }
                else
                {
                    Debug.Log("Fail");
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed")).onClosed_ = ()=>{
                            Application.Quit();
                        };
                }
            }
            );
            BuyInapp(info);
        }
        //인앱-루비구매
        public void BuyInappFromRuby(Action end, mst_product_price tableinfo)
        {

            // Same flow as the starter purchase, for ruby products. Nothing is recorded as a
            // one-time item here.
            OutGameUIManager.Instance.ShowIndicator(true, null, string.Empty); // 인디케이터킴

            InappProductSettingInfo info = new InappProductSettingInfo(tableinfo, 
            (PurchaseEventArgs args, InappProductSettingInfo data) => // 구매 성공시
            {
                // The indicator is shown again on success so that it stays up during the server
                // receipt check. The confirm callback then hides it.
                OutGameUIManager.Instance.ShowIndicator(true, null, string.Empty);
                BuyInappConfirm(args.purchasedProduct, (state) =>
                {
                    OutGameUIManager.Instance.ShowIndicator(false, null, string.Empty);
                    if (state)
                    {
                        end();
                    }
                    
                });
            }, 
            (Product item, PurchaseFailureReason fail) => // 구매 실패시
            {
                Debug.Log("Inapp Failed : " + fail);
                OutGameUIManager.Instance.ShowIndicator(false, null, string.Empty);
                if (fail == PurchaseFailureReason.UserCancelled)
                {
                    Debug.Log("User Cancel");                    
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_cancel_title"),
                        StringLocalUtil.GetStrTable("store_buy_cancel"));
                }
                else if(fail == PurchaseFailureReason.Unknown)
                {
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed"));
                    
                }
                else
                {
                    Debug.Log("Fail");
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed")).onClosed_ = ()=>{
                            Application.Quit();
                        };
                }
            }
            );
            BuyInapp(info);
        }
        //인앱-스페셜패키지구매
        public void BuyInappFromSpecial(Action end, mst_package_price tableinfo)
        {

            // Same flow for special packages. Here the package id is recorded as a one-time item
            // only after the server accepts the receipt.
            OutGameUIManager.Instance.ShowIndicator(true, null, string.Empty); // 인디케이터킴

            InappProductSettingInfo info = new InappProductSettingInfo(tableinfo, 
            (PurchaseEventArgs args, InappProductSettingInfo data) => // 구매 성공시
            {
                BuyInappConfirm(args.purchasedProduct, (state) =>
                {
                    OutGameUIManager.Instance.ShowIndicator(false, null, string.Empty);
                    if (state)
                    {
                        UserInfoManager.Instance.OnceInappInfo.AddInappItem(tableinfo.package_id, true);
                        end();
                    }
                    
                });
            }, 
            (Product item, PurchaseFailureReason fail) => // 구매 실패시
            {
                Debug.Log("Inapp Failed : " + fail);
                OutGameUIManager.Instance.ShowIndicator(false, null, string.Empty);
                if (fail == PurchaseFailureReason.UserCancelled)
                {
                    Debug.Log("User Cancel");                    
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_cancel_title"),
                        StringLocalUtil.GetStrTable("store_buy_cancel"));
                }
                else if(fail == PurchaseFailureReason.Unknown)
                {
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed"));
                    
                }
                else
                {
                    Debug.Log("Fail");
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed")).onClosed_ = ()=>{
                            Application.Quit();
                        };
                }
            }
            );
            BuyInapp(info);      
        }
        //전달받은 인앱-구글 결제정보 확인
        public void BuyInappConfirm(Product product, Action<bool> end)
        {

            //카카오 인연동 추가로 인해 데이터 필요해짐
            if (product.hasReceipt == false)
            {
                // Without a receipt, nothing is sent: a failed popup appears, end is not called,
                // and the product gets no ComfirmProduct call.
                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                        StringLocalUtil.GetStrTable("store_buy_failed"));
                return;
            }

            Debug.Log("Confirm Receipt : " + product.receipt);

            string pcode;
            // The product id parsed from the receipt is the key for all three table lookups below.
            // Order id, token, time and payload from the same receipt are sent to the server.
            CustomReceipt cr = new CustomReceipt(product.receipt);
            pcode = cr.productId;
              
            // 인앱결제 이벤트에 대한 핸들러들
            #region 인앱결제 핸들러
            // 루비
            MyData.Data.mst_product_price[] tableinfoprice = DataManager.Getmst_product_price_google_id(pcode);
            // 스타터 및 월정액, 즉시보상
            MyData.Data.mst_product_set[] tableinfoset = DataManager.Getmst_product_set_google_id(pcode);
            // 스페셜 패키지
            MyData.Data.mst_package_price[] tableinfopackage = DataManager.Getmst_package_price_google_id(pcode);

            // receipt 검증
            if (tableinfoprice != null && tableinfoprice.Length > 0) // 루비
            {
                // The first lookup that returns rows decides the path: ruby prices, then product
                // sets, then special packages. Only the first row of the matching table is used.
                // The receipt data is sent with it, and the result goes to UpdateBuyRuby.
                DelegateSet<cs_buy_ruby_c> _delinappdel = DelegateSet<cs_buy_ruby_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateBuyRuby);
                _delinappdel.SetCompleteDel(() =>
                {
                    _applyAdjust(product);
                    // Every path calls ComfirmProduct with its own label string, on success and on
                    // error alike, so the store product is handed back to Purchaser whatever the
                    // server said.
                    Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_0");
                    
                    if (end != null)
                    {
                        end(true);
                    }
                });
                _delinappdel.SetErrorDel(() =>
                {
                    Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_1");
                    if (end != null)
                    {
                        end(false);
                    }
                });

                // The flag after the fixed "1" is 1 when the active scene is named "Game" and 0 in
                // any other scene.
                WWWRequest.Requestbuy_ruby(_delinappdel,
                   tableinfoprice[0].product_code, tableinfoprice[0].product_id,
                   cr.developerPayload,
                   cr.purchaseToken,
                   cr.purchaseTime,
                   "1", //결제 성공이기 때문에 1로 고정

                   (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game" ? 1 : 0),//게임내이면 1 로비면 0
                   cr.orderID,
                   Midavex.SDK.KGSession.accessToken);

            }
            else if (tableinfoset != null && tableinfoset.Length > 0)
            {
                // Product sets split on product_id: above 510000 goes to the monthly request,
                // 510000 and below to the starter package request. Both add the server's mail
                // entries to the mail list.
                if (tableinfoset[0].product_id > 510000) // 월정액
                {
                    DelegateSet<cs_buy_monthly_c> _delinappdel = DelegateSet<cs_buy_monthly_c>.DefaultErrorParsing;
                    _delinappdel.AddCompleteDataDel((data) =>
                    {
                        _applyAdjust(product);

                        UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                        Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_2");
                        
                        if (end != null)
                        {
                            end(true);
                        }
                    });

                    _delinappdel.SetErrorDel(() =>
                    {
                        Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_3");
                        if (end != null)
                        {
                            end(false);
                        }
                    });
                    
                    WWWRequest.Requestbuy_monthly(_delinappdel,
                    tableinfoset[0].product_code, tableinfoset[0].product_id,
                    cr.developerPayload,
                    cr.purchaseToken, cr.purchaseTime, "1", //결제 성공이기 때문에 1로 고정
                    0,
                    cr.orderID,
                    Midavex.SDK.KGSession.accessToken);

                }
                else // 스타터
                {
                    DelegateSet<cs_package_starter_buy_c> _delinappdel = DelegateSet<cs_package_starter_buy_c>.DefaultErrorParsing;
                    _delinappdel.AddCompleteDataDel((data) =>
                    {
                        _applyAdjust(product);
                        
                        UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                        Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_4");
                        
                        if (end != null)
                        {
                            end(true);
                        }
                    });

                    _delinappdel.SetErrorDel(() =>
                    {
                        Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_5");
                        if (end != null)
                        {
                            end(false);
                        }
                    });

                    // product_id is passed twice, first ahead of product_code and again after it,
                    // as this request's argument list takes it.
                    WWWRequest.Requestpackage_starter_buy(_delinappdel, tableinfoset[0].product_id,
                    tableinfoset[0].product_code, tableinfoset[0].product_id,
                    cr.developerPayload, cr.purchaseToken, cr.purchaseTime, "1", //결제 성공이기 때문에 1로 고정
                    cr.orderID,
                    Midavex.SDK.KGSession.accessToken);
                }

            }
            else if (tableinfopackage != null && tableinfopackage.Length > 0) // 스페셜 패키지
            {

                DelegateSet<cs_package_character_c> _delinappdel = DelegateSet<cs_package_character_c>.DefaultErrorParsing;
                _delinappdel.AddCompleteDataDel((data) =>
                {
                    // A success only counts as one here if the response carries mail entries. A
                    // response without any leaves the product without a ComfirmProduct call and
                    // end not called.
                    if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                    {
                        _applyAdjust(product);
                        UserInfoManager.Instance.MailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                        Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_6");
                        
                        if (end != null)
                        {
                            end(true);
                        }
                    }
                });
                _delinappdel.SetErrorDel(() =>
                {
                    Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_7");
                    if (end != null)
                    {
                        end(false);
                    }
                });
                
                WWWRequest.Requestpackage_character(_delinappdel, tableinfopackage[0].package_id,
                tableinfopackage[0].package_code, tableinfopackage[0].package_id,
                cr.developerPayload, cr.purchaseToken, cr.purchaseTime, "1", //결제 성공이기 때문에 1로 고정
                cr.orderID,
                Midavex.SDK.KGSession.accessToken);
            }
            else
            {
                // The receipt's product id matched no table. A failed popup appears and the
                // product gets its ComfirmProduct call, but end is not called.
                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_failed_title"),
                StringLocalUtil.GetStrTable("store_buy_failed"));
                Purchaser.Instance.ComfirmProduct(product, "cs_buy_ruby_8");
            }
            #endregion
        }

        /// <summary>
        /// Sends Adjust events after a purchase accepted by the server: a revenue event every time,
        /// a first-purchase-of-the-day event, and a purchase-within-a-day-of-creation event. The
        /// checks rely on two PlayerPrefs keys, "lastPurchasedTime" and "UID_createTime". The first
        /// is rewritten on every call.
        /// </summary>
        void _applyAdjust(Product product)
        {
            
            // Revenue comes from the store metadata: the localized decimal price is cast to
            // double, and the ISO currency code is passed along with it.
            AdjustEvent ae = new AdjustEvent("YOUR_ADJUST_PURCHASE_EVENT_TOKEN");
            ae.setRevenue((double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
            Adjust.trackEvent(ae);

            // The daily event is sent when no time is stored, when the stored time fails to parse,
            // or when it lies before today's UTC midnight.
            bool isNeedToSendCheckFirstPurchaseToday = false;
            string lastBuyTimeStr = PlayerPrefs.GetString("lastPurchasedTime", string.Empty);

            if (string.IsNullOrEmpty(lastBuyTimeStr))
            {
                isNeedToSendCheckFirstPurchaseToday = true;
            }
            else
            {
                // Today is built from the UTC date with no time part, while the stored value was
                // written with local DateTime.Now. The Ticks comparison below sets these raw
                // values against each other.
                var todayDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
                var lastBuyDate = DateTime.Now;

                if (DateTime.TryParse(lastBuyTimeStr, out lastBuyDate))
                {
                    if (lastBuyDate.Ticks < todayDate.Ticks)
                    {
                        isNeedToSendCheckFirstPurchaseToday = true;
                    }
                }
                else //파싱에 실패했을 경우
                {
                    isNeedToSendCheckFirstPurchaseToday = true;
                }
            }

            if (isNeedToSendCheckFirstPurchaseToday)
            {
                AdjustEvent ae3 = new AdjustEvent("YOUR_ADJUST_FIRST_PURCHASE_TODAY_EVENT_TOKEN");
                Adjust.trackEvent(ae3);
                Debug.Log("Adjust Tracked <<< YOUR_ADJUST_FIRST_PURCHASE_TODAY_EVENT_TOKEN >>>");
            }

            // Written after the check, so the current purchase counts as the last one for the next
            // call.
            PlayerPrefs.SetString("lastPurchasedTime", DateTime.Now.ToString());

            // The key is formatted from the literal "UID", so it always reads "UID_createTime" and
            // does not depend on the actual user id.
            string createTime = PlayerPrefs.GetString(string.Format("{0}_createTime", "UID"), string.Empty);
            if (!string.IsNullOrEmpty(createTime))
            {
                // 24시간
                DateTime time = DateTime.Now;
                if (DateTime.TryParse(createTime, out time))
                {
                    // Fires if now is less than 24 hours after the stored creation time. For
                    // example, created at 10:00 yesterday with a purchase at 09:00 today gives
                    // 10:00 today > 09:00, so the event is sent.
                    if (time.AddDays(1).Ticks > DateTime.Now.Ticks)
                    {
                        AdjustEvent ae2 = new AdjustEvent("YOUR_ADJUST_FIRST_DAY_PURCHASE_EVENT_TOKEN");
                        Adjust.trackEvent(ae2);
                        Debug.Log("Adjust Tracked <<< YOUR_ADJUST_FIRST_DAY_PURCHASE_EVENT_TOKEN >>>");
                        PlayerPrefs.SetInt(string.Format("{0}_first_buy", "UID"), 1);
                    }
                }
                // Overwritten with "null" whether or not the event fired. The key is no longer
                // empty, but TryParse fails on it, so this event can fire at most once per stored
                // creation time.
                PlayerPrefs.SetString(string.Format("{0}_createTime", "UID"), "null");
            } //end first

            // Flushes both keys to disk, so a crash right after the purchase does not lose them.
            PlayerPrefs.Save();
        }
                
        //인앱-상품구매
        private void BuyInapp(InappProductSettingInfo tableinfo)
        {
            // Asks the server for a developer payload for the product. When it arrives, the
            // indicator is shown and Purchaser starts the store purchase with that payload. The
            // store flow starts only from this completion callback.
            DelegateSet<cs_payload_c> _delinappdel = DelegateSet<cs_payload_c>.None;
            WWWRequest.Requestpayload(_delinappdel, tableinfo.product_code, tableinfo.product_id);
            _delinappdel.AddCompleteDataDel((data) => {
                
                OutGameUIManager.Instance.ShowIndicator(true, null, string.Empty);
                Purchaser.Instance.BuySubscription(tableinfo, data.developerpayload);
            });
        }
        //월정액정보
        public void MonthlyInfo(Action end)
        {
            // Fetches monthly subscription data into UserInfoManager and merges any mail entries
            // into the mail list before calling end, which may be null. An empty or missing mail
            // list is skipped.
            DelegateSet<cs_monthly_info_c> _delmonthlydel = DelegateSet<cs_monthly_info_c>.DefaultErrorParsing;
            _delmonthlydel.AddCompleteDataDel((data) =>
            {
                UserInfoManager.Instance.MonthlyInfo.SetMonthlyData(data);
                if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                {
                    UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                }
                
                if (end != null)
                {
                    end();
                }
            });

            WWWRequest.Requestmonthly_info(_delmonthlydel);
        }
        //친구초대 - 카카오톡 친구초대
        public void InviteFriend(PlatformManager.InviteFriendInfo[] friendinfos, Action<bool> end)
        {
            // Only social accounts may invite. The early returns below each call end(false). If
            // the login type is not Obnenix, the method returns without calling end.
            if (!PlatformManager.Instance.IsSocialAccountType())
            {
                Debug.Log(" 소셜계정만");
                if(end != null)
                {
                    end(false);
                }
                return;
            }

            if(friendinfos == null || friendinfos.Length <= 0)
            {
                Debug.Log("요청할 친구가 널인디");
                if(end != null)
                {
                    end(false);
                }
                return;
            }

            if (PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix)
            {
                // Only the first friend in the array is invited, whatever the array's length.
                KGObnenixProfile friendinfo = friendinfos[0].kakaoprofile;
                if(friendinfo.isAllowedMessage == false)
                {
                    Debug.Log("수신 거부는 여기못오는디");
                    if (end != null)
                    {
                        end(false);
                    }
                    return;
                }

                // The platform message is sent first. The server is told about the invite only
                // after the platform reports success.
                PlatformManager.Instance.SendInviteObnenix(friendinfo, (result) =>
                {
                    if (result.isSuccess)
                    {
                        DelegateSet<cs_friend_invite_obnenix_c> _call_cs_friend_invite_obnenix_c = DelegateSet<cs_friend_invite_obnenix_c>.DefaultErrorParsing;
                        _call_cs_friend_invite_obnenix_c.AddCompleteDataDel((data) =>
                        {
                            // The local invite counter goes up before the mail is handled, on
                            // every server success.
                            UserInfoManager.Instance.Kakaoinvitecount++;
                            if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                            {
                                for (int i = 0; i < data.mail_box_info.Length; i++)
                                {
                                    // At most one reward popup is shown: the first mail entry
                                    // whose goods type is not FREETICKET. All entries, free
                                    // tickets included, are then merged into the mail list.
                                    if (data.mail_box_info[i].goods_type != (int)eGoodsType.FREETICKET)
                                    {
                                        OutGameUIManager.Instance.ItemGetPopUp((eGoodsType)data.mail_box_info[i].goods_type,
                                            data.mail_box_info[i].goods_price,
                                                data.mail_box_info[i].goods_vol,
                                                    data.mail_box_info[i],
                                                    StringLocalUtil.GetStrTable("get_item_title"));
                                        break;
                                    }
                                }

                                UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);

                            }
                            


                            if (end != null)
                            {
                                end(true);
                            }
                        });

                        WWWRequest.Requestfriend_invite_obnenix(_call_cs_friend_invite_obnenix_c, 1);
                    }
                    else
                    {
                        // Each failure code gets its own localized popup. The final branch shows
                        // the platform's raw message. Every branch calls end(false).
                        if (result.code == KGResultCode.MessageSettingDisabled)
                        {
                            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                StringLocalUtil.GetStrTable("msg_obnenix_06"));

                            if (end != null)
                            {
                                end(false);
                            }
                        }
                        else if (result.code == KGResultCode.ExceedDailyUsage)
                        {
                            Debug.Log("ExceedDailyUsage");
                            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                StringLocalUtil.GetStrTable("invite_obnenix_06"));
                            if (end != null)
                            {
                                end(false);
                            }
                        }
                        else if (result.code == KGResultCode.ExceedMonthlyUsage)
                        {
                            Debug.Log("ExceedMonthlyUsage");
                            // The friend's uuid is saved with a Unix-seconds time 30 days ahead of
                            // now, as the key-to-time entry for this monthly limit.
                            SaveLocalUtil.SaveValue((string)friendinfo["uuid"],
                                SaveLocalUtil.DateTimeToUnixTimeSeconds(System.DateTime.Now.AddDays(30)));
                            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                StringLocalUtil.GetStrTable(result.code.ToString()));
                            if (end != null)
                            {
                                end(false);
                            }
                        }
                        else
                        {
                            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                result.message);
                            if (end != null)
                            {
                                end(false);
                            }
                        }
                    }
                });
            }
        }
        //페이스북 친구초대 내용전송
        public void InviteFriendFacebook(List<string> facebookids, Action<bool> end)
        {
            // Requires the Facebook login check to pass and at least one id. Each id is logged,
            // then the whole list is sent in one request. end receives true on completion and
            // false on error.
            if (!PlatformManager.Instance.IsFacebookLoggedIn())
            {
                Debug.Log(" 페이스북 로그인이 아니라면 리턴");
                if (end != null)
                {
                    end(false);
                }
                return;
            }

            if (facebookids == null || facebookids.Count <= 0)
            {
                Debug.Log("요청할 친구가 널인디");
                if (end != null)
                {
                    end(false);
                }
                return;
            }

            for(int i = 0; i < facebookids.Count; i++)
            {
                Debug.Log(">>> FB Reqsted Friends : "  + facebookids[i]);
            }

            DelegateSet<cs_friend_invite_add_c> _call_cs_friend_invite_add_c =
            DelegateSet<cs_friend_invite_add_c>.DefaultErrorParsing;

            _call_cs_friend_invite_add_c.SetCompleteDel(() =>
            {
                if (end != null)
                {
                    end(true);
                }
            });

            _call_cs_friend_invite_add_c.SetErrorDel(() =>
            {
                if (end != null)
                {
                    end(false);
                }
            });

            WWWRequest.Requestfriend_invite_add(_call_cs_friend_invite_add_c, facebookids.ToArray());
        }

        //친구초대 - 선물/하트 보내기
        public void SendHeart(friend_list[] friends, Action<bool> end)
        {
            // Both guards return without calling end. Only the first friend is used. Only Obnenix
            // logins send anything.
            if (!PlatformManager.Instance.IsSocialAccountType())
            {
                Debug.Log(" 소셜계정만");
                return;
            }

            if (friends == null || friends.Length <= 0)
            {
                Debug.Log("친구가 없는뎅");
                return;
            }

            if (PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix)
            {
                // A friend found in the platform's cached id map gets a platform message first,
                // and the server request follows only if that succeeds. An unknown friend gets
                // only the server request.
                if (PlatformManager.Instance.cachedFriendIDPID.ContainsKey(friends[0].f_idpid) == true)
                {
                    Debug.Log("Send Heart Obnenix Message");
                    PlatformManager.Instance.SendHeartMessage((KGObnenixProfile)PlatformManager.Instance.cachedFriendIDPID[friends[0].f_idpid].idpProfile,
                    (result) =>
                    {
                        Debug.Log(result.isSuccess);
                        if (result.isSuccess)
                        {
                            Debug.Log("Request Send Heart");

                            DelegateSet<cs_friend_heart_c> _call_cs_friend_heart_c =
                                            DelegateSet<cs_friend_heart_c>.DefaultErrorParsing;

                            _call_cs_friend_heart_c.SetCompleteDel(() =>
                            {
                                // The cooldown is the config value multiplied by 3600. For
                                // example, a config value of 2 gives 7200, which is stored as the
                                // friend's next send time.
                                var nextRefreshTime = MyData.Data.DataManager.GetMST_CONFIG((int)eMST_CONFIG_IDX.HEART_SEND_COOL_TIME).heart_send_cool_time * 3600;
                                UserInfoManager.Instance.UserInfo.GameFriendInfo.SetFriendNextHeartSendTime(friends[0].f_uidx, nextRefreshTime);
                                if (end != null)
                                {
                                    end(true);
                                }
                            });

                            WWWRequest.Requestfriend_heart(_call_cs_friend_heart_c, new int[] { friends[0].f_uidx });
                        }
                        else
                        {
                            if (result.code == KGResultCode.MessageSettingDisabled)
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                    StringLocalUtil.GetStrTable("msg_obnenix_06"));

                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                            else if (result.code == KGResultCode.ExceedDailyUsage)
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                    StringLocalUtil.GetStrTable(result.code.ToString()));
                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                            else if (result.code == KGResultCode.ExceedMonthlyUsage)
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                    StringLocalUtil.GetStrTable(result.code.ToString()));
                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                            else
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), result.message);
                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                        }
                    });
                }
                else
                {
                    // Friend missing from the platform cache: the server heart request is sent
                    // directly, without a platform message. This branch's callback sets the
                    // cooldown and calls end(false) when the request completes.
                    Debug.Log("What Friend ? : " + friends[0].f_uidx);
                    DelegateSet<cs_friend_heart_c> _call_cs_friend_heart_c =
                        DelegateSet<cs_friend_heart_c>.DefaultErrorParsing;

                    _call_cs_friend_heart_c.SetCompleteDel(() =>
                    {
                        var nextRefreshTime = MyData.Data.DataManager.GetMST_CONFIG((int)eMST_CONFIG_IDX.HEART_SEND_COOL_TIME).heart_send_cool_time * 3600;
                        UserInfoManager.Instance.UserInfo.GameFriendInfo.SetFriendNextHeartSendTime(friends[0].f_uidx, nextRefreshTime);
                        if (end != null)
                        {
                            end(false);
                        }
                    });

                    WWWRequest.Requestfriend_heart(_call_cs_friend_heart_c, new int[] { friends[0].f_uidx });
                }
            }
        }
        /// <summary>
        /// Only checks the Facebook login and a non-empty list, then returns. Nothing is sent.
        /// </summary>
        public void SendHeartFacebook(friend_list[] friends)
        {
            if (!PlatformManager.Instance.IsFacebookLoggedIn())
            {
                Debug.Log(" 페북 아님");
                return;
            }

            if (friends == null || friends.Length <= 0)
            {
                Debug.Log("친구가 없는뎅");
                return;
            }
        }
        //친구초대 - 선물/하트 요청하기
        public void RequestHeart(friend_list[] friends, Action<bool> end)
        {
            // Mirrors SendHeart for heart requests: the demand request is sent instead of the
            // heart request, and the friend's next request time is set. The cooldown uses the same
            // HEART_SEND_COOL_TIME config, multiplied by 3600.
            if (!PlatformManager.Instance.IsSocialAccountType())
            {
                Debug.Log(" 소셜계정만");
                return;
            }

            if (friends == null || friends.Length <= 0)
            {
                Debug.Log("친구가 없는뎅");
                return;
            }

            if (PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix)
            {
                if (PlatformManager.Instance.cachedFriendIDPID.ContainsKey(friends[0].f_idpid) == true)
                {
                    Debug.Log("Send Heart Obnenix Message");
                    PlatformManager.Instance.RequestHeartMessage((KGObnenixProfile)PlatformManager.Instance.cachedFriendIDPID[friends[0].f_idpid].idpProfile,
                    (result) =>
                    {
                        Debug.Log(result.isSuccess);
                        if (result.isSuccess)
                        {
                            Debug.Log("Request Send Heart");


                            DelegateSet<cs_friend_heart_demand_c> _call_cs_friend_heart_c =
                                            DelegateSet<cs_friend_heart_demand_c>.DefaultErrorParsing;

                            _call_cs_friend_heart_c.SetCompleteDel(() =>
                            {
                                var nextRefreshTime = MyData.Data.DataManager.GetMST_CONFIG((int)eMST_CONFIG_IDX.HEART_SEND_COOL_TIME).heart_send_cool_time * 3600;
                                UserInfoManager.Instance.UserInfo.GameFriendInfo.SetFriendNextHeartRequestTime(friends[0].f_uidx, nextRefreshTime);
                                if (end != null)
                                {
                                    end(true);
                                }
                            });

                            WWWRequest.Requestfriend_heart_demand(_call_cs_friend_heart_c, new int[] { friends[0].f_uidx });
                        }
                        else
                        {
                            if (result.code == KGResultCode.MessageSettingDisabled)
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                    StringLocalUtil.GetStrTable("msg_obnenix_06"));

                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                            else if (result.code == KGResultCode.ExceedDailyUsage)
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                    StringLocalUtil.GetStrTable(result.code.ToString()));
                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                            else if (result.code == KGResultCode.ExceedMonthlyUsage)
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"),
                                    StringLocalUtil.GetStrTable(result.code.ToString()));
                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                            else
                            {
                                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), result.message);
                                if (end != null)
                                {
                                    end(false);
                                }
                            }
                        }
                    });
                }
                else
                {
                    // Friend missing from the platform cache: only the server demand request is
                    // sent. Here completion calls end(true).
                    Debug.Log("What Friend ? : " + friends[0].f_uidx);
                    Debug.Log("Request Send Heart");
                    DelegateSet<cs_friend_heart_demand_c> _call_cs_friend_heart_c =
                        DelegateSet<cs_friend_heart_demand_c>.DefaultErrorParsing;

                    _call_cs_friend_heart_c.SetCompleteDel(() =>
                    {
                        var nextRefreshTime = MyData.Data.DataManager.GetMST_CONFIG((int)eMST_CONFIG_IDX.HEART_SEND_COOL_TIME).heart_send_cool_time * 3600;
                        UserInfoManager.Instance.UserInfo.GameFriendInfo.SetFriendNextHeartRequestTime(friends[0].f_uidx, nextRefreshTime);
                        if (end != null)
                        {
                            end(true);
                        }
                    });

                    WWWRequest.Requestfriend_heart_demand(_call_cs_friend_heart_c, new int[] { friends[0].f_uidx });
                }
            }
        }
        //친구초대 - 페이스북초대 보내기
        public void AppRequestInvite(List<string> to, Action compleat, Action error)
        {
            // Only validates its arguments and returns. Neither compleat nor error is ever called.
            if (compleat == null || error == null || to == null || to.Count <= 0)
            {
                return;
            }
        }

        public void LoadFacebookInviteList(Action end) //페이스북초대 리스트 놓기 안씀
        {
        }

        //우편함 즉시수령아이템확인
        public void CheckPushItem(Action end)
        {
            // Asks the server for gifts that are claimed at once and merges any returned mail
            // entries into the mail list. end may be null, and the game-end handlers pass null.
            DelegateSet<cs_push_gift_c> _delpushdel = DelegateSet<cs_push_gift_c>.DefaultErrorParsing;
            _delpushdel.AddCompleteDataDel((data) =>
            {
                if (data.mail_box_info != null && data.mail_box_info.Length > 0)
                {
                    UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                }
                if (end != null)
                {
                    end();
                }
            });

            WWWRequest.Requestpush_gift(_delpushdel);
        }

        /// <summary>
        /// Setting this saves the value as the stored "UID". Convert.ToInt32 throws a
        /// FormatException on non-numeric text, and an OverflowException when the value exceeds the
        /// int range.
        /// </summary>
        public string TEST_UID
        {
            get
            {
                return test_UID;
            }
            set
            {
                test_UID = value;
                SaveLocalUtil.SaveValue("UID", System.Convert.ToInt32(test_UID));
            }
        }
        #endregion

        #region Send Packet
        private bool IsForceTestID()
        {
            // Test forcing needs both the IS_TEST flag and a non-empty TEST_UID.
            return IS_TEST && !string.IsNullOrEmpty(TEST_UID);
        }

        //서버상태확인 // 수정일 2018-09-06
        public void RequestServerConnect(Action compleat)
        {
            // A null compleat is refused up front, since every path through the response handler
            // calls it.
            if (compleat == null)
            {
                Debug.Log("Error : compleat is null");
                return;
            }
            DelegateSet<cs_version_c> _delVersiondel = DelegateSet<cs_version_c>.DefaultErrorParsing;
            _delVersiondel.AddCompleteDataDel((data) =>
            {
                Debug.Log("<color=red> Version & URL:" + 
                data.error + " " + 
                data.con_url + " " +
                data.ab_down_url +
                "</color>");

                // The notice info is updated before deciding whether to show popups, so it holds
                // the server's list even when that list is empty.
                UserInfoManager.Instance.UserInfo.noticeInfo_.UpdateNoticeInfo(data.notice_list);
                
                // With no notices, compleat runs at once. Otherwise it runs only after the popup
                // coroutine has shown every notice.
                if (data.notice_list == null || data.notice_list.Length <= 0)
                {
                    compleat();
                }
                else
                {
                    CheckAndShowNoticePopup(data.notice_list, compleat);
                }
            });

            ServerStatePacket requedt = new ServerStatePacket();
            requedt.SetDelegateSet(_delVersiondel);

            // The version check goes through WWWManager's queue as a ServerStatePacket, not
            // through WWWRequest. The queue arguments are the same as for the item-buy and
            // settings packets below.
            WWWManager.Instance.AddRequestQueue(requedt, 15f, 2);
        }

        public void CheckAndShowNoticePopup(notice_list[] _noticeInfoList, Action _onComplete)
        {
            StartCoroutine(Co_CheckAndShowNoticePopup(_noticeInfoList, _onComplete));
        }
        
        /// <summary>
        /// Shows notices one at a time, in array order. Each non-null notice opens a popup on the
        /// current main UI, cast to muTitle. The cast throws InvalidCastException if the main UI is
        /// of another type. The next notice waits until the popup's close callback clears the flag.
        /// </summary>
        private IEnumerator Co_CheckAndShowNoticePopup(notice_list[] _noticeInfoList, Action _onComplete)
        {
            bool waitUntilClose = false;
                    
            for(int i = 0; i < _noticeInfoList.Length; i++)
            {
                waitUntilClose = false;
                
                notice_list noticeInfo = _noticeInfoList[i];
                // A null entry leaves the flag false, so WaitUntil does not hold on it and the
                // loop moves on.
                if (noticeInfo != null)
                {
                    waitUntilClose = true;
                    ((muTitle)OutGameUIManager.Instance.CurMainUI_).
                    OpenPopup(noticeInfo, ()=>
                    {
                        waitUntilClose = false;
                    });
                }
                yield return new WaitUntil(() => !waitUntilClose);
            }
            if(_onComplete != null)
            {
                _onComplete();
            }
        }

        /// <summary>
        /// uinfo only chooses which uid is logged. SetGameStartData is always fed from the
        /// response, either added to the caller's set or wrapped in a new set when deldata is null.
        /// </summary>
        public void RequestGameStart(int stageidx, item_info[] items, DelegateSet<cs_game_start_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo use_userInfo = (uinfo == null ? UserInfoManager.Instance : uinfo);
            Debug.LogFormat("RequestGameStart() - uid : {0}", use_userInfo.uid);

            if (deldata != null)
            {
                deldata.AddCompleteDataDel(UserInfoManager.Instance.SetGameStartData);
            }
            else
            {
                deldata = DelegateSet<cs_game_start_c>.ErrorNDataDel(UserInfoManager.Instance.SetGameStartData);
            }

            WWWRequest.Requestgame_start(deldata, stageidx, items);
        }

        public void RequestGameSuccess(int score, int cleargrade, int stageindex, int specialdrop = 0, int remainturn = 0,
           Action<cs_game_end_c> complate = null, Action<string> error = null,
           quest_block_info[] useblocks = null, item_info[] useritems = null)
        {
            Debug.Log("RequestGameSuccess");

            // The end request is sent only for the stage last recorded as started. On a mismatch,
            // the error callback gets a fixed Korean message and no request goes out.
            if (stageindex != UserInfoManager.Instance.LastPlayStageId)
            {
                Debug.LogError("Stage Index Is Not Matching : " + UserInfoManager.Instance.LastPlayStageId + "_" + stageindex);
                if (error != null)
                {
                    error("다른 번호의 스테이지 입니다.");
                }

                Debug.Log("Cached Stage Index : " + UserInfoManager.Instance.LastPlayStageId
                + " param stageindex : " + stageindex);
                return;
            }



            // The special-drop stage is recorded locally before the request is sent, so it stays
            // recorded even if the server call fails.
            if (specialdrop == 1)
            {
                UserInfoManager.Instance.AddSpecialGetStage(stageindex);
            }

            DelegateSet<cs_game_end_c> _delstartdel = DelegateSet<cs_game_end_c>.DefaultErrorParsing;
            
            if (complate != null)
            {
                _delstartdel.AddCompleteDataDel(complate);
            }

            if (error != null)
            {
                _delstartdel.SetErrorStringDel(error);
            }

            // Stage 1 and stage 3 clears each send their own check_e event before the end request.
            // Other stages send none.
            if (stageindex == 1)
            {
                WWWRequest.Requestcheck_e(WWWRequest.FTEType.Stage1_Clear);
            }
            else if (stageindex == 3)
            {
                WWWRequest.Requestcheck_e(WWWRequest.FTEType.Stage3_Clear);
            }

            // Added after the caller's complete callback. Once the end request succeeds, it
            // reports a positive stage_max to AchievementManager and then checks for gifts claimed
            // at once.
            _delstartdel.AddCompleteDataDel((data) =>
            {
                if (data.stage_max > 0)
                {
                    AchievementManager.Instance.ChapterAchievement(data.stage_max);
                }
                CheckPushItem(null);
            });

            // Sends the CLEAR flag together with the stage start key stored when the game started.
            WWWRequest.Requestgame_end(_delstartdel, stageindex, UserInfoManager.Instance.StageStartKey,
            (int)eGAME_END_CLEAR_FLAG.CLEAR, score, cleargrade, useblocks, specialdrop, remainturn, null);
        }

        /// <summary>
        /// Same stage check as RequestGameSuccess. The caller's clearflag is passed through
        /// unchanged, score and grade are zero, and the remaining missions are sent. Success then
        /// triggers the same gift check.
        /// </summary>
        public void RequestGameFail(int stageindex, int clearflag, Action<cs_game_end_c> complate = null, Action<string> error = null,
            fail_remain_mission[] failremainmission = null)
        {
            Debug.Log("RequestGameFail");

            if (stageindex != UserInfoManager.Instance.LastPlayStageId)
            {
                Debug.LogError("Stage Index Is Not Matching : " + UserInfoManager.Instance.LastPlayStageId + "_" + stageindex);
                if (error != null)
                {
                    error("다른 번호의 스테이지 입니다.");
                }

                Debug.Log("Cached Stage Index : " + UserInfoManager.Instance.LastPlayStageId
                + " param stageindex : " + stageindex);
                return;
            }

            DelegateSet<cs_game_end_c> _delstartdel = DelegateSet<cs_game_end_c>.DefaultErrorParsing;
            if (complate != null)
            {
                _delstartdel.AddCompleteDataDel(complate);
            }


            if (error != null)
            {
                _delstartdel.SetErrorStringDel(error);
            }

            _delstartdel.AddCompleteDataDel((data) =>
            {
                CheckPushItem(null);
            });

            WWWRequest.Requestgame_end(_delstartdel, stageindex, UserInfoManager.Instance.StageStartKey, clearflag,
                0, 0, null, 0, 0, failremainmission, -1, null);
        }

        //인게임 아이템사용
        public void RequestBuyItem(int shopidx, DelegateSet<cs_item_buy_c> deldata, IUserInfo uinfo = null)
        {
            // uinfo is used both for the log line and to build the packet, and falls back to
            // UserInfoManager when null.
            IUserInfo use_userInfo = (uinfo == null ? UserInfoManager.Instance : uinfo);
            Debug.LogFormat("RequestBuyItem() - uid : {0}", use_userInfo.uid);

            // deldata is attached as given. Unlike the WWWRequest calls, no default error handling
            // is added here.
            cs_item_buy_packet requedt = new cs_item_buy_packet(use_userInfo, shopidx);

            requedt.SetDelegateSet(deldata);

            WWWManager.Instance.AddRequestQueue(requedt, 15f, 2);
        }

        public void RequestSaveSettingInfo(cs_settings_info_c _setting, DelegateSet<cs_settings_set_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo use_userInfo = (uinfo == null ? UserInfoManager.Instance : uinfo);
            Debug.LogFormat("RequestSaveSettingInfo() - uid : {0}", use_userInfo.uid);

            // Copies six fields from the settings object into the packet. The packet is then
            // queued on WWWManager with the same arguments as the item-buy request.
            cs_settings_set_packet requedt = new cs_settings_set_packet(use_userInfo, _setting.music,
            _setting.sound, _setting.lang, _setting.push, _setting.obnenix_alert, _setting.random_friend);
             requedt.SetDelegateSet(deldata);

            WWWManager.Instance.AddRequestQueue(requedt, 15f, 2);
        }
        #endregion       
    }
}
