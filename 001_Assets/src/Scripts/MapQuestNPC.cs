/*
 * Shows or hides a quest-state mark above a map NPC: an exclamation for a new quest and a question
 * mark for one in progress. The mark is hidden when the user's quest data reports that this NPC's
 * quest was removed. The handler is attached in Awake and detached in OnDestroy.
 */
using UnityEngine;
using EveryPang.InGame;

namespace EveryPang.OutGame
{
    public class MapQuestNPC : MonoBehaviour
    {
        [SerializeField]
        private UISprite questStateImg_;

        MyData.Data.MST_QUEST questInfo_;

        void Awake()
        {
            UserInfoManager.Instance.UserInfo.questInfo_.onRemoveQuestInfo_ += OnRemoveQuestInfo;
        }

        private void OnDestroy()
        {
            // Any exception while detaching is swallowed so teardown carries on even if the
            // manager chain can't be reached.
            try
            {
                UserInfoManager.Instance.UserInfo.questInfo_.onRemoveQuestInfo_ -= OnRemoveQuestInfo;
            }
            catch { }
        }

        public void ShowNewQuestMark()
        {
            questStateImg_.gameObject.SetActive(true);
            questStateImg_.spriteName = "icon_exclamation";
        }

        public void ShowQuestProcessMark()
        {
            questStateImg_.gameObject.SetActive(true);
            questStateImg_.spriteName = "icon_questionmark";
        }

        public void HideQuestStateMark()
        {
            questStateImg_.gameObject.SetActive(false);
        }

        public void OnRemoveQuestInfo(int _questInfo)
        {
            // Compares the removed ID with the quest given to SetQuestInfo, so SetQuestInfo must
            // run before a removal event arrives.
            if(questInfo_.id == _questInfo)
            {
                HideQuestStateMark();
            }
        }

        public void SetQuestInfo(MyData.Data.MST_QUEST _quest)
        {
            questInfo_ = _quest;
        }

    }
}
