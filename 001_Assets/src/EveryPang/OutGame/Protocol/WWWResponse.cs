/*
 * A scene component that turns WWWManager's network events into UI. It shows a blocking indicator
 * while a request runs and popups that quit the app on errors and failures. A retry popup resumes
 * a waiting CorutineWait when it is closed. The static error helpers show one localized popup for
 * a protocol error code, then choose what happens when it closes, such as quitting or opening a
 * shop. Awake must run before RegistWWWCallback, which reads Instance, and Start disables the
 * component when WWWManager.Instance is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using com.ixtador.SKT;

namespace EveryPang.OutGame
{
    public class WWWResponse : MonoBehaviour {
        /// <summary>
        /// Set in Awake to the latest awakened component; RegistWWWCallback binds its methods.
        /// </summary>
        public static WWWResponse Instance { get; private set; }
        List<int> showGoldShop = new List<int>() { GlobalDefine.WWW_GOLD_ZERO_ERROR };
        List<int> showRubyShop = new List<int>() { GlobalDefine.WWW_NOT_ENOUGH_RUBY };
        List<int> showHeartShop = new List<int>() { GlobalDefine.WWW_MAX_HEART, GlobalDefine.WWW_HEART_NOT_ENOUGH_ERROR };
        List<int> appQuit = new List<int>() { GlobalDefine.WWW_CHECK_SERVER_ID, GlobalDefine.WWW_USER_INFO, GlobalDefine.WWW_OTHER_USIM_LOGIN, GlobalDefine.WWW_TRANSACTION_UP };

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Only enabled changes here; Instance set in Awake stays assigned.
            if (WWWManager.Instance == null)
            {
                this.enabled = false;
                Debug.Log("WWWManager Is Null");
                return;
            }
        }

        //에러 처리용 등록 메서드
        //해당 에러 발생 처리하기
        void WWWError(string error)
        {
            Debug.Log("WWWError : " + error);
            // The error text is only logged; the popup shows the fixed error01 string and quits
            // the app when closed.
            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("error01")).onClosed_ = () =>
              {
                  Application.Quit();
              };
        }
        void WWWFailed()
        {
            Debug.Log("WWWFailed");
            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("error01")).onClosed_ = () =>
            {
                Application.Quit();
            };
        }
        void WWWWait(CorutineWait wait)
        {
            // The coroutine yielding on wait stays suspended until the user closes this popup,
            // which calls OnNext to let it continue.
            OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("error02")).onClosed_ = () =>
            {
                wait.OnNext();
            };
        }

        //통신을 할때 온오프 로딩 현재 정책상 로컬로딩 사용
        void WWWStart(WWWPacketDeco data)
        {
            // The packet argument is not used; only the indicator is toggled, and nothing happens
            // while OutGameUIManager has no instance.
            Debug.Log("Block true");
            if(OutGameUIManager.Instance != null)
                OutGameUIManager.Instance.ShowIndicator(true);
        }
        void WWWEnd()
        {
            Debug.Log("Block false");
            if (OutGameUIManager.Instance != null)
                OutGameUIManager.Instance.ShowIndicator(false);
        }

        //Door 를 쓰기때문에 적용
        public static void RegistWWWCallback()
        {
            // Binds methods of the current Instance, so it must run after Awake and rebinds to a
            // new instance only if it is called again.
            WWWManager.Instance.AddCallbackError(Instance.WWWError);
            WWWManager.Instance.AddCallbackFailed(Instance.WWWFailed);
            WWWManager.Instance.SetCallbackWait(Instance.WWWWait);
            WWWManager.Instance.SetCallbackStart(Instance.WWWStart);
            WWWManager.Instance.SetCallbackEnd(Instance.WWWEnd);
        }

        //에러에 의한 팝업 일괄 처리
        //현재 팝업이 뜨면 무조건 끄고 우리 에러 팝업을 띄우게 된다.
        public static void DefaultErrorParsing(BaseProtocolClient data)
        {
            if (data == null)
            {
                // A null response shows the string table entry keyed "2".
                DefaultErrorString(StringLocalUtil.GetStrTable("2"));
            }
            else
            {
                // The popup is opened first, so the cases below can attach onClosed_ to
                // CurPopUpUI_, which they treat as that popup.
                DefaultErrorString(StringLocalUtil.ProcotolError(data.error));
                switch (data.error)
                {
                    //앱종료
                    case GlobalDefine.WWW_CHECK_SERVER_ID:
                    case GlobalDefine.WWW_USER_INFO:
                    case GlobalDefine.WWW_OTHER_USIM_LOGIN:
                    case GlobalDefine.WWW_TRANSACTION_UP:
                    case 915:
                        // Assigning with = replaces any quit handler that DefaultErrorString added
                        // with +=.
                        OutGameUIManager.Instance.CurPopUpUI_.onClosed_ = () =>
                        {
                            Application.Quit();
                        };
                        break;
                    //골드샵
                    case GlobalDefine.WWW_GOLD_ZERO_ERROR:
                        OutGameUIManager.Instance.CurPopUpUI_.onClosed_ = () =>
                         {
                             OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_GoldCharge);
                         };
                        break;
                    //루비샵 이동
                    case GlobalDefine.WWW_NOT_ENOUGH_RUBY:
                        OutGameUIManager.Instance.CurPopUpUI_.onClosed_ = () =>
                        {
                            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, new RubyShopData(suRubyShop.ShopTabs.Ruby));
                        };
                        break;
                    //하트 샵
                    case GlobalDefine.WWW_MAX_HEART:
                    case 211:
                        OutGameUIManager.Instance.CurPopUpUI_.onClosed_ = () =>
                        {
                            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_HeartCharge);
                        };

                        //hearinfo 정보 요청
                        DelegateSet<cs_heart_info_c> d = DelegateSet<cs_heart_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetHeartInfo);
                        // Besides the popup, heart info is requested again right away, and its
                        // reply goes to UserInfoManager.SetHeartInfo.
                        WWWRequest.Requestheart_info(d);
                        break;
                    //보상 초과
                    case 30:
                        // The strings are read now and captured, so the second popup opens with
                        // them after the first one closes.
                        string title = StringLocalUtil.GetStrTable("popup_title01");
                        string message = StringLocalUtil.GetStrTable("reward_max");
                        OutGameUIManager.Instance.CurPopUpUI_.onClosed_ = () =>
                         {
                             OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, new popOneBtnData(title, message));
                         };
                        break;
                }

                // Runs after the switch, so for codes of 990 or more it replaces any handler set
                // above, e.g. 995 quits on close.
                if (data.error >= 990)
                {
                    OutGameUIManager.Instance.CurPopUpUI_.onClosed_ = () =>
                    {
                        Application.Quit();
                    };
                }
            }
        }
        public static void DefaultErrorString(string text)
        {
            uOutGamePopUpUIBase u = OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), text);
            // When the static IsQuit flag is set, every popup from this method quits the app on
            // close, unless a later = assignment to onClosed_ replaces the handler.
            if (uOutGamePopUpUIBase.IsQuit)
            {
                u.onClosed_ += () =>
                {
                    Application.Quit();
                };
            }
        }

        public static void DefaultErrorCode(int code)
        {
            // The numeric code is used as a string table key, e.g. 57 looks up "57".
            DefaultErrorString(StringLocalUtil.GetStrTable(code.ToString()));
        }

        public static void DefaultErrorCode(string errorkey)
        {
            DefaultErrorString(StringLocalUtil.GetStrTable(errorkey));
        }

    }
}
