/*
 * Sets up one out-game tutorial step from a tutorial_step row. Init applies, in order, the pause,
 * screen dim, skip button, dialogue, interactive button, guide mark and arrow. The dialogue panel
 * slides in, then a coroutine types its text; isLockButton_ makes every click handler return until
 * the slide ends. When the row names a button, a copy of a scene button or building is placed
 * under btnRoot_, its click delegates are forwarded to the skip button and input blocker, and the
 * handlers end the step through OutGameTutorialManager.ProcessNextStep.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    public class uTutorialStep : MonoBehaviour
    {
        [SerializeField]
        private GameObject screenDim_;
        [SerializeField]
        private UIEventTrigger skipButton_;
        [SerializeField]
        private GameObject[] dialogueRootList_;
        [SerializeField]
        private UILabel[] dialogueText_;
        [SerializeField]
        private GameObject[] touchMarkList_;
        [SerializeField]
        private GameObject buttonGuideMark_;
        [SerializeField]
        private GameObject arrowMark_;
        /// <summary>
        /// The parent for the copied button or building; the copy's panels are sorted above the
        /// tutorial root.
        /// </summary>
        [SerializeField]
        private Transform btnRoot_;
        // 현재  튜토리얼 스텝에서 사용하는 버튼 찾는데에 반환하는 버튼
        private uTutorialButton copiedButton_ = null;
        /// <summary>
        /// A full-screen click catcher, shown only when ScreenTouchSkip is True; its onClick also
        /// receives the copied button's click delegates.
        /// </summary>
        [SerializeField]
        private UIEventTrigger inputBlocker_;

        /// <summary>
        /// Set by Init; every Check method and the typing coroutine read it, so Init must run
        /// first.
        /// </summary>
        private MyData.Data.tutorial_step stepTableInfo_;

        /// <summary>
        /// The typing coroutine handle, kept so SkipDialogueTextEffect can stop it.
        /// </summary>
        private Coroutine coDialgueTextEffect_;

        [SerializeField]
        private Collider dialogueCollider_;

        private const int TUTORIAL_UI_ROOT_SORT_ORDER = 200;

        /// <summary>
        /// The label inside the shown dialogue root. It stays null when the talk type matches none
        /// of the four cases.
        /// </summary>
        private UILabel destDialogueTextLabel_;
        /// <summary>
        /// The scene button the copy was made from; OnStepEnd reactivates it. The search loop
        /// assigns it on every iteration, so after a search with no match it holds the last button
        /// checked.
        /// </summary>
        private uTutorialButton originButton_;

        #region Bottom Side Dialouge Animation
        [SerializeField]
        private Transform dialogueStartPos_Bottom_;
        [SerializeField]
        private Transform dialogueEndtPos_Bottom_;
        #endregion
        #region Center Front Dialouge Animation
        [SerializeField]
        private Transform dialogueStartPos_Center_;
        [SerializeField]
        private Transform dialogueEndPos_Center_;
        #endregion
        [SerializeField]
        private float dialogueMoveDuration_ = 0.4f;
        [SerializeField]
        private AnimationCurve dialogueMoveCurve_;

        private bool isLockButton_ = false; // 다이얼로그 이동 중에 버튼 클릭을 막음, 코드 한줄 더 줄이려고;

        #region Unity Event
        private void Awake()
        {
        }
        #endregion

        /// <summary>
        /// The calls run in this order because CheckButtonGuideMark reads copiedButton_, which
        /// CheckGameButton sets.
        /// </summary>
        public void Init(MyData.Data.tutorial_step _stepTableInfo)
        {
            stepTableInfo_ = _stepTableInfo;

            // For example, tuto_id 3 and Step 2 give the object the name TutorialStep_3-2.
            this.name = string.Format("TutorialStep_{0}-{1}", _stepTableInfo.tuto_id, _stepTableInfo.Step);

            // pause 조정
            CheckPause();

            // screen 어둡게 하기
            CheckScreenDim();

            // skip 버튼 표시
            CheckSkipButton();

            // 대화창 표시
            CheckDialog();

            // 클릭 가능한 버튼 표시
            CheckGameButton();

            // 버튼 가이드 마크 표시
            CheckButtonGuideMark();

            // 화살표 표시
            CheckArrowMark();
        }
        private void CheckPause()
        {
            // This only ever stops time; a row whose Pause is not True leaves Time.timeScale as it
            // was.
            if (stepTableInfo_.Pause == MyData.Data.eFact.True)
            {
                Time.timeScale = 0f;
            }
        }
        private void CheckScreenDim()
        {
            // Hidden first, so any value other than True leaves the dim off, whatever state the
            // object had before.
            this.screenDim_.gameObject.SetActive(false);
            if (this.stepTableInfo_.ScenesDimCheck == MyData.Data.eFact.True)
            {
                this.screenDim_.gameObject.SetActive(true);
            }
        }
        private void CheckSkipButton()
        {
            // Always hidden, yet CheckGameButton may still add the copied button's click delegates
            // to its onClick.
            this.skipButton_.gameObject.SetActive(false);
        }
        private void CheckDialog()
        {
            dialogueCollider_.gameObject.SetActive(false);

            // -1 remains when talk_type is none of the four cases. Every root is then hidden, the
            // label stays unset, and no slide-in or typing starts.
            int idx = -1;
            switch (stepTableInfo_.talk_type)
            {
                case MyData.Data.eTutoTalkType.Center_Side:
                    idx = 0;
                    break;

                case MyData.Data.eTutoTalkType.Bottom_Side:
                    idx = 1;
                    break;

                case MyData.Data.eTutoTalkType.Center_Front:
                    idx = 2;
                    break;

                case MyData.Data.eTutoTalkType.Bottom_Front:
                    idx = 3;
                    break;
            }

            GameObject targetGameObject = null;
            for (int i = 0; i < dialogueRootList_.Length; i++)
            {
                dialogueRootList_[i].gameObject.SetActive(false);
                if (idx == i)
                {
                    targetGameObject = dialogueRootList_[i];
                    dialogueRootList_[i].gameObject.SetActive(true);
                    // dialogueText_ runs parallel to dialogueRootList_, so entry i must be the
                    // label inside root i.
                    destDialogueTextLabel_ = dialogueText_[i];
                }
            }

            // move dialogue 
            if (stepTableInfo_.talk_type == MyData.Data.eTutoTalkType.Bottom_Front ||
                stepTableInfo_.talk_type == MyData.Data.eTutoTalkType.Bottom_Side)
            {
                // Clicks stay locked while the panel slides between the bottom positions; the
                // completion callback starts typing and then unlocks.
                isLockButton_ = true;
                StartCoroutine(Util.Co_StartChangeWorldPos(targetGameObject,
                    dialogueStartPos_Bottom_.transform.position, dialogueEndtPos_Bottom_.transform.position, dialogueMoveDuration_,
                    dialogueMoveCurve_, true, () =>
                    {
                        coDialgueTextEffect_ = StartCoroutine(Co_StartDialogueTextEffect(destDialogueTextLabel_));
                        isLockButton_ = false;
                    }));
            }
            else if (stepTableInfo_.talk_type == MyData.Data.eTutoTalkType.Center_Front ||
                stepTableInfo_.talk_type == MyData.Data.eTutoTalkType.Center_Side)
            {
                // Both center talk types use the center start and end positions; otherwise this
                // matches the bottom branch.
                isLockButton_ = true;
                StartCoroutine(Util.Co_StartChangeWorldPos(targetGameObject,
                    dialogueStartPos_Center_.transform.position, dialogueEndPos_Center_.transform.position, dialogueMoveDuration_,
                    dialogueMoveCurve_, true, () =>
                    {
                        coDialgueTextEffect_ = StartCoroutine(Co_StartDialogueTextEffect(destDialogueTextLabel_));
                        isLockButton_ = false;
                    }));
            }
        }

        /// <summary>
        /// Shows the whole line at once and stops typing. Line breaks stored in the table as a
        /// backslash followed by n become real newlines, the same as in the coroutine.
        /// </summary>
        private void SkipDialogueTextEffect()
        {
            string strDialogue = StringLocalUtil.GetStrTable(this.stepTableInfo_.dialogue_id).Replace("\\n", "\n");
            // Null when typing never started, for example when the talk type matched no dialogue
            // root.
            if (coDialgueTextEffect_ != null)
            {
                StopCoroutine(coDialgueTextEffect_);
            }
            if (destDialogueTextLabel_ != null)
            {
                destDialogueTextLabel_.text = strDialogue;
            }
            dialogueCollider_.gameObject.SetActive(false);
        }

        /// <summary>
        /// Types at most one character per frame, and only after more than 0.02 s of real time has
        /// passed since the last one. At 60 fps a frame lasts about 16.7 ms, so a character appears
        /// every second frame: about 30 per second, or about 2 s for a 60-character line.
        /// </summary>
        private IEnumerator Co_StartDialogueTextEffect(UILabel _dialogueTextLabel)
        {
            _dialogueTextLabel.text = string.Empty;

            // Real time keeps typing going while CheckPause has set Time.timeScale to 0.
            float startTime = Time.realtimeSinceStartup;
            float delay = 0.02f;

            string fullString = StringLocalUtil.GetStrTable(this.stepTableInfo_.dialogue_id).Replace("\\n", "\n");

            char[] dialogue = fullString.ToCharArray();
            int curIndex = 0;

            // The dialogue collider is active only while typing runs; both ways of finishing turn
            // it off.
            dialogueCollider_.gameObject.SetActive(true);
            while (true)
            {
                if (startTime + delay < Time.realtimeSinceStartup)
                {
                    startTime = Time.realtimeSinceStartup;
                    _dialogueTextLabel.text += dialogue[curIndex];
                    ++curIndex;
                }

                // Checked after the append, so the loop leaves right after the last character is
                // written.
                if (curIndex >= dialogue.Length)
                {
                    break;
                }
                yield return null;
            }

            _dialogueTextLabel.text = fullString;
            dialogueCollider_.gameObject.SetActive(false);
            yield break;
        }
        /// <summary>
        /// arrow_position is either None, which keeps the arrow hidden, or an integer pair such as
        /// (120,-40). The brackets are stripped, the rest is split on commas, and the result
        /// becomes local position (120, -40). Non-integer parts make Convert.ToInt32 throw, and
        /// fewer than two parts throw on indexing.
        /// </summary>
        private void CheckArrowMark()
        {
            this.arrowMark_.gameObject.SetActive(false);
            if (this.stepTableInfo_.arrow_position == "None")
            {
                return;
            }

            this.arrowMark_.gameObject.SetActive(true);

            var tempSplitElement = new string[] { "," };

            var tempSplitResult = this.stepTableInfo_.arrow_position.Replace("(", string.Empty).Replace(")", string.Empty).Split(tempSplitElement, StringSplitOptions.RemoveEmptyEntries);
            var pos = new Vector2(Convert.ToInt32(tempSplitResult[0]), Convert.ToInt32(tempSplitResult[1]));

            arrowMark_.transform.localPosition = pos;
        }
        private void CheckGameButton()
        {
            // The input blocker and all touch marks show together only when ScreenTouchSkip is
            // True.
            if(stepTableInfo_.ScreenTouchSkip != MyData.Data.eFact.True)
            {
                inputBlocker_.gameObject.SetActive(false);
                for (int i = 0; i < touchMarkList_.Length; i++)
                {
                    touchMarkList_[i].gameObject.SetActive(false);
                }
            }
            else
            {
                inputBlocker_.gameObject.SetActive(true);
                for (int i = 0; i < touchMarkList_.Length; i++)
                {
                    touchMarkList_[i].gameObject.SetActive(true);
                }
            }

            // With BTNInfo None, nothing is copied and copiedButton_ stays null.
            if (stepTableInfo_.BTNInfo != MyData.Data.eTutoBTNInfo.None)
            {
                // 첫번째 맵 특수건물 가져오기
                if (stepTableInfo_.BTNInfo == MyData.Data.eTutoBTNInfo.First_Building)
                {
                    // Searches the first UIRoot, including inactive objects, and takes the first
                    // building whose restore entry already has a stage number or star count above
                    // 0.
                    var girdBuildingRootList = UIRoot.list[0].GetComponentsInChildren<uRestorableMapBuilding>(true);
                    uRestorableMapBuilding targetBuilding = null;
                    // 획득 가능한 건물 찾기
                    for (int i = 0; i < girdBuildingRootList.Length; i++)
                    {
                        var table = MyData.Data.DataManager.Getmst_village_restore_id(girdBuildingRootList[i].TableId_)[0];
                        int starCount = 0, stageNum = 0;
                        UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetAlreadyGotGoldMedalAndResource(table.id, out starCount, out stageNum);
                        bool isCheck = stageNum > 0 || starCount > 0;
                        if (isCheck)
                        {
                            targetBuilding = girdBuildingRootList[i];
                            break;
                        }
                    }

                    if (targetBuilding != null)
                    {
                        // Copies the building and adds uTutorialButton to the copy under btnRoot_.
                        // The world position is set after reparenting so the copy sits over the
                        // original, which stays visible.
                        var copyBuilding = Instantiate<uRestorableMapBuilding>(targetBuilding);
                        var newButtonComponent = copyBuilding.gameObject.AddComponent<uTutorialButton>();
                        newButtonComponent.transform.parent = btnRoot_;
                        newButtonComponent.transform.position = targetBuilding.transform.position;
                        newButtonComponent.transform.localScale = targetBuilding.transform.localScale;
                        newButtonComponent.gameObject.SetActive(true);
                        newButtonComponent.SetButtonType(MyData.Data.eTutoBTNInfo.First_Building);
                        this.copiedButton_ = newButtonComponent;
                    }
                }
                // 해당 스테이지 레벨에 해달하는 보상을 받을 수 있는 건물 얻기
                else if (stepTableInfo_.BTNInfo == MyData.Data.eTutoBTNInfo.NeedScore_Building)
                {
                    var restorableBuildingRootList = UIRoot.list[0].GetComponentsInChildren<uRestorableMapBuilding>(true);

                    uRestorableMapBuilding targetBuilding = null;
                    // 획득 가능한 건물 찾기
                    for (int i = 0; i < restorableBuildingRootList.Length; i++)
                    {
                        var table = MyData.Data.DataManager.Getmst_village_restore_id(restorableBuildingRootList[i].TableId_)[0];
                        int starCount = 0, stageNum = 0;
                        UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetAlreadyGotGoldMedalAndResource(table.id, out starCount, out stageNum);
                        // For example, with need_stage_num 10, a stageNum of 12 and a starCount of
                        // 5 qualify, while a starCount of 10 does not.
                        bool isCheck = stageNum >= table.need_stage_num && starCount < table.need_stage_num;
                        if (isCheck)
                        {
                            targetBuilding = restorableBuildingRootList[i];
                            break;
                        }
                    }

                    if (targetBuilding != null)
                    {
                        var copyBuilding = Instantiate<uRestorableMapBuilding>(targetBuilding);
                        var newButtonComponent = copyBuilding.gameObject.AddComponent<uTutorialButton>();
                        newButtonComponent.transform.parent = btnRoot_;
                        newButtonComponent.transform.position = targetBuilding.transform.position;
                        newButtonComponent.transform.localScale = targetBuilding.transform.localScale;
                        newButtonComponent.gameObject.SetActive(true);
                        newButtonComponent.SetButtonType(MyData.Data.eTutoBTNInfo.NeedScore_Building);
                        this.copiedButton_ = newButtonComponent;
                    }
                }
                else
                {
                    // The first uTutorialButton whose ButtonType_ equals BTNInfo is cloned under
                    // btnRoot_ and placed over the original.
                    var gameButtonList = UIRoot.list[0].GetComponentsInChildren<uTutorialButton>(true);
                    for (int i = 0; i < gameButtonList.Length; i++)
                    {
                        originButton_ = gameButtonList[i];
                        if (stepTableInfo_.BTNInfo == originButton_.ButtonType_)
                        {
                            // 튜토리얼 스텝에 필요한 버튼 복제
                            var newObj = NGUITools.AddChild(btnRoot_.gameObject, originButton_.gameObject);
                            var gameButton = newObj.GetComponent<uTutorialButton>();
                            if (gameButton == null)
                            {
                                Debug.LogFormat("CheckGameButton() - failed : 튜토리얼 버튼을 찾을 수 없음, type : {0}", originButton_.ButtonType_);
                            }
                            gameButton.transform.position = originButton_.transform.position;
                            gameButton.transform.localScale = originButton_.transform.localScale;
                            gameButton.gameObject.SetActive(true);

                            this.copiedButton_ = gameButton;
                            // Hidden so only the copy shows; OnStepEnd turns it back on.
                            originButton_.gameObject.SetActive(false);
                            break;
                        }
                    }
                }
                
                if (copiedButton_ != null) // 튜토리얼에서 필요한 버튼을 조작 가능하도록
                {
                    // Uses the same (x,y) integer format as arrow_position. Unless it is None,
                    // this local position under btnRoot_ replaces the copied world position.
                    if (stepTableInfo_.BTN_Position != "None")
                    {
                        var tempSplitElement = new string[] { "," };

                        var tempSplitResult = this.stepTableInfo_.BTN_Position.Replace("(", string.Empty).Replace(")", string.Empty).Split(tempSplitElement, StringSplitOptions.RemoveEmptyEntries);
                        var pos = new Vector2(Convert.ToInt32(tempSplitResult[0]), Convert.ToInt32(tempSplitResult[1]));
                        copiedButton_.transform.localPosition = pos;
                    }

                    // 복제된 버튼 컴포넌트를 찾아낸다.
                    var colliders = copiedButton_.GetComponentsInChildren<Collider>();
                    // GetComponentInChildren returns the first active collider, checking the copy
                    // itself before its children. Every other collider found is disabled, so only
                    // this one takes clicks.
                    var largestCollider = copiedButton_.GetComponentInChildren<Collider>();
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        if (colliders[i] != largestCollider)
                        {
                            colliders[i].GetComponent<Collider>().enabled = false;
                        }
                    }
                    var panels = copiedButton_.GetComponentsInChildren<UIPanel>();
                    for (int i = 0; i < panels.Length; i++)
                    {
                        var panel = panels[i];
                        // For example, three panels get sorting orders 201, 202 and 203, in
                        // hierarchy order.
                        panel.sortingOrder = TUTORIAL_UI_ROOT_SORT_ORDER + (i + 1); // 0은 튜토리얼 모든 터치를 담당하는 루트 패널이다.
                    }
                    // The copy stays visible but cannot be clicked, so the step advances only
                    // through the skip or blocker handlers.
                    if (stepTableInfo_.BTNunactive == MyData.Data.eFact.True)
                    {
                        if (largestCollider != null)
                        {
                            largestCollider.enabled = false;
                        }
                    }
                    else
                    {
                        var eventTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(largestCollider.gameObject);

                        // Copies the button's current click delegates, so tapping the skip button
                        // or the blocker also runs the button's own action.
                        skipButton_.onClick.AddRange(eventTrigger.onClick);
                        inputBlocker_.onClick.AddRange(eventTrigger.onClick);

                        // 만약을 대비해 UIToggle 컴포넌트가 있는 케이스도 추가한다.
                        try
                        {
                            // Without a UIToggle, the as-cast gives null and .onChange throws; the
                            // empty catch swallows that.
                            List<EventDelegate> events = (copiedButton_.GetComponent<UIToggle>() as UIToggle).onChange;
                            skipButton_.onClick.AddRange(events);
                            inputBlocker_.onClick.AddRange(events);
                        }
                        catch
                        {
                        }
                        // Added after the copies above, so only a direct click on the button
                        // reaches it. oneShot removes it after its first run, and it is bound by
                        // method name, so renaming OnClickCopiedTutorialButton breaks it.
                        eventTrigger.onClick.Add(new EventDelegate() { target = this, oneShot = true, methodName = "OnClickCopiedTutorialButton" });
                    }
                }
            }
        }
        /// <summary>
        /// With BTNGuide True the mark shows even when no button was copied; it then only logs and
        /// keeps its current position.
        /// </summary>
        private void CheckButtonGuideMark()
        {
            buttonGuideMark_.gameObject.SetActive(false);
            if (stepTableInfo_.BTNGuide == MyData.Data.eFact.True)
            {
                buttonGuideMark_.gameObject.SetActive(true);
                if (copiedButton_ == null)
                {
                    Debug.LogFormat("copiedButton_ is null : {0} 타입 버튼이 씬에 세팅되어있지 않음, tutorial id : {1}, step : {2}", stepTableInfo_.BTNInfo.ToString(), stepTableInfo_.tuto_id, stepTableInfo_.Step);
                    return;
                }
                this.buttonGuideMark_.transform.position = copiedButton_.transform.position;
            }
        }
        private void OnStepEnd()
        {
            if (originButton_ != null)
            {
                originButton_.gameObject.SetActive(true);
            }
        }

        #region UI Event
        public void OnClickSkipButton()
        {
            if (isLockButton_)
            {
                return;
            }

            // Simulates the click: OnClick is sent to every component on the copy's GameObject,
            // and a UIButton, if present, is shown pressed; a missing UIButton throws and is
            // ignored.
            if (copiedButton_ != null)
            {
                copiedButton_.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                try
                {
                    copiedButton_.GetComponent<UIButton>().SetState(UIButtonColor.State.Pressed, true);
                }
                catch { }
            }
            OnStepEnd();
            OutGameTutorialManager.Instance.ProcessNextStep();
        }
        // 블로커는 씬에 배치된 Bottom, Side, CombineGuide 계열의 튜토리얼에서 사용
        public void OnClickInputBlocker()
        {
            if (isLockButton_)
            {
                return;
            }
            // 이미 블로커에서 막았으므로 특별히 버틀햇을때 처럼 있을 필요가 없이 넘어가게 한다.
            OnClickSkipButton();
        }
        /// <summary>
        /// Bound by name in CheckGameButton after the button's own handlers, so unlike
        /// OnClickSkipButton it sends no OnClick before ending the step.
        /// </summary>
        private void OnClickCopiedTutorialButton()
        {
            if (isLockButton_)
            {
                return;
            }
            OnStepEnd();
            OutGameTutorialManager.Instance.ProcessNextStep();
        }
        /// <summary>
        /// Blocked during the slide-in, before typing has begun.
        /// </summary>
        public void OnClickDialogueSkipButton()
        {
            if (isLockButton_)
            {
                return;
            }
            SkipDialogueTextEffect();
        }

        #endregion
    }
}
