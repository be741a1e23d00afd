/*
 * Shows one quest from the player's quest list. QuestProgressUISetting.Init fills the title,
 * story, goal progress, reward, NPC model, action buttons and remaining time from the quest's
 * master row and the player's QuestInfo. The quest arrives in a QuestUIOpenOption passed to
 * OnOpened and kept in openOption_, which the button handlers and OnClosed read later. Going to a
 * stage closes this screen and opens stage ready when the stage is allowed. Claiming a reward
 * sends a request whose reply updates player data and reopens this screen with the quest marked
 * Rewarded.
 */
using UnityEngine;
using EveryPang.StringTable;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class suQuest : uOutGameSubUIBase
    {
        [SerializeField]
        private uTweenStarter tweenStarter_;

        [SerializeField]
        private QuestUISetting questUISetting_;
        
        [System.Serializable]
        public class QuestUISetting
        {
            public QuestProgressUISetting progressUISettig_;           
        }

        /// <summary>
        /// A serialized group of widget references for the progress view. It also keeps the spawned
        /// NPC model between calls to Init.
        /// </summary>
        [System.Serializable]
        public class QuestProgressUISetting
        {
            public GameObject ui_;
            [Space(10)]
            public UILabel questTitle;
            public UILabel story_;
            [Space]
            public UISprite goalTypeIcon_;
            public UILabel goalValue_;
            public UILabel goalDesc_;
            [Space]
            public UISprite reward1Icon_;
            public UILabel reward1Value_;
            [Space]
            public GameObject confirmButton_;
            public GameObject goStageButton_;
            public GameObject recieveRewardButton_;
            [Space]
            public GameObject remainTimeRoot_;            
            public UILabel remainTimeText_;
            public GameObject timeAlmostEndMark_;
            [Space]
            public Transform charRoot;

            private GameObject loadedCharObj_;

            /// <summary>
            /// The master data lookup takes the first row for questID, so the id must have at least
            /// one row; an empty result throws.
            /// </summary>
            public void Init(QuestInfo _questInfo, bool _newAccepted = false)
            {
                int questID = _questInfo.questID_;
                
                MyData.Data.MST_QUEST mst_Quest = MyData.Data.DataManager.GetMST_QUEST_id(questID)[0];

                // The same row is looked up again, and its move field decides whether the go-stage
                // button can appear.
                MyData.Data.MST_QUEST movemst_Quest = MyData.Data.DataManager.GetMST_QUEST_id(_questInfo.questID_)[0];


                int npcId = mst_Quest.npc;
                string npcDisplay = string.Empty;

                // The model is loaded before the id check, so an npc of 0 still loads a model with
                // that id, while the displayed name falls back to the "quest_npc" text.
                LoadQuestNpcSpine(npcId);
                if(npcId > 0)
                {
                    string npcNameStrKey = MyData.Data.DataManager.Getmst_character(npcId).char_name_id;
                    npcDisplay = StringLocalUtil.GetStrTable(npcNameStrKey);
                }
                else
                {
                    npcDisplay = StringLocalUtil.GetStrTable("quest_npc");
                }

                // story
                string storyStrKey = mst_Quest.quest_story;
                questTitle.text = StringLocalUtil.GetStrTable(mst_Quest.quest_title);
                string format = StringLocalUtil.GetStrTable(storyStrKey);
                // The story format receives the NPC name as {0}, goal_val as {1} and goal_vol as
                // {2}.
                story_.text = string.Format(format, npcDisplay, mst_Quest.goal_val, mst_Quest.goal_vol);

                // goal
                goalTypeIcon_.spriteName = Define.GetQuestGoalIconSpriteName(mst_Quest);
                
                int curValue = _questInfo.receivedQuestInfo_.goal_vol;
                int goalValue = mst_Quest.goal_vol;
                // Progress reads as current over target; for example, a received goal_vol of 3
                // against a master goal_vol of 10 shows "3/10".
                goalValue_.text = string.Format("{0}/{1}", curValue, goalValue);
                goalDesc_.text = Define.GetQuestGoalDesc(mst_Quest);

                // reward
                reward1Icon_.spriteName = Define.GetGoodsSpriteName(mst_Quest.goods_type, mst_Quest.goods_price, mst_Quest.goods_vol);
                string goodsName = StringLocalUtil.GetStrTable(mst_Quest.goods_type.ToString());
                // N0 groups thousands in the current culture, so 1500 becomes "1,500" where the
                // comma is the group separator, shown after the goods name.
                reward1Value_.text = string.Format("{0} +{1}", goodsName, mst_Quest.goods_vol.ToString("N0"));

                // In the Play state, a quest with a move stage shows the go-stage button unless it
                // was just accepted and is still in DicNewQuestInfo_, in which case confirm shows.
                // Without a move stage, confirm shows. The Complete state shows only the reward
                // button, and any other state leaves all three buttons as they were.
                if (_questInfo.questState_ == ServerDefine.QuestState.Play) {
                    if (movemst_Quest.move != 0) {
                        if (_newAccepted && UserInfoManager.Instance.UserInfo.questInfo_.DicNewQuestInfo_.ContainsKey(_questInfo.questID_)) {
                            goStageButton_.SetActive(false);
                            confirmButton_.SetActive(true);
                        } else {
                            goStageButton_.SetActive(true);
                            confirmButton_.SetActive(false);
                        }

                    } else {
                        goStageButton_.SetActive(false);
                        confirmButton_.SetActive(true);
                    }
                    recieveRewardButton_.gameObject.SetActive(false);                    
                }
                else if (_questInfo.questState_ == ServerDefine.QuestState.Complete)
                {
                    confirmButton_.SetActive(false);
                    goStageButton_.SetActive(false);
                    recieveRewardButton_.gameObject.SetActive(true);
                }

                // The timer shows only for quests whose goal_time is above 0. The warning mark
                // appears when the remaining span's Hours component is below 1.
                if(mst_Quest.goal_time > 0) {
                    remainTimeRoot_.SetActive(true);
                    var remainTimeSpan = Util.GetRemainTimeSpan(_questInfo.endTime_);
                    if(remainTimeSpan.Hours < 1)
                    {
                        timeAlmostEndMark_.SetActive(true);
                    }
                    else
                    {
                        timeAlmostEndMark_.SetActive(false);
                    }
                    remainTimeText_.text = GetRemainTimeText(remainTimeSpan);
                }
                else
                {
                    remainTimeRoot_.SetActive(false);
                    timeAlmostEndMark_.SetActive(false);
                }
            }

            /// <summary>
            /// Any model from an earlier Init is destroyed first, so only one stays under charRoot.
            /// The new one is parented with local position zero and scale one, and
            /// NGUITools.SetLayer gives it and its children charRoot's layer.
            /// </summary>
            void LoadQuestNpcSpine(int _npcId)
            {
                if(loadedCharObj_ != null)
                {
                    Destroy(loadedCharObj_);
                }

                loadedCharObj_ = ResourceManager.Instance.InstantiateSpin(_npcId, 110, "UI");
                loadedCharObj_.transform.SetParent(charRoot);
                loadedCharObj_.transform.localPosition = Vector3.zero;
                loadedCharObj_.transform.localScale = Vector3.one;
                NGUITools.SetLayer(loadedCharObj_, charRoot.gameObject.layer);
            }

            /// <summary>
            /// A span of a day or more shows whole days only. Under a day, it shows hours, minutes
            /// and seconds as two-digit parts, so 5 h 7 min 9 s gives "05:07:09". The [ff00ff] and
            /// [-] pair is NGUI colour markup around the value.
            /// </summary>
            string GetRemainTimeText(System.TimeSpan _remainTimeSpan)
            {
                string remainTimeText = string.Empty;
                if(_remainTimeSpan.Days >= 1)
                {
                    remainTimeText = string.Format("[ff00ff]{0}일[-] 후 종료 예정", _remainTimeSpan.Days);
                }
                else
                {
                    remainTimeText = string.Format(
                        "[ff00ff]{0}:{1}:{2}[-] 후 종료 예정",
                        _remainTimeSpan.Hours.ToString("00"),
                        _remainTimeSpan.Minutes.ToString("00"),
                        _remainTimeSpan.Seconds.ToString("00"));
                }

                return remainTimeText;
            }
        }

        /// <summary>
        /// Set by Init and read by the button handlers and OnClosed; it carries the quest and the
        /// close callback.
        /// </summary>
        private QuestUIOpenOption openOption_;

        public override eOutGameSubUIType GetUIType()
        {
            return eOutGameSubUIType.SU_Quest;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
	        base.OnOpened(_optionBase);

            Init(_optionBase as QuestUIOpenOption);
        }

        /// <summary>
        /// Runs the caller's onClose_ after the base close. Any exception, including one from a
        /// missing option or callback, is swallowed.
        /// </summary>
        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
	        base.OnClosed(_optionBase);

            try {
                openOption_.onClose_();
            } catch {

            }
        }

        /// <summary>
        /// CloseSubUI is called right away and again from the tween's completion callback.
        /// </summary>
        public override void OnClickClose()
        {
            base.OnClickClose();

            tweenStarter_.PlayForward("close", () => 
            {
                OutGameUIManager.Instance.CloseSubUI(this);
            });

            OutGameUIManager.Instance.CloseSubUI(this);
        }

        public void Init(QuestUIOpenOption _option)
        {
            openOption_ = _option;
            ShowQuestProgressUI();
        }

        void ShowQuestProgressUI(bool _newAccepted = false)
        {
            questUISetting_.progressUISettig_.ui_.SetActive(true);
            questUISetting_.progressUISettig_.Init(openOption_.questInfo_, _newAccepted);
        }

        /// <summary>
        /// This screen closes before the checks run. A quest without a move stage (move 0), or with
        /// a stage past lastOpenedStageID_, only logs after the screen has closed.
        /// </summary>
        public void OnClick_QuestProgress_GoStage()
        {
            OutGameUIManager.Instance.CloseSubUI(GetUIType());

            MyData.Data.MST_QUEST questInfo = MyData.Data.DataManager.GetMST_QUEST_id(openOption_.questInfo_.questID_)[0];
            int stageID = questInfo.move;

            if(stageID == 0)
            {
                Debug.LogFormat("Error:OnClick_QuestProgress_GoStage() - 바로가기 가능한 퀘스트가 아님, 요청 id : {0}", stageID);
                return;
            }

            if(stageID > UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
            {
                Debug.LogFormat("Error:OnClick_QuestProgress_GoStage() - 플레이 가능한 스테이지 아이디가 아님, 요청 id : {0}, 플레이 가능한 최대 스테이지 id: {1}", stageID, UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_);
                return;
            }

            StageManager.Instance.CurSelectedStageID_ = stageID;
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_StageReady);
        }

        /// <summary>
        /// Only the reply's data callback acts. It applies the reward, marks the quest Rewarded and
        /// reopens this screen with the same option; Init then leaves the buttons as they were,
        /// since it sets them only for Play and Complete. It then replaces the old quest entry with
        /// the reply's quest_info, updates the puzzle pieces and rebuilds the main menu quest
        /// icons.
        /// </summary>
        public void OnClick_QuestProgress_RecieveReward()
        {
            var dataCallBack = DelegateSet<cs_quest_reward_c>.ErrorNDataDel((cs_quest_reward_c __questReward) => {

                UserInfoManager.Instance.OnRecieveQuestReward(__questReward);
                
                openOption_.questInfo_.questState_ = ServerDefine.QuestState.Rewarded;
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_Quest, openOption_);
                	
                UserInfoManager.Instance.UserInfo.questInfo_.RemoveQuestInfo(__questReward.req_quest_idx);
                UserInfoManager.Instance.UserInfo.questInfo_.AddOrUpdateQuestInfo(__questReward.quest_info);
                UserInfoManager.Instance.UserInfo.characterPuzzleInfo.UpdatePuzzleInfos(__questReward.char_piece, __questReward.char_piece_idx);
                	
                muMainMenu.Instance.InitQuestIconList();
            });		

            WWWRequest.Requestquest_reward(dataCallBack, openOption_.questInfo_.questID_);	
        }        
    }

    /// <summary>
    /// Carries the quest to show and the callback that runs when the quest screen closes.
    /// </summary>
    public class QuestUIOpenOption : OutGameUIOptionBase
    {
        public QuestInfo questInfo_;
        public bool accepted_;

        public System.Action onClose_;
    }
}
