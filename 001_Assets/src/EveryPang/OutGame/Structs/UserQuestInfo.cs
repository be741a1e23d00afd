/*
 * Holds the player's active quests keyed by quest id, plus a second table of quests that arrived
 * after the initial load. InitQuestInfo replaces the active set, and AddOrUpdateQuestInfo merges
 * later server data into it. RemoveQuestInfo drops a quest from both tables and then calls
 * onRemoveQuestInfo_. CheckTimeEnd expires timed quests against deadlines that QuestInfo computes
 * from the server's end_date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EveryPang.OutGame
{
    public class UserQuestInfo
    {
        public delegate void EventRemoveQuestInfo( int _questID );
        public EventRemoveQuestInfo onRemoveQuestInfo_;
        #region 레지스트리 등록용 key값
        private const string Key_QuestIDList = "UserQuestList";
        #endregion
        private Dictionary<int, QuestInfo> dicUserQuestInfo_ = new Dictionary<int, QuestInfo>();//유저의 진행중인 퀘스트 목록. 퀘스트 아이디, 퀘스트 정보
        private Dictionary<int, QuestInfo> dicNewQuestInfo_ = new Dictionary<int, QuestInfo>(); //신규로 받은 퀘스트. 방치형에서는 첫 접속 때 사용

        public Dictionary<int, QuestInfo> DicUserQuestInfo_ {
            get { return dicUserQuestInfo_; }
        }

        public bool IsUserQuest(int _questID) {
            return dicUserQuestInfo_.ContainsKey(_questID);
        }

        /// <summary>
        /// Leaves the new-quest table as it is, and a repeated quest_idx in the input makes
        /// Dictionary.Add throw.
        /// </summary>
        public void InitQuestInfo(quest_info[] questdata) {
            dicUserQuestInfo_.Clear();

            for (int i = 0, max = questdata.Length; i < max; i++) {
                quest_info data = questdata[i];
                MyData.Data.MST_QUEST mstQuest = MyData.Data.DataManager.GetMST_QUEST_id(data.quest_idx)[0];

                dicUserQuestInfo_.Add(questdata[i].quest_idx, new QuestInfo(questdata[i]));
            }
        }

        public void AddOrUpdateQuestInfo(quest_info[] questdata) {
            if (questdata == null || questdata.Length <= 0) {
                return;
            }

            for (int i = 0; i < questdata.Length; i++) {
                quest_info questInfo = questdata[i];

                // Quests already held are updated in place on the same QuestInfo object, so an
                // entry that is also in the new-quest table sees the change.
                if (dicUserQuestInfo_.ContainsKey(questInfo.quest_idx) == false) {
                    AddQuestInfo(questInfo);
                }
                else {
                    UpdateQuestInfo(questInfo);
                }
            }
        }

        private void UpdateQuestInfo(quest_info _questdata) {
            if(dicUserQuestInfo_.ContainsKey(_questdata.quest_idx) == false) {
                return;
            }
            dicUserQuestInfo_[_questdata.quest_idx].UpdateInfo(_questdata);
        }

        private void AddQuestInfo(quest_info _questdata) {
            MyData.Data.MST_QUEST mstQuest = MyData.Data.DataManager.GetMST_QUEST_id(_questdata.quest_idx)[0];

            QuestInfo questInfo = new QuestInfo(_questdata);
            dicUserQuestInfo_.Add(_questdata.quest_idx, questInfo);
            // The indexer overwrites any existing entry instead of throwing.
            dicNewQuestInfo_[_questdata.quest_idx] = questInfo;
        }

        public void RemoveQuestInfo(int _questID) {
            if (dicUserQuestInfo_.ContainsKey(_questID)) {
                dicUserQuestInfo_.Remove(_questID);
            }
            if (dicNewQuestInfo_.ContainsKey(_questID)) {
                dicNewQuestInfo_.Remove(_questID);
            }

            // The callback fires even when the id was in neither table.
            if(onRemoveQuestInfo_ != null) {
                onRemoveQuestInfo_(_questID);
            }
        }

        #region 신규 업적
        public Dictionary<int, QuestInfo> DicNewQuestInfo_ {
            get { return dicNewQuestInfo_; }
        }
        #endregion

        #region 퀘스트 시간 처리
        private Action<QuestInfo> onQuestTimeEnd_;

        public void RegisterListener_QuestTimeEnd(Action<QuestInfo> _listener) {
            // Removing first keeps a single subscription when the same listener registers twice.
            onQuestTimeEnd_ -= _listener;
            onQuestTimeEnd_ += _listener;
        }
        public void RemoveListener_QuestTimeEnd(Action<QuestInfo> _listener) {
            onQuestTimeEnd_ -= _listener;
        }

        public void CheckTimeEnd() {
            // Iterates over a copy, because removing from the dictionary while enumerating its
            // Values would throw.
            List<QuestInfo> questList = dicUserQuestInfo_.Values.ToList();

            foreach (var item in questList) {
                
                // Quests with an end_date of 0 are skipped here and never expire, and rewarded
                // quests are skipped too.
                if (item.receivedQuestInfo_.end_date == 0) {
                    continue;
                }
                if(item.questState_ == ServerDefine.QuestState.Rewarded) {
                    continue;
                }
                if(Util.GetRemainTimeSpan(item.endTime_).TotalMilliseconds <= 0) {
                    // Expiry removes the quest from the active table only. The new-quest table and
                    // onRemoveQuestInfo_ are left untouched, and listeners receive the QuestInfo
                    // itself.
                    dicUserQuestInfo_.Remove(item.questID_);
                    if (onQuestTimeEnd_ != null) {
                        onQuestTimeEnd_(item);
                    }
                }
            }
        }

        #endregion //퀘스트 시간 처리
    }

    /// <summary>
    /// 퀘스트 관련 정보. PushNotification 스케줄러에서 활용중
    /// </summary>
    public class QuestInfo
    {
        /// <summary>
        /// UserQuestInfo_의 dicUserQuestInfo_에 Key값으로 사용됨.
        /// </summary>
        public int questID_;
        /// <summary>
        /// 서버에서 내려준 원본 데이터
        /// </summary>
        public quest_info receivedQuestInfo_;
        /// <summary>
        /// Deadline in Time.realtimeSinceStartup seconds, set by UpdateInfo.
        /// </summary>
        public float endTime_;
        /// <summary>
        /// 서버 기준으로 퀘스트 변수 세팅을 해줘야함. 클라이언트 코딩 시점에서 서버에서 이를 온전히 구현하지 못했으돼
        /// 계약 프로젝트로 일단 넘어간 케이스. 클라이언트에서 필요하면 정제해서 사용하는게 끝진단 방식이라고 봄
        /// </summary>
        public ServerDefine.QuestState questState_ = ServerDefine.QuestState.None;
        /// <summary>
        /// 서버기준으로 퀘스트 변수 세팅을 해줘야함. 클라이언트 코딩 시점에서 서버에서 이를 온전히 구현하지 못했으돼
        /// 계약 프로젝트로 일단 넘어간 케이스. 클라이언트에서 필요하면 정제해서 사용하는게 끝진단 방식이라고 봄
        /// </summary>
        public ServerDefine.QuestType questType_ = ServerDefine.QuestType.None;
        
        public QuestInfo() {
        }
        public QuestInfo(quest_info data) {
            UpdateInfo(data);
        }
        /// <summary>
        /// Every update recomputes the deadline from the current time, e.g. realtimeSinceStartup
        /// 100 and end_date 3600 give endTime_ 3700. State and type are direct casts of the server
        /// ints.
        /// </summary>
        public void UpdateInfo(quest_info data) {
            questID_ = data.quest_idx;
            receivedQuestInfo_ = data;
            questState_ = (ServerDefine.QuestState)data.state;
            questType_ = (ServerDefine.QuestType)data.quest_type;
            endTime_ = UnityEngine.Time.realtimeSinceStartup + data.end_date;
        }
    }
}
