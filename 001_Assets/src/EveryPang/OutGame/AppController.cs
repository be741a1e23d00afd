/*
 * Drives app start-up, pause handling and debug hooks. Start waits for a test UID when the network
 * manager is in test mode, starts the platform and waits for its callback, loads the out-game UI
 * scene, then opens the intro screen. Pause and resume forward to the platform manager and switch
 * the sleep timeout between never-sleep and the value cached in Init. Each frame, Update polls the
 * Inspector test flags, clearing each before acting so it fires once, and passes Escape to the
 * out-game UI only while that scene is active. Other code opens main screens through a coroutine
 * that loads the UI scene if needed, and two reset methods reload the start scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Init and the focus, pause and quit overrides call the base class first, then add the screen
    /// and platform handling below.
    /// </summary>
    public class AppController : MonoAppEvent<AppController>
    {
        /// <summary>
        /// Debug switches edited in the Inspector; Update treats the bool fields as one-shot
        /// triggers and sets each back to false after handling it.
        /// </summary>
        [System.Serializable]
        public class TestSetting
        {
            public float timeScale_ = 1f;
            public bool changeTimeScale_ = false;

            /// <summary>
            /// Score and grade sent by Test_Success; the grade is also passed to the local success
            /// handler.
            /// </summary>
            public int successScore_ = 10;
            public int successGrade_ = 1;
            public bool isSuccess_ = false;
            public bool isFail_ = false;

            [HideInInspector] public string uid_ = string.Empty;

            [HideInInspector] public string clearScore_ = string.Empty;
            [HideInInspector] public string clearGrade_ = string.Empty;

            [Header("플레이 직후에 누르고 재접 or 누른체 플레이하면 새 계정으로 로긴됨")]
            public bool clearAllPlayerPref_ = false;

            public bool testRequestImageNotice_ = false;

            public bool cleanCache_ = false;

            public bool requestChapterInfoFromServer_ = false;
            /// <summary>
            /// Chapter id sent with the stage info request when requestChapterInfoFromServer_ is
            /// ticked.
            /// </summary>
            public int requestChapterId = 1;

            public bool sendReviewRequestToServer_ = false;

            public bool setNullAllTexture_ = false;
        }

        #region SET_LOG

        // Set Logger Level

        private static bool isSetLog = false;

        /// <summary>
        /// Compared against the active scene to decide whether the coroutine must load it and
        /// whether Escape is handled.
        /// </summary>
        const string outgameUIScene = "OutgameUI";

        /// <summary>
        /// Narrows the logger filter to the Error level and hooks the log callback; removing the
        /// handler before adding it keeps repeated calls from subscribing twice, so each exception
        /// is reported once.
        /// </summary>
        public static void SetLogLevel()
        {
            Debug.logger.filterLogType = LogType.Error;
            Application.logMessageReceived -= CaptureLogThread01;
            Application.logMessageReceived += CaptureLogThread01;
            // Lets OnDisable know a handler is attached, so it unsubscribes only after SetLogLevel
            // ran.
            isSetLog = true;
        }

        /// <summary>
        /// Forwards only Exception entries, with message and stack trace joined into one string;
        /// every other log type is dropped here.
        /// </summary>
        private static void CaptureLogThread01(string condition, string stacktrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                WWWRequest.Requestcheck_d(string.Format("Exception {0} : {1}", condition, stacktrace), null);
            }
        }
        #endregion

        /// <summary>
        /// Holds the sleep timeout read in Init before it is forced to never-sleep; written back
        /// when the app pauses.
        /// </summary>
        int cachedSleep = -2;

        [SerializeField]
        TestSetting testSetting_ = new TestSetting();

        bool testLocalPush_ = false;
        int pushId = 2;
        long pushDelay = 1;

        /// <summary>
        /// isSetLog is static, so disabling this object detaches the shared handler that the static
        /// SetLogLevel attached.
        /// </summary>
        private void OnDisable()
        {
            if (isSetLog)
            {
                Application.logMessageReceived -= CaptureLogThread01;
                isSetLog = false;
            }
        }

        /// <summary>
        /// Resets time scale, allows one touch at a time, and reads the sleep timeout before
        /// overriding it; reversing those last two steps would cache never-sleep and lose the
        /// device value.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            Time.timeScale = 1f;
            Input.multiTouchEnabled = false;
            cachedSleep = Screen.sleepTimeout;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        protected override void OnApplicationFocus(bool focused)
        {
            base.OnApplicationFocus(focused);
        }

        /// <summary>
        /// Resuming restarts the platform and keeps the screen awake again; pausing pauses the
        /// platform and restores the cached timeout so the device can sleep while in the
        /// background.
        /// </summary>
        protected override void OnApplicationPause(bool paused)
        {
            base.OnApplicationPause(paused);

            if ((paused) == false)
            {
                PlatformManager.Instance.ResumePlatform();

                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Debug.Log("SleepTimeout : " + Screen.sleepTimeout);
            }
            else
            {
                PlatformManager.Instance.PausePlatform();
                Screen.sleepTimeout = cachedSleep;
                Debug.Log("SleepTimeout : " + Screen.sleepTimeout);
            }
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
        }

        /// <summary>
        /// Returns the coroutine so callers can yield on it and continue only once the main UI is
        /// open.
        /// </summary>
        public Coroutine LoadAndOpenMainUI(eOutGameMainUIType _type, OutGameUIOptionBase _option = null)
        {
            var c = StartCoroutine(Co_LoadAndOpenMainUI(_type, _option));
            return c;
        }

        IEnumerator Co_LoadAndOpenMainUI(eOutGameMainUIType _type, OutGameUIOptionBase _option = null)
        {
            // Loads the UI scene only when it isn't already active, and switches the blind texture
            // on right after the load.
            if (SceneManager.GetActiveScene().name != outgameUIScene)
            {
                // 씬 로딩
                var op = SceneManager.LoadSceneAsync(outgameUIScene);

                // Polls once per frame until the async load finishes.
                while (op.isDone == false)
                    yield return null;

                Debug.Log("BLINDTEXT: AppController.Co_LoadAndOpenMainUI 2");
                OutGameUIManager.Instance.BlindTexture_.SetActive(true);
            }

            // Even when the scene was already active, waits for the UI manager to exist and then
            // to be active and enabled, so OpenMainUI is not called on a missing or disabled
            // manager.
            if (OutGameUIManager.Instance == null)
            {
                yield return new WaitUntil(() => OutGameUIManager.Instance != null);
            }
            if (OutGameUIManager.Instance.isActiveAndEnabled == false)
            {
                yield return new WaitUntil(() =>
                {
                    bool b = true;
                    return OutGameUIManager.Instance.isActiveAndEnabled == b;
                });
            }

            OutGameUIManager.Instance.OpenMainUI(_type, _option);
        }

        /// <summary>
        /// Start runs as a coroutine: the platform callback's result is ignored, only its arrival
        /// is awaited, and the intro screen opens only after the UI scene has loaded.
        /// </summary>
        IEnumerator Start()
        {
            if (NetworkManager.Instance.IS_TEST)
            {
                yield return new WaitUntil(() => string.IsNullOrEmpty(NetworkManager.Instance.TEST_UID) == false);
            }

            // 플랫폼(KGSession) 시작 : 돌아온 유저는 자동 로그인, 타이틀이 IsIDPLogin 을 보기 전에 끝낸다
            bool platformStarted = false;
            PlatformManager.Instance.StartPlatform(_result => platformStarted = true);
            yield return new WaitUntil(() => platformStarted);

            // Yielding the AsyncOperation suspends Start until the load completes.
            yield return SceneManager.LoadSceneAsync(outgameUIScene);

            OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_Intro, null);
        }

        void Update()
        {
            if (testSetting_.requestChapterInfoFromServer_)
            {
                testSetting_.requestChapterInfoFromServer_ = false;
                // The response is stored through SetStageInfo.
                var dels = DelegateSet<cs_stage_info_c>.ErrorNDataDel(__data => UserInfoManager.Instance.SetStageInfo(__data));
                WWWRequest.Requeststage_info(dels, testSetting_.requestChapterId);
            }
            if (testSetting_.testRequestImageNotice_)
            {
                testSetting_.testRequestImageNotice_ = false;
                var dels = DelegateSet<cs_image_notice_info_c>.ErrorNDataDel(__data =>
                {
                    // Only the first notice in the response is shown.
                    OutGameUIManager.Instance.OpenServerNoticePopup(__data.notice_list[0], false);
                });

                WWWRequest.Requestimage_notice_info(dels, null);
            }

            if (testSetting_.changeTimeScale_)
            {
                testSetting_.changeTimeScale_ = false;
                Time.timeScale = testSetting_.timeScale_;
            }

            // In Unity, Escape also reports the Android back key; outside the out-game UI scene it
            // is ignored here.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (SceneManager.GetActiveScene().name == outgameUIScene)
                {
                    OutGameUIManager.OnEscapeOutGameUI();
                }
            }

            if (testSetting_.isSuccess_)
            {
                testSetting_.isSuccess_ = false;
                Test_Success();
            }

            if (testSetting_.isFail_)
            {
                testSetting_.isFail_ = false;
                Test_Fail();
            }

            if (testSetting_.clearAllPlayerPref_)
            {
                testSetting_.clearAllPlayerPref_ = false;
                PlayerPrefs.DeleteAll();
            }
            if (testSetting_.cleanCache_)
            {
                testSetting_.cleanCache_ = false;
                Caching.CleanCache();

            }

            if (testSetting_.sendReviewRequestToServer_)
            {
                testSetting_.sendReviewRequestToServer_ = false;

                // On completion the review info is set to 1 locally, the popup closed, and the
                // store page opened.
                var dels = DelegateSet<cs_review_set_c>.DefaultErrorParsing;
                dels.SetCompleteDel(() =>
                {
                    UserInfoManager.Instance.UserInfo.reviewInfo_.SetInfo(1);
                    OutGameUIManager.Instance.ClosePopUpUI();
                    string markFullUrl_ = string.Empty;

                    markFullUrl_ = "market://details?id=com.evlevo.ES";

                    Application.OpenURL(markFullUrl_);
                });

                WWWRequest.Requestreview_set(dels, null);
            }

            if (testSetting_.setNullAllTexture_)
            {
                testSetting_.setNullAllTexture_ = false;
            }
        }

        /// <summary>
        /// Simulates a stage clear for the selected stage. In the server reply it looks up the next
        /// stage's chapter; if that chapter is not in the list already received, its stage info is
        /// fetched and stored before finishing. Example: selected stage 12, stage 13 in chapter 2,
        /// received list {1}: chapter 2 is requested, then onEnd runs from the completion callback.
        /// </summary>
        public void Test_Success()
        {
            Debug.Log("Test_Success()");
            NetworkManager.Instance.RequestGameSuccess(
                testSetting_.successScore_,
                testSetting_.successGrade_,
                StageManager.Instance.CurSelectedStageID_,
                0, 0,
                _recievedServerData =>
                {
                    bool aboutToRecieveNextChapter = false;
                    int nextChapterIndex = 0;

                    // Any failure in the lookup, such as no stage after the current one, leaves
                    // the flag false, so the clear finishes without a chapter request.
                    try
                    {
                        int nextStageIndex = StageManager.Instance.CurSelectedStageID_ + 1;
                        var nextStage = MyData.Data.DataManager.Getmst_stage_stage_index(nextStageIndex)[0];
                        nextChapterIndex = nextStage.chapter_index;

                        if (UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(nextChapterIndex) == false)
                        {
                            aboutToRecieveNextChapter = true;
                        }
                    }
                    catch
                    {
                    }

                    // User info is updated before the stage manager is told of the success, in
                    // both branches.
                    System.Action onEnd = () =>
                    {
                        UserInfoManager.Instance.OnStageSuccess( StageManager.Instance.CurSelectedStageID_, testSetting_.successGrade_, _recievedServerData );

                        StageManager.Instance.OnStageSuccess(true);
                    };

                    if (aboutToRecieveNextChapter)
                    {
                        var dels = DelegateSet<cs_stage_info_c>.ErrorNDataDel((p) => UserInfoManager.Instance.SetStageInfo(p));
                        dels.SetCompleteDel(() =>
                        {
                            onEnd();
                        });

                        // Chapter 획득 정보를 새로 바뀐 값에 대해 요청한다.
                        WWWRequest.Requeststage_info(dels, nextChapterIndex);
                    }
                    else
                    {
                        onEnd();
                    }
                });
        }

        /// <summary>
        /// Reports a failure for the selected stage; on reply the stage manager is notified before
        /// user info.
        /// </summary>
        public void Test_Fail()
        {
            Debug.Log("Test_Fail()");
            NetworkManager.Instance.RequestGameFail(StageManager.Instance.CurSelectedStageID_, 0
                , (__data) =>
                {
                    StageManager.Instance.OnStageFail();
                    UserInfoManager.Instance.OnStageFail(__data);
                });
        }

        /// <summary>
        /// Deletes all saved prefs, destroys every active GameObject found, this controller
        /// included, then loads the start scene; DestroyImmediate removes them at once rather than
        /// at frame end.
        /// </summary>
        public void ResetPlayerInfo()
        {
            PlayerPrefs.DeleteAll();

            var objs = FindObjectsOfType<GameObject>();
            for (int i = 0; i < objs.Length; i++)
            {
                DestroyImmediate(objs[i]);
            }

            SceneManager.LoadScene("AppStart");
        }

        /// <summary>
        /// Keeps prefs and destroys only the first DontDestroyOnLoadObject found, if any, before
        /// reloading the start scene.
        /// </summary>
        public void ResetApp()
        {
            var a = FindObjectOfType<DontDestroyOnLoadObject>();
            if (a != null)
                DestroyImmediate(a.gameObject);
            SceneManager.LoadScene("AppStart");
        }
    }
}
