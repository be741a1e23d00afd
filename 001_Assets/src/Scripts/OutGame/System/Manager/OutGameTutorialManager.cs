/*
 * Runs the out-game tutorials. InitTutorialManager indexes the tutorial table by its open event.
 * BroadCastEvent_TutorialOpen then selects a tutorial, saves its id locally and loads the rows for
 * step 1. A repeating invoke polls every 0.1 seconds until the visible UI matches the step's scene
 * and the step's start event has arrived; it then blocks input and spawns one step object per row.
 * ProcessNextStep removes those objects and either loads the next step number and resumes polling,
 * or completes the tutorial. Completion is confirmed by a server clear request whose response
 * resets the shared tutorial state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyData;
using MyData.Data;
using UnityEngine.UI;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Scene component reached through the static Instance, which Awake assigns, so UI code can
    /// broadcast tutorial events to it.
    /// </summary>
    public class OutGameTutorialManager : MonoBehaviour
    {
        /// <summary>
        /// Stays null until Awake runs; if several instances wake, the last one wins.
        /// </summary>
        private static OutGameTutorialManager instance_ = null;

        /// <summary>
        /// Raw table rows from DataManager, filled by InitTutorialManager.
        /// </summary>
        private mst_tutorial[] tutorialTableInfoList_ = null;
        /// <summary>
        /// Non-null while a tutorial is running, and its presence makes BroadCastEvent_TutorialOpen
        /// refuse any other tutorial. Only the server response to a completion with
        /// _allStepComplete true clears it.
        /// </summary>
        private mst_tutorial curTutorialInfo_ = null;
        /// <summary>
        /// All rows of the current step number. Several rows can share one step, but the scene and
        /// event checks read element 0 alone.
        /// </summary>
        public tutorial_step[] curStepInfoList_ = null;

        /// <summary>
        /// Keyed by open_tuto, so two table rows with the same open value make Add throw during
        /// init.
        /// </summary>
        private Dictionary<eTutoOpenID, mst_tutorial> dicTutorialTableInfo_ = new Dictionary<eTutoOpenID, mst_tutorial>();
        /// <summary>
        /// Start event accepted for the current step. It is reset to None for each new tutorial and
        /// each step advance, so an event must arrive after its step has been loaded.
        /// </summary>
        private eTutoStepStartEvent recievedStepStartEventID_ = eTutoStepStartEvent.None;
        /// <summary>
        /// Step UI objects spawned for the current step. ProcessNextStep destroys them and clears
        /// the list.
        /// </summary>
        private List<uTutorialStep> curTutorialStepObjList_ = new List<uTutorialStep>();

        /// <summary>
        /// Remembers whether the general input blocker was on before a step turned it off, so
        /// OnTutorialComplete can turn it back on.
        /// </summary>
        bool isInputBlockerEnabled_ = false;

        // test mode
        [SerializeField]
        private bool clearPreProgressingId_ = false;
        /// <summary>
        /// Inspector switches polled by Update. Each bool resets to false after it fires, so
        /// ticking it once triggers a single action.
        /// </summary>
        [SerializeField]
        private eTutoOpenID TEST_OpenID_ = eTutoOpenID.None;
        [SerializeField]
        private bool TEST_BroadCastEvent_ = false;
        [SerializeField]
        private eTutoStepStartEvent TEST_StepStartID_ = eTutoStepStartEvent.None;
        [SerializeField]
        private bool TEST_BroadCastStepStartEvent_ = false;
        /// <summary>
        /// Set by the inspector open test and never reset. While true, both completion queries
        /// report false, so finished tutorials can run again.
        /// </summary>
        private bool TEST_MODE = false;

        /// <summary>
        /// Compared with the current tutorial id in ProcessNextStep to decide an early completion
        /// at step pre_tuto_complete.
        /// </summary>
        private int preProgressingTutorialId_ = 0;

        #region property
        public static OutGameTutorialManager Instance
        {
            get { return instance_; }
        }
        #endregion property

        #region MonoBehaviour
        private void Awake()
        {
            instance_ = this;
        }

        /// <summary>
        /// Must run before any open broadcast; otherwise the dictionary is empty and every open
        /// fails at the lookup check. A second call would throw on duplicate keys.
        /// </summary>
        public void InitTutorialManager()
        {
            tutorialTableInfoList_ = DataManager.Getmst_tutorials();
            for (int i = 0; i < tutorialTableInfoList_.Length; i++)
            {
                mst_tutorial curData = tutorialTableInfoList_[i];
                dicTutorialTableInfo_.Add(curData.open_tuto, curData);
            }
        }

        private void Update()
        {
            if (clearPreProgressingId_)
            {
                clearPreProgressingId_ = false;
                SaveProgressingTutorialId(0);
            }

            if (TEST_BroadCastEvent_)
            {
                Debug.LogFormat("TEST_BroadCastEvent_, OpenID : {0}", TEST_OpenID_);

                TEST_BroadCastEvent_ = false;
                // Clears the running tutorial so the open broadcast below is not rejected as busy,
                // and restores time scale for the test run.
                curTutorialInfo_ = null;
                curStepInfoList_ = null;
                TEST_MODE = true;
                for (int i = 0; i < curTutorialStepObjList_.Count; ++i)
                {
                    DestroyImmediate(curTutorialStepObjList_[i].gameObject);
                }
                Time.timeScale = 1f;

                BroadCastEvent_TutorialOpen(TEST_OpenID_);
            }

            if (TEST_BroadCastStepStartEvent_)
            {
                Debug.LogFormat("TEST_BroadCastEvent_, OpenID : {0}", TEST_OpenID_);

                TEST_BroadCastStepStartEvent_ = false;

                BroadCastEvent_TutorialStepStart(TEST_StepStartID_);
            }
        }
        #endregion MonoBehaviour

        #region public function
        public bool CheckAndStartPreProgressingTutorial()
        {
            return false;
        }

        /// <summary>
        /// Reads the server-synced clear flag from user info unless test mode forces false.
        /// </summary>
        public bool IsTotalTutorialComplete()
        {
            if(TEST_MODE)
            {
                return false;
            }
            return UserInfoManager.Instance.UserInfo.tutorialInfo_.isTotalTutorialCleared_;
        }

        public bool IsTutorialComplete(int _tutorialId)
        {
            if (TEST_MODE)
            {
                return false;
            }
            return UserInfoManager.Instance.UserInfo.tutorialInfo_.IsTutorialAlreadyComplete(_tutorialId);
        }

        /// <summary>
        /// Completes only when the event equals the tutorial's tuto_complete value. Passing false
        /// leaves curTutorialInfo_ and curStepInfoList_ set after the server responds.
        /// </summary>
        public void BroadCastEvent_TutorialComplete(eTutoCompleteID _eventType)
        {
            if (curTutorialInfo_ == null) { return; }

            if (curTutorialInfo_.tuto_complete == _eventType)
            {
                OnTutorialComplete(false);
            }
        }

        /// <summary>
        /// Checks run in order: everything cleared, another tutorial running, unknown open id.
        /// Returns true only when a tutorial actually started.
        /// </summary>
        public bool BroadCastEvent_TutorialOpen(eTutoOpenID _eventType)
        {
            Debug.LogFormat("BroadCastEvent_TutorialOpen() - start: {0}", _eventType);

            if (IsTotalTutorialComplete())
            {
                Debug.LogFormat("BroadCastEvent_TutorialOpen() failed : {0}, 모든 튜토리얼이 끝났습니다.", _eventType);
                return false;
            }

            if (curTutorialInfo_ != null)
            {
                Debug.LogFormat("BroadCastEvent_TutorialOpen() failed : {0}, 진행중인 튜토리얼이 있습니다 : id : {1}", _eventType, curTutorialInfo_.tuto_id);
                return false;
            }

            if (!dicTutorialTableInfo_.ContainsKey(_eventType))
            {
                Debug.LogFormat("TutorialManager - BroadCastEvent_TutorialOpen(), Error : no tutorial opend id : {0}", _eventType.ToString());
                return false;
            }


            var isSucceed = CheckAndStartTutorial(_eventType);
            return isSucceed;
        }
        #endregion public function

        #region Internal function
        /// <summary>
        /// Refuses tutorials the user already completed; otherwise loads step 1 and starts polling
        /// for its start conditions.
        /// </summary>
        private bool CheckAndStartTutorial(eTutoOpenID _openType)
        {
            // 튜토리얼 시작 가능 검사
            if (!CheckTutorialStartCondition(_openType))
            {
                return false;
            }

            // Tutorial 시작
            InitTutorial(_openType);
            StartRepeatCheckAndStartStep();

            return true;
        }

        /// <summary>
        /// Saves the id locally before loading rows, so a progressing tutorial is recorded even
        /// before its first step shows. Step numbers start at 1.
        /// </summary>
        private void InitTutorial(eTutoOpenID _openType)
        {
            curTutorialInfo_ = dicTutorialTableInfo_[_openType];
            SaveProgressingTutorialId(curTutorialInfo_.tuto_id);

            curStepInfoList_ = MyData.Data.DataManager.Gettutorial_step_tuto_id_Step(curTutorialInfo_.tuto_id, 1);
            recievedStepStartEventID_ = eTutoStepStartEvent.None;
        }

        private bool CheckTutorialStartCondition(eTutoOpenID _openType)
        {
            var tutorialId = dicTutorialTableInfo_[_openType].tuto_id;

            //완료된 Tutorial이면 return
            var isComplete = IsTutorialComplete(tutorialId);
            if (isComplete)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by name through InvokeRepeating. On success it records the general blocker state,
        /// turns that blocker off and enables the tutorial blocker. It then spawns the step objects
        /// and cancels polling, so each step starts only once.
        /// </summary>
        private void CheckAndStartStep()
        {
            if (CheckStepStartCondition())
            {
                isInputBlockerEnabled_ = OutGameUIManager.Instance.IsInputBlockerEnabled();
                OutGameUIManager.Instance.TurnOffInputBlocker_NoRefCount(name);
                SetTutorialInputBlocker(true);
                Debug.LogFormat("ProcessNextStep() - start next step, id : {0}, step : {1}", curStepInfoList_[0].tuto_id, curStepInfoList_[0].Step);
                StartTutorialStep();
                CancelInvoke("CheckAndStartStep");
            }
        }
                
        /// <summary>
        /// Ignores events that do not match the StepStartEvent of element 0, or that arrive while
        /// no step rows are loaded.
        /// </summary>
        public void BroadCastEvent_TutorialStepStart(eTutoStepStartEvent _stepStartId)
        {
            if (curStepInfoList_ == null || curStepInfoList_.Length <= 0) {
                return;
            }

            if (curStepInfoList_[0].StepStartEvent == _stepStartId) {
                recievedStepStartEventID_ = _stepStartId;
                CheckStepStartCondition();
            }
        }

        /// <summary>
        /// Both checks use element 0 of the step rows. An empty or null list never passes.
        /// </summary>
        private bool CheckStepStartCondition()
        {
            if (curStepInfoList_ == null || curStepInfoList_.Length <= 0)
            {
                return false;
            }

            if (!CheckStepStartSceneCondition(curStepInfoList_[0].StepStartScene))
            {
                return false;
            }

            if (!CheckStepStartEventCondition(curStepInfoList_[0].StepStartEvent))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when the UI manager or a main UI is missing. Scene types without a case
        /// also fall through to false.
        /// </summary>
        private bool CheckStepStartSceneCondition(eTutoStepStartScene _sceneType)
        {
            if (OutGameUIManager.Instance == null) return false;

            var curMainUi = OutGameUIManager.Instance.CurMainUI_;
            if (curMainUi == null) return false;

            var curSubUi = OutGameUIManager.Instance.CurSubUI_;
            var curPopUpUi = OutGameUIManager.Instance.CurPopUpUI_;
            
            bool isChangeScene = false;
            switch(_sceneType)
            {
                #region WorldMap
                case eTutoStepStartScene.Worldmap:
                    {
                        //  Main 화면이고, SubUI/PopUI 도 없는 상태
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_MainMenu 
                            && curSubUi == null && curPopUpUi == null)
                        {
                            isChangeScene = true;
                        }
                    }
                break;
                #endregion
                #region Restore Building
                // Needs the main menu, the building restore sub UI and no popup open.
                case eTutoStepStartScene.Restore_Popup:
                    {
                        //  Main 화면이고, 건설 SubUI 가 켜져 있는 상태
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_MainMenu
                            && curSubUi != null && curSubUi.GetUIType() == eOutGameSubUIType.SU_BuildingRestoreInfoPopup 
                            && curPopUpUi == null)
                        {
                            isChangeScene = true;
                        }
                    }
                    break;
                #endregion
                #region Character List
                case eTutoStepStartScene.Character_List:
                    {
                        //  캐릭터 MainUI 가 켜져있으면서, 캐릭터 리스트 UI상태 가 활성화 
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_Character
                            && curMainUi.GetComponent<muCharacter>().UiState == muCharacter.TabType.MY 
                            && curSubUi == null && curPopUpUi == null)
                        {
                            isChangeScene = true;
                        }
                    }
                break;
                #endregion
                #region Character Gacha
                case eTutoStepStartScene.Character_Gacha:
                    {
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_CharGacha 
                            && curSubUi == null && curPopUpUi == null)
                        {
                            isChangeScene = true;
                        }
                    }
                    break;
                #endregion
                #region Character Acquisition
                case eTutoStepStartScene.Character_Get_Popup:
                    {
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_Character 
                            && curSubUi != null && curSubUi.GetUIType() == eOutGameSubUIType.SU_CharacterGet
                            && curPopUpUi == null)
                        {
                            isChangeScene = true;
                        }
                    }
                    break;
                #endregion
                #region Character Info
                // Unlike the list case, this check does not look at the popup slot.
                case eTutoStepStartScene.Character_Info:
                    {
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_Character 
                            && curMainUi.GetComponent<muCharacter>().UiState == muCharacter.TabType.MY 
                            && curSubUi != null && curSubUi.GetUIType() == eOutGameSubUIType.SU_CharInfo)
                        {
                            isChangeScene = true;
                        }
                    }
                    break;
                #endregion
                #region Character Fragments
                case eTutoStepStartScene.Character_Puzzle:
                    {
                        if (curMainUi.GetUIType() == eOutGameMainUIType.MU_Character
                            && curMainUi.GetComponent<muCharacter>().UiState == muCharacter.TabType.PUZZLE 
                            && curSubUi == null && curPopUpUi == null)
                        {
                            isChangeScene = true;
                        }
                    }
                    break;
                #endregion
                #region Item Get
                // Only the popup matters here; any main or sub UI is accepted.
                case eTutoStepStartScene.ItemGet_Popup:
                    {
                        if (curPopUpUi != null && curPopUpUi.GetUIType() == eOutGamePopUpUIType.POP_ItemGet)
                        {
                            isChangeScene = true;
                        }
                    } // case eTutoStepStartScene.ItemGet_Popup:
                    break;
                #endregion
            } // switch(_sceneType)

            return isChangeScene;
        }

        /// <summary>
        /// The received id starts as None. A step whose StepStartEvent is None therefore passes as
        /// soon as its scene matches, with no broadcast needed.
        /// </summary>
        private bool CheckStepStartEventCondition(eTutoStepStartEvent _startEventId)
        {
            if (recievedStepStartEventID_ == _startEventId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates one step object per row of the current step and initializes each with its own
        /// row.
        /// </summary>
        private void StartTutorialStep()
        {
            curTutorialStepObjList_.Clear();

            for (int i = 0; i < curStepInfoList_.Length; ++i)
            {
                var stepObj = CreateTutorialStepObject();

                stepObj.Init(curStepInfoList_[i]);

                curTutorialStepObjList_.Add(stepObj);
            }
        }

        /// <summary>
        /// Cancels first so repeated calls never stack pollers. The first check runs at once, then
        /// every 0.1 seconds.
        /// </summary>
        private void StartRepeatCheckAndStartStep()
        {
            CancelInvoke("CheckAndStartStep");
            Debug.Log("StartRepeatCheckAndStartStep()");
            InvokeRepeating("CheckAndStartStep", 0f, 0.1f);
        }

        /// <summary>
        /// Only Character_Get_Popup maps to a sub UI to close; every other value leaves the UI
        /// alone.
        /// </summary>
        private void CloseUI(eTutoCloseScenes _closeUI)
        {
            var closeType = eOutGameSubUIType.None;

            switch(_closeUI)
            {
                case eTutoCloseScenes.Character_Get_Popup:
                    closeType = eOutGameSubUIType.SU_CharacterGet;
                    break;
            }
            
            if(closeType != eOutGameSubUIType.None)
            {
                OutGameUIManager.Instance.CloseSubUI(closeType);
            }
        }

        /// <summary>
        /// Ends the current step. It drops the tutorial blocker, restores time scale, closes the
        /// row's configured UI and destroys the step objects. It then loads the next step or
        /// completes the tutorial.
        /// </summary>
        public void ProcessNextStep()
        {
            Debug.Log("ProcessNextStep()");

            SetTutorialInputBlocker(false);
            Time.timeScale = 1f;

            if (curStepInfoList_[0].closeSceneInfo != eTutoCloseScenes.None)
            {
                CloseUI(curStepInfoList_[0].closeSceneInfo);
            }
            for (int i = 0; i < curTutorialStepObjList_.Count; ++i)
            {
                Destroy(curTutorialStepObjList_[i].gameObject);
            }
            curTutorialStepObjList_.Clear();
            recievedStepStartEventID_ = eTutoStepStartEvent.None;

            // Uses element 0's Step, so if the rows are step 2, the lookup is for step 3.
            int nextStep = curStepInfoList_[0].Step + 1;

            tutorial_step[] stepInfoList = null;
            // The lookup throws when no row exists, so the catch turns a missing next step into
            // null.
            try
            {
                stepInfoList = DataManager.Gettutorial_step_tuto_id_Step(curTutorialInfo_.tuto_id, nextStep);
            }
            catch
            {
                // 다음 튜토리얼이 없으면 exception 발생
            }

            bool isNextStepDataExist = stepInfoList != null && stepInfoList.Length > 0 ? true : false;

            if (isNextStepDataExist)
            {
                // Finishes early for a tutorial that was pre-progressing. For example, with a
                // matching id and pre_tuto_complete 3, moving from step 2 completes the tutorial
                // instead of loading step 3.
                if (preProgressingTutorialId_ == curTutorialInfo_.tuto_id && curTutorialInfo_.pre_tuto_complete == nextStep)
                {
                    OnTutorialComplete(true);
                }
                else
                {
                    curStepInfoList_ = stepInfoList;

                    StartRepeatCheckAndStartStep();
                }
            }
            else // No have Next Step
            {
                OnTutorialComplete(true);
            }
        }

        /// <summary>
        /// Waits by comparing Time.time with the start time, checking once per frame. A zero or
        /// negative delay invokes _onEnd at once, without the null check used after the wait.
        /// </summary>
        private IEnumerator Co_WaitAndStartStep(float _startDelay, Action _onEnd)
        {
            if (_startDelay <= 0)
            {
                _onEnd();
                yield break;
            }

            var startTime = Time.time;
            while (true)
            {
                var passedTime = (Time.time - startTime);

                if (passedTime >= _startDelay)
                {
                    break;
                }
                yield return null;
            }

            if (_onEnd != null)
            {
                _onEnd();
            }
        }

        /// <summary>
        /// Parents the new step under the tutorial UI root at local zero position and unit scale.
        /// </summary>
        private uTutorialStep CreateTutorialStepObject()
        {
            var manager = OutGameUIManager.Instance;

            var parent = manager.OutGameTutorialUiRoot_;

            var stepObj = ResourceManager.Instance.InstantiateTutorialStep();
            stepObj.transform.parent = parent;
            stepObj.transform.localPosition = Vector3.zero;
            stepObj.transform.localScale = Vector3.one;

            return stepObj;
        }

        /// <summary>
        /// Turns the general input blocker back on if it was on before the step. It then sends the
        /// clear request. The user info update, the local id reset and the state clearing all
        /// happen only in the response callback. Until that response arrives, another open is still
        /// rejected as busy.
        /// </summary>
        private void OnTutorialComplete(bool _allStepComplete)
        {
            Debug.LogFormat("OnTutorialComplete, id : {0}", curTutorialInfo_.tuto_id);

            if (isInputBlockerEnabled_)
            {
                OutGameUIManager.Instance.TurnOnInputBlocker_NoRefCount(name);
            }

            WWWRequest.Requesttutorial_clear_req(DelegateSet<cs_tutorial_clear_req_c>.ErrorNDataDel((cs_tutorial_clear_req_c __date) => {
            UserInfoManager.Instance.UserInfo.tutorialInfo_.UpdateTutorialInfo(__date.tutorial_list);
                DeleteProgressingTutorialId();

                if (_allStepComplete)
                {
                    curTutorialInfo_ = null;
                    curStepInfoList_ = null;
                }
            }), curTutorialInfo_.tuto_id, null);
        }

        /// <summary>
        /// Local key shared by the save, read and delete helpers; 0 means no tutorial is in
        /// progress.
        /// </summary>
        private void SaveProgressingTutorialId(int _tutorialID)
        {
            SaveLocalUtil.SaveValue("ProgressingTutorialId", _tutorialID);
        }

        /// <summary>
        /// Returns 0 when nothing has been saved under the key.
        /// </summary>
        private int GetProgressingTutorialId()
        {
            int progressingTutorialId = 0;
            SaveLocalUtil.GetValue("ProgressingTutorialId", out progressingTutorialId, 0);
            return progressingTutorialId;
        }

        private void DeleteProgressingTutorialId()
        {
            SaveLocalUtil.SaveValue("ProgressingTutorialId", 0);
        }

        /// <summary>
        /// Toggles the tutorial's own blocker object, separate from the reference-counted general
        /// blocker handled in CheckAndStartStep.
        /// </summary>
        private void SetTutorialInputBlocker(bool _enable)
        {
            Debug.Log("TutorialBlocker: OutGameTutorialManager.SetTutorialInputBlocker");
            OutGameUIManager.Instance.TutorialInputBlocker_.SetActive(_enable);
        }
        #endregion Internal function
    }

}
