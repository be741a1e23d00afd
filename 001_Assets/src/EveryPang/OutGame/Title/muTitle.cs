/*
 * Drives the title screen from launch to the first game menu. When the screen opens, one coroutine
 * runs these steps in order: read the local version file, load the localized string table, play
 * the title animation, handle login and policy, and wait for server login and data patching. Only
 * then does it open either the opening scene or the main menu. IntroProgress polls
 * AssetBundleManager and NetworkManager and eases a progress bar toward their values. muTitle also
 * owns the shared popups that network callbacks, server notices and the escape key all go through.
 * The field _curPopup decides whether a new popup may replace the one on screen.
 */
using EveryPang.ObnenixPlatform;
using EveryPang.ObnenixPlatform.UI;
using GooglePlayGames;
using MidaVex.Base.Define;
using MyData;
using MyData.Data;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Shows loading or patch progress while the GameObject is active. Update starts
    /// ProcessLoadNPatch whenever IsPatchIng is false, and that coroutine sets _targetValue.
    /// LateUpdate then eases _currentValue toward _targetValue each frame, so the bar moves
    /// smoothly instead of jumping.
    /// </summary>
    public class IntroProgress : MonoBehaviour
    {
        public UILabel _progressLB = null;
        public UIProgressBar _progress = null;
        public UILabel _thumbLB = null;
        private float _targetValue = 0;
        private float _currentValue = 0;

        /// <summary>
        /// muTitle.ProgressLoading yields on this coroutine so it waits until the bar has reached
        /// 100%.
        /// </summary>
        public Coroutine WaitForEnd { get; private set; }
        public bool IsPatchIng { get; private set; }

        void OnDestroy()
        {
            _progress = null;
            _progressLB = null;
            _thumbLB = null;
        }

        void Awake()
        {
            _progress.value = 0;
            _progressLB.text = string.Empty;
            _thumbLB.text = string.Empty;
            _progress.value = 0;


            IsPatchIng = false;

        }

        void Update()
        {
            if (IsPatchIng) return;
            
            if (!IsPatchIng)
            {
                IsPatchIng = true;
                WaitForEnd = StartCoroutine(ProcessLoadNPatch());
            }

        }

        /// <summary>
        /// Loops every 0.2 s while IsPatchIng is set. During a patch it follows
        /// AssetBundleManager.Progress. Otherwise it follows the login sequence progress, and it
        /// ends once that progress reaches 1 and the displayed value has caught up.
        /// </summary>
        IEnumerator ProcessLoadNPatch()
        {
            while (true)
            {
                if (IsPatchIng)
                {
                    if (AssetBundleManager.IsLoading == false && AssetBundleManager.IsPatching)
                    {
                        _thumbLB.text = StringLocalUtil.GetStrTable("title_update");
                        // Only the target is set here, and LateUpdate animates the bar toward it.
                        _targetValue = AssetBundleManager.Progress;

                        yield return new WaitForSeconds(0.2f);

                        // When the patch has finished during the wait, the bar snaps straight to
                        // the sequence progress instead of easing, because patch progress and
                        // sequence progress are separate scales.
                        if (!AssetBundleManager.IsPatching)
                        {
                            _targetValue = NetworkManager.SequenceWrapper.GetProgress();
                            // The percentage is truncated, so for example 0.456 shows as "45%".
                            _progressLB.text = string.Format("{0:}%", (int)(_targetValue * 100));
                            _progress.value = _targetValue;
                            _currentValue = _targetValue;
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                    else
                    {
                        _thumbLB.text = StringLocalUtil.GetStrTable("title_loading");

                        // After the target reaches 1 it is no longer polled, so a later lower
                        // value from the sequence cannot pull the bar back down.
                        if (_targetValue < 1)
                        {
                            _targetValue = NetworkManager.SequenceWrapper.GetProgress();
                        }

                        // This snap happens only when progress has gone backwards, for example
                        // when a new sequence step starts lower. Forward moves are left to the
                        // easing in LateUpdate.
                        if (_currentValue > _targetValue)
                        {
                            _progressLB.text = string.Format("{0:}%", (int)(_targetValue * 100));
                            _progress.value = _targetValue;
                            _currentValue = _targetValue;
                        }

                        yield return new WaitForSeconds(0.2f);

                        if (_targetValue == 1)
                        {
                            // Lerp only approaches the target and may never reach it. Any value
                            // within 0.03 therefore counts as done: 0.975 + 0.03 >= 1 ends the
                            // loop, while 0.96 keeps waiting.
                            if ((_currentValue + 0.03f) >= _targetValue) //prevent stuck
                            {
                                _currentValue = 1;
                                yield return new WaitForSeconds(0.5f);
                                IsPatchIng = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }

        void LateUpdate()
        {

            // Each frame this moves a fraction equal to smoothDeltaTime of the remaining distance.
            // For example, at 60 fps (about 0.0167) going from 0.5 toward 1 gives about 0.508.
            if (_currentValue == _targetValue) return;

            _currentValue =
                 Mathf.Lerp(_currentValue, _targetValue, Time.smoothDeltaTime);
            _progressLB.text = string.Format("{0:}%", (int)(_currentValue * 100));
            _progress.value = _currentValue;
        }
    }

    /// <summary>
    /// The title screen UI. OnOpened starts LoadingProcess, which ends in StartGame. Network,
    /// notice and escape events all share the two popups in _popups: index 0 has one button and
    /// index 1 has two.
    /// </summary>
    public class muTitle : uOutGameMainUIBase
    {
        public AudioSource _soundtarget = null;
        public GameObject _googleSplash = null;
        public GameObject _obsalioSlpash = null;
        public GameObject _obnenixSplash = null;
        public GameObject _titleObj = null;
        public UI2DSprite _gameLogoImage = null;
        [Header("한국, 영어, 중국, 일본 순서변경하지마세요")]
        public Sprite[] _titleImgs = null;
        public Sprite _iosKorTitleImage = null;
        public bool IsObnenixSplash
        {
            get;
            set;
        }

        public bool IsGoogleSplash
        {
            get;
            set;
        }

        private Texture LogoImage
        {
            get;
            set;
        }

        public UILabel _versionLB = null;
        public IntroProgress _progressObj = null;
        public UITitleAnimation _uiTitleAnimation;
        public GameObject _obnenixLogin;
        public GameObject _facebookLogin;

        [Header("------ popups -----")]

        public muTitlePopupAnimationBase[] _popups = null;
        public muTitlePopupAnimationBase _quitPopup = null;
        /// <summary>
        /// Holds the popup that was opened last. IsOpenPopup checks it before any ordinary popup is
        /// allowed to replace it.
        /// </summary>
        private muTitlePopupAnimationBase _curPopup = null;
        public muTitleLoginUI _login;
        public muTitlePolicyUI _policy;
        public muTitlePermission _permission;
        public GameObject facebookTestBtn;
        bool escapeBlock = false;

        void OnDestroy()
        {
            for (int i = 0; i < _titleImgs.Length; i++)
            {
                _titleImgs[i] = null;
            }
            _titleImgs = null;
            _gameLogoImage = null;
            _versionLB = null;
            _progressObj = null;

            for (int i = 0; i < _popups.Length; i++)
            {
                _popups[i] = null;
            }
            _popups = null;
            _quitPopup = null;
        }

        public override eOutGameMainUIType GetUIType()
        {
            return eOutGameMainUIType.MU_Intro;
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
            OutGameUIManager.Instance.ClearPrevUIList();
            Destroy(gameObject);
        }

        /// <summary>
        /// Sets music mute from the saved setting, which defaults to 1 (unmuted) when nothing is
        /// stored. The blind texture is set fully opaque here, and FirstLoading fades it out later.
        /// The WWW callbacks are registered before the loading coroutine starts, so network
        /// failures during loading reach this screen's popups.
        /// </summary>
        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            facebookTestBtn.SetActive(false);

            int musicsetting = 0;
            SaveLocalUtil.GetValue("setting:music", out musicsetting, 1);
            _soundtarget.mute = (musicsetting == 0);
            OutGameUIManager.Instance.BlindTexture_.SetAlpha(1);
            InitUI();
            InitWWWCallback();
            StartCoroutine(LoadingProcess(StartGame));
        }

        void Start()
        {

          
        }

        /// <summary>
        /// The steps run strictly one after another. The strings are loaded before login so that
        /// the policy and login popups can show localized text. loadingend runs only after the last
        /// step has finished.
        /// </summary>
        IEnumerator LoadingProcess(System.Action loadingend)
        {
            yield return InitVersion();
            yield return InitStringTable();
            yield return FirstLoading();
            yield return SecondLoading();
            yield return ProgressLoading();
            if (loadingend != null) loadingend();
        }

        /// <summary>
        /// Hides the splash objects and the title, then shows the title again one frame later. Next
        /// it fades out the blind over 0.5 s, waits until the title animation reports completion,
        /// and pauses another 0.5 s.
        /// </summary>
        IEnumerator FirstLoading()
        {
            _googleSplash.SetActive(false);
            _obsalioSlpash.SetActive(false);
            _titleObj.SetActive(false);
            yield return new WaitForEndOfFrame();
            _titleObj.SetActive(true);

            yield return OutGameUIManager.Instance.BlindTexture_.Co_StartDisapear(null, 0.5f);


            bool wait = false;
       

            _uiTitleAnimation.StartAnimation(() =>
            {
                wait = true;

                return;
            });

            yield return new WaitUntil(() =>
            {
                return (wait == true);
            });
        
            yield return new WaitForSeconds(0.5f);

        }

        /// <summary>
        /// Makes sure the user is logged in to the platform, showing the policy screen and login
        /// buttons when needed. It then starts the server login without waiting for it, and
        /// ProgressLoading does the waiting.
        /// </summary>
        IEnumerator SecondLoading()
        {
            WWWRequest.Requestcheck_e(WWWRequest.FTEType.Policy_N_Login_Start, null);

            // When not logged in: for country "kr", the policy is shown only when the language id
            // is 0, and the Obnenix login button is offered. Every other country gets the Facebook
            // button.
            if (PlatformManager.Instance.IsIDPLogin == false)
            {
                Debug.Log("Show Login");

                if (DeviceInfoManager.Instance.cachedCountryCode == "kr")
                {
                    if (UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang == 0)
                    {
                        bool wait = false;
                        _policy.ShowPolicy(() => { wait = true; });
                        yield return new WaitUntil(() => { return wait == true; });
                    }

                    _obnenixLogin.SetActive(true);
                    _facebookLogin.SetActive(false);
                }
                else
                {
                    _facebookLogin.SetActive(true);
                    _obnenixLogin.SetActive(false);
                }

                // The wait ends only after Login's callback reports a successful login through one
                // of the buttons.
                yield return new WaitUntil(() => { return PlatformManager.Instance.IsIDPLogin == true; });
                yield return new WaitForSeconds(1.0f);

                int loginstate;
                SaveLocalUtil.GetValue("FacebookLoginState", out loginstate, 0);

                // A saved FacebookLoginState of 1 also triggers Facebook setup, even when the
                // platform's login type is something else.
                if (loginstate == 1 || PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Facebook)
                {
                    yield return StartCoroutine(_coInitFacebook());
                }
                _obnenixLogin.SetActive(false);
                _facebookLogin.SetActive(false);
            }
            else
            {
                int loginstate;
                SaveLocalUtil.GetValue("FacebookLoginState", out loginstate, 0);
                if (loginstate == 1 || PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Facebook)
                {
                    yield return StartCoroutine(_coInitFacebook());
                }
                else
                {
                    // An already logged-in user sees the policy only when all three hold: country
                    // "kr", language id 0, and the policy not yet read.
                    if (DeviceInfoManager.Instance.cachedCountryCode == "kr" && UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang == 0 && _policy.CheckAlreadyRead() == false)
                    {
                        bool wait = false;
                        _policy.ShowPolicy(() => { wait = true; });
                        yield return new WaitUntil(() => { return wait == true; });
                    }
                }
            }

            WWWRequest.Requestcheck_e(WWWRequest.FTEType.CSVersion_Start, null);

            com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN"));
            Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN >>>");

            // Three callbacks are passed: one when the whole login ends, one at the start of each
            // sequence step and one at the end of each step. At step start, DATAPATCHCHECK and
            // JOINCHECK only send tracking requests.
            NetworkManager.StartServerLogin(() => { Debug.Log("End Indicator"); NetworkManager.Instance.OnLoginEnd(); }, (SequenceBase cur) => { Debug.Log("Start : " + cur.type); if (cur.type == SequenceType.DATAPATCHCHECK) { WWWRequest.Requestcheck_e(WWWRequest.FTEType.Patch_Start, null); } else if (cur.type == SequenceType.JOINCHECK) { WWWRequest.Requestcheck_e(WWWRequest.FTEType.Server_Login_Start, null); } }, (SequenceBase cur) =>
            {
                Debug.Log("End : " + cur.type);
                // After a data patch or data load the SQLite database is reopened from the DB
                // bundle, and the string table is initialized again so that it reflects the new
                // data.
                if (cur.type == SequenceType.DATAPATCH || cur.type == SequenceType.DATALOAD)
                {
                    WWWRequest.Requestcheck_e(WWWRequest.FTEType.LoadSqlite_Start, null);
                    DataManager.ClearDB();
                    TextAsset txtAsset = AssetBundleManager.LoadTextAsset(AssetBundleType.DB, "SqliteData");
                    DataManager.OpenDB(txtAsset.bytes);
                    StringLocalUtil.InitStringTable();
                }

                // The current stage is set only once the user's game data has loaded, because the
                // stage id comes from UserInfo.
                if (cur.type == SequenceType.GAMEDATALOAD)
                {
                    MapStageTable.Instance.InitCurStage(UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_);
                }
            }, null);
        }

        /// <summary>
        /// Initializes Facebook first and then logs in. A failed step leaves done false, so the
        /// coroutine stays waiting while the WWWFailed popup is shown, and that popup's button
        /// quits the app. FacebookLoginState is saved as 1 only after both steps succeed.
        /// </summary>
        IEnumerator _coInitFacebook()
        {
            bool done = false;
            PlatformManager.Instance.FBinit((bool ret) =>
            {
                done = ret;
                if (!ret)
                {
                    WWWFailed();
                }
            });
            yield return new WaitUntil(() => { return done == true; });
            done = false;
            PlatformManager.Instance.FBLogin((bool ret) => {
                done = ret;
                if (!ret)
                {
                    WWWFailed();
                }
            });
            yield return new WaitUntil(() => { return done == true; });
            SaveLocalUtil.SaveValue("FacebookLoginState",1);
        }

        

        IEnumerator ProgressLoading()
        {
            _progressObj.gameObject.SetActive(true);
            // The progress object becomes active first, so IntroProgress starts polling while the
            // current network sequence is awaited.
            yield return NetworkManager.CurrentSequence;

            if (_progressObj.IsPatchIng == true)
            {
                // If IntroProgress is still running, this also waits for its bar to finish before
                // the object is hidden.
                yield return _progressObj.WaitForEnd;
            }

            _progressObj.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Retries until the string bundle and the text asset for the user's language have both
        /// loaded. Each failure shows a two-button popup: confirming retries, cancelling quits the
        /// app.
        /// </summary>
        IEnumerator InitStringTable()
        {
            WWWRequest.Requestcheck_e(WWWRequest.FTEType.LocalStringLoad_Start, null);
            AssetBundleManager.AssetBundleUnloadTrue();
            string url = IOUtil.pathForStreamingAssetBundleFile("string");
            AssetBundle stringassetbundle = null;

            while (true)
            {
                WWW www = new WWW(WWWUtil.chageURLWithNoSSL(url));
                yield return www;

                if (www.isDone)
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.Log("error : " + www.error);
                        // The error popup is opened through OutGameUIManager's current main UI
                        // instead of this instance. The cast assumes that this screen is the
                        // current main UI.
                        bool wait = true;
                        ((muTitle)OutGameUIManager.Instance.CurMainUI_).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "string error"), () => { wait = false; }, () => { Application.Quit(); });
                        yield return new WaitUntil(() => { return !wait; });
                        continue;
                    }

                    stringassetbundle = www.assetBundle;

                    if (stringassetbundle == null)
                    {
                        Debug.Log("string bundle null");
                        bool wait = true;
                        ((muTitle)OutGameUIManager.Instance.CurMainUI_).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "string null"), () => { wait = false; }, () => { Application.Quit(); });
                        yield return new WaitUntil(() => { return !wait; });

                        continue;
                    }

                    // User info has to exist before the asset name is built, because the name is
                    // derived from its language id.
                    UserInfoManager.Instance.InitUserinfo();

                    TextAsset ta = stringassetbundle.LoadAsset<TextAsset>(String_Table.Instance.MakeStringTableName(UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang));

                    if (ta == null)
                    {
                        Debug.Log("string text asset null");
                        bool wait = true;
                        ((muTitle)OutGameUIManager.Instance.CurMainUI_).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "string"), () => { wait = false; }, () => { Application.Quit(); });
                        yield return new WaitUntil(() => { return !wait; });
                        continue;
                    }

                    // 언어설정
                    FontManager.Instance.ChangeFont(UserInfoManager.Instance.UserInfo.settingInfo_.languageCode_);

                    String_Table.Instance.SetData(ta);
                    
                    break;
                }
            }

            // Unloading with true also frees the assets taken from the bundle. SetData runs before
            // this point, while the loaded TextAsset is still valid.
            stringassetbundle.Unload(true);
        }

        /// <summary>
        /// Reads version_info.txt from StreamingAssets. It sets JenkinsVersion and
        /// ServerPatchVersion from it, then shows the version label.
        /// </summary>
        IEnumerator InitVersion()
        {
            WWWRequest.Requestcheck_e(WWWRequest.FTEType.LocalVersionLoad_Start, null);

            string prefFile = "version_info.txt";
            string url = prefFile;

            // Only a plain file name gets the StreamingAssets folder added, and an empty
            // streamingAssetsPath falls back to dataPath + "/StreamingAssets/".
            if (prefFile.IndexOf("://") == -1)
            {
                string assetPath = Application.streamingAssetsPath;
                if (assetPath == string.Empty)
                {
                    assetPath = Application.dataPath + "/StreamingAssets/";
                }
                url = System.IO.Path.Combine(assetPath, prefFile);
            }

            if (Application.platform != RuntimePlatform.OSXWebPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer && url.Contains("://") == false)
            {
                url = "file://" + url;
            }


            WWW www = new WWW(WWWUtil.chageURLWithNoSSL(url));
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Read Version Error : " + www.error);
                //Error가 나도 무조건 진행하게 변경
                StringLocalUtil.ServerPatchVersion = "18";

            }
            else if (www.isDone)
            {
                StringLocalUtil.ServerPatchVersion = "18";

                if (!string.IsNullOrEmpty(www.text))
                {
                    // The file must hold exactly two parts separated by '|'. For example, "A|B"
                    // sets JenkinsVersion to A and ServerPatchVersion to B. Any other count keeps
                    // the default "18".
                    string[] infos = www.text.Split('|');

                    if (infos.Length == 2)
                    {
                        StringLocalUtil.JenkinsVersion = infos[0];
                        StringLocalUtil.ServerPatchVersion = infos[1];
                    }
                }
            }
            

            _versionLB.text = "ver " + StringLocalUtil.ViewVersion + StringLocalUtil.JenkinsVersion;
        }

        /// <summary>
        /// Picks the saved language id. When none is saved, it derives the id from the device
        /// language and saves it, so later launches reuse that id. It then chooses the title logo
        /// for that id.
        /// </summary>
        void InitUI()
        {
            int languageIndex = 0;
            if (!SaveLocalUtil.GetValue("setting:lang", out languageIndex, 0))
            {
                languageIndex = DeviceInfoManager.Instance.SearchLanguageCodeToID(DeviceInfoManager.Instance.cachedLanguageCode);
                SaveLocalUtil.SaveValue("setting:lang", languageIndex);
            }
            Debug.Log("cached lang id : " + languageIndex);

            IsGoogleSplash = false;
            IsObnenixSplash = (DeviceInfoManager.Instance.cachedCountryCode.ToLower() == "kr");

            // Ids 0, 3 and 4 map to logo slots 0, 2 and 3, and every other id, 1 and 2 included,
            // uses slot 1.
            if (languageIndex == 0)
            {
                _gameLogoImage.sprite2D = _titleImgs[0];
            }
            else if (languageIndex == 3)
            {
                _gameLogoImage.sprite2D = _titleImgs[2];
            }
            else if (languageIndex == 4)
            {
                _gameLogoImage.sprite2D = _titleImgs[3];
            }
            else
            {
                _gameLogoImage.sprite2D = _titleImgs[1];
            }
            _gameLogoImage.MakePixelPerfect();
        }


        /// <summary>
        /// A SelectCharIDX of 0 means no character has been chosen yet, so the opening scene opens
        /// instead of the main menu.
        /// </summary>
        void StartGame()
        {

            bool isFirst = UserInfoManager.Instance.SelectCharIDX == 0;
            if (isFirst)
            {
                // 첫만 오프닝씬
                OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_FirstOpening);
            }
            else
            {
                OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_MainMenu);
            }
        }

        void InitWWWCallback()
        {
            // Clearing first means only this screen's handlers respond to WWWManager while the
            // title is open.
            WWWManager.Instance.ClearCallback();
            WWWManager.Instance.AddCallbackError(WWWError);
            WWWManager.Instance.AddCallbackFailed(WWWFailed);
            WWWManager.Instance.SetCallbackWait(WWWWait);
        }

        void WWWError(string error)
        {
            OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("error01"), () =>
            {
                Application.Quit();
            });
        }

        void WWWFailed()
        {
            OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("error01"), () =>
            {
                Application.Quit();
            });
        }

        /// <summary>
        /// Unlike the error handlers, this popup does not quit: its button calls OnNext so that the
        /// waiting request can go on.
        /// </summary>
        void WWWWait(CorutineWait wait)
        {

            OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("error02"), () =>
            {
                wait.OnNext();
            });
        }

        /// <summary>
        /// Single-button popup. When IsOpenPopup refuses, because a higher-priority popup is on
        /// screen, the call is dropped and ok never runs.
        /// </summary>
        public void OpenPopup(string title, string message, System.Action ok)
        {
            if (IsOpenPopup())
            {
                _curPopup = _popups[0];
                _curPopup.SetData(new muTitlePopupAnimationBase.PopupData(title, message, ok, null));
            }

        }

        public void OpenPopup(string title, string message, System.Action ok, System.Action cancel)
        {
            if (IsOpenPopup())
            {
                _curPopup = _popups[1];
                _curPopup.SetData(new muTitlePopupAnimationBase.PopupData(title, message, ok, cancel));
            }
        }

        /// <summary>
        /// Shows a server notice. msg_type chooses the popup and its buttons, and a positive
        /// msg_index replaces the text with the string table entry for that index.
        /// </summary>
        public void OpenPopup(notice_list notice, System.Action ok)
        {
            muTitlePopupAnimationBase.PopupData pdata = new muTitlePopupAnimationBase.PopupData();
            pdata.MsgType = notice.msg_type;
            pdata.Title = notice.msg_title;

            if (notice.msg_index > 0)
            {
                pdata.Message = StringLocalUtil.GetStrTable(notice.msg_index.ToString());
            }
            else
            {
                pdata.Message = notice.msg;
            }

            string tmp = string.Empty;
            switch (notice.msg_type)
            {
                case 1:
                    if (IsOpenPopup())
                    {
                        pdata.OnConfirm = ok;

                        _curPopup = _popups[0];
                        _curPopup.SetData(pdata);
                    }
                    break;
                // Types 2 and 3 ignore IsOpenPopup: they force-hide the current popup, replace the
                // caller's ok with quitting the app, and set Repeat. Their MsgType above 1 then
                // blocks later ordinary popups while they are shown.
                case 2: //무조건 패치,메인으로 넘어가지 않는다.
                    {
                        ok = () =>
                        {
                            Application.Quit();
                            Debug.Log("Quit");
                        };

                        if (string.IsNullOrEmpty(pdata.Message) == false)
                        {
                            pdata.Message += "\n";
                        }

                        // With a positive remain_sec, EndTime is measured on the unscaled
                        // real-time clock. For example, at 100 s since startup with remain_sec 30,
                        // EndTime is 130.
                        if (notice.remain_sec > 0)
                        {
                            pdata.EndTime = Time.realtimeSinceStartup + notice.remain_sec;
                        }

                        if (_curPopup != null)
                        {
                            _curPopup.ChangeShowState(false);
                        }

                        _curPopup = _popups[0];
                        pdata.OnConfirm = ok;

                        pdata.Repeat = true;
                        _curPopup.SetData(pdata);
                    }
                    break;
                case 3: // 취소, 확인 패치 , 메인으로 넘어가지 않는다.  
                    {
                        ok = () =>
                        {
                            Application.Quit();
                            Debug.Log("Quit");
                        };
                        if (string.IsNullOrEmpty(pdata.Message) == false)
                        {
                            pdata.Message += "\n";
                        }

                        if (notice.remain_sec > 0)
                        {
                            pdata.EndTime = Time.realtimeSinceStartup + notice.remain_sec;
                        }

                        if (_curPopup != null)
                        {
                            _curPopup.ChangeShowState(false);
                        }

                        _curPopup = _popups[0];
                        pdata.OnConfirm = ok;

                        pdata.Repeat = true;
                        _curPopup.SetData(pdata);
                    }
                    break;
                // Two-button notice: confirm opens link_url when one is present, and cancel runs
                // the caller's ok and then clears Repeat on this popup data.
                case 4:
                    pdata.OnConfirm = () => { if (!string.IsNullOrEmpty(notice.link_url)) { Application.OpenURL(notice.link_url); } Debug.Log("link : " + notice.link_url); };
                    pdata.OnCancel = ok;
                    pdata.OnCancel += () =>
                    {
                        pdata.Repeat = false;
                    };

                    pdata.Repeat = true;
                    if (_curPopup != null)
                    {
                        _curPopup.ChangeShowState(false);
                    }

                    _curPopup = _popups[1];
                    _curPopup.SetData(pdata);
                    break;
                // The caller's ok is replaced, so confirming only opens link_url and the caller's
                // callback never runs.
                case 5:
                    ok = () => { if (!string.IsNullOrEmpty(notice.link_url)) { Application.OpenURL(notice.link_url); } Debug.Log("link : " + notice.link_url); };
                    if (_curPopup != null)
                    {
                        _curPopup.ChangeShowState(false);
                    }
                    pdata.OnConfirm = ok;

                    pdata.Repeat = true;
                    _curPopup = _popups[0];
                    _curPopup.SetData(pdata);
                    break;
                // Unknown types fall back to the ordinary single-button popup, which still goes
                // through IsOpenPopup.
                default:
                    tmp = "Not Define Msg_Type : " + notice.msg_type;
                    OpenPopup(notice.msg_title, tmp, ok);

                    break;
            }
        }

        /// <summary>
        /// A new ordinary popup is allowed when no popup exists, when the current one is hidden, or
        /// when its MsgType is 1 or lower. When allowed, the current popup is hidden here as a side
        /// effect before the caller reuses it.
        /// </summary>
        bool IsOpenPopup()
        {
            bool isOpen = (_curPopup == null || _curPopup.IsShow == false || _curPopup.CachedPopupData.MsgType <= 1);

            if (isOpen && _curPopup != null)
            {
                _curPopup.ChangeShowState(false);
            }
            return isOpen;
        }

        /// <summary>
        /// Escape closes the quit popup first, then the current popup. Only when neither is shown
        /// does it open the quit prompt, whose cancel does nothing.
        /// </summary>
        public void OnEscapeMuTitle()
        {
            if (escapeBlock)
                return;

            if (_quitPopup.IsShow)
            {
                _quitPopup.OnEscape();
            }
            else if (_curPopup != null && _curPopup.IsShow)
            {
                _curPopup.OnEscape();
            }
            else
            {
                _quitPopup.SetData(new muTitlePopupAnimationBase.PopupData(
                    StringLocalUtil.GetStrTable("popup_title01"), //꿀팁 !
                    StringLocalUtil.GetStrTable("ask_game_exit"), //게임을~
                    () => 
                    { 
                        Application.Quit(); //확인
                    }, () => 
                    {
                        
                    })); //취소
            }
        }

        public void ShowLoginUI(System.Action loginend)
        {
            _login.ShowLogin(loginend);
        }

        public void OnClickObnenixLogin()
        {
            Login(PlatformManager.eLoginType.Obnenix);
        }

        /// <summary>
        /// For country "kr", guest login first asks for confirmation. Cancelling does nothing,
        /// while confirming logs in.
        /// </summary>
        public void OnClickGuestLogin()
        {
            if (DeviceInfoManager.Instance.cachedCountryCode == "kr")
            {
                OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("title_07"),
                    () => {
                        Login(PlatformManager.eLoginType.Guest);
                    },
                    () =>
                    {

                    });
            }
            else
            {
                Login(PlatformManager.eLoginType.Guest);
            }
        }

        public void OnClickFacebookLogin()
        {
            Login(PlatformManager.eLoginType.Facebook);
        }

        /// <summary>
        /// The indicator stays on until the platform answers. A successful login hides both login
        /// buttons, and SecondLoading's wait on IsIDPLogin then moves on.
        /// </summary>
        void Login(PlatformManager.eLoginType type)
        {
            OutGameUIManager.Instance.ShowIndicator(true);
            PlatformManager.Instance.Login(type, (result) =>
            {
                OutGameUIManager.Instance.ShowIndicator(false);
                if (PlatformManager.Instance.IsIDPLogin == true)
                {
                    _obnenixLogin.SetActive(false);
                    _facebookLogin.SetActive(false);
                }
            });
        }
    }

}
