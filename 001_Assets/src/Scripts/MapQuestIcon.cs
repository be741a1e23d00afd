/*
 * Shows one quest in the map's quest list: NPC portrait, state tag sprite and text, progress gauge
 * and a time-left label. Init fills all of these once from a QuestInfo and from the quest master
 * row looked up by quest ID. That lookup takes element [0], so it must return at least one row for
 * the quest. Clicking opens the quest sub-UI with the stored QuestInfo marked as accepted. Within
 * this class, nothing updates the gauge or timer after Init.
 */
using UnityEngine;
using EveryPang.InGame;
using System;


namespace EveryPang.OutGame
{
    public class MapQuestIcon : MonoBehaviour
    {
        [SerializeField]
        private UITexture npcIcon_;

        [SerializeField]
        private UISprite questStateTagImage_;

        [SerializeField]
        private UILabel questStateTagText_;

        /// <summary>
        /// Set by Init and read by OnClick, so a click before Init passes a null quest.
        /// </summary>
        private QuestInfo questInfo_;

        [SerializeField]
        private UISprite progressGauge_;

        /***********************************************************************************
         * 테스트용으로 해당 퀘스트 ID가 무엇인지 보고싶어서 추가한 프로퍼티
         * 아래와 같이 인스펙터창에서 퀘스트 번호를 확인할수 있으나
         * 퀘스트 ID는 private이라 확인이 불가능하기 때문에 문제가 되어 추가함.
         */
        [SerializeField]
        private int DISPLAY_QUESTID;

        [SerializeField]
        private Transform timerRoot_;

        [SerializeField]
        private UILabel timerText_;

        public void Init(QuestInfo _questInfo)
        {
            questInfo_ = _questInfo;

            // Copies the ID into a serialized field so it shows in the Inspector.
            DISPLAY_QUESTID = questInfo_.questID_;

            questStateTagImage_.spriteName = Define.GetQuestIconStateTagSpriteName(_questInfo);
            questStateTagText_.text = Define.GetQuestIconStateTagText(_questInfo);

            float progressRate = GetProgressRate(_questInfo);

            progressGauge_.fillAmount = progressRate;

            MyData.Data.MST_QUEST questTableInfo = MyData.Data.DataManager.GetMST_QUEST_id(_questInfo.questID_)[0];
            npcIcon_.mainTexture = ResourceManager.Instance.LoadQuestIconImg(questTableInfo.npc);

            // The timer root is shown only when the row's goal_time is positive. The label text is
            // set in both cases.
            if(questTableInfo.goal_time <= 0)
            {
                timerRoot_.gameObject.SetActive(false);
            }
            else
            {
                timerRoot_.gameObject.SetActive(true);
            }

            timerText_.text = GetRemainTimeText(_questInfo);
        }

        /// <summary>
        /// Picks the largest unit of the remaining time that is at least 1 and formats it as the
        /// amount followed by the localized unit name. For example, 1 day 5 hours gives 1 plus the
        /// "day" string, and 45 min 30 s gives 45 plus "minute". Under one second, or a negative
        /// span, leaves the amount at 0 and the unit empty, so the text is "0".
        /// </summary>
        string GetRemainTimeText(QuestInfo _questInfo)
        {
            TimeSpan remainTime = Util.GetRemainTimeSpan(_questInfo.endTime_);

            int remainTimeAmount = 0;
            string remainTimeText = string.Empty;

            if (remainTime.Days >= 1)
            {
                remainTimeAmount = remainTime.Days;
                remainTimeText = StringLocalUtil.GetStrTable("day");
            }
            else if (remainTime.Hours >= 1)
            {
                remainTimeAmount = remainTime.Hours;
                remainTimeText = StringLocalUtil.GetStrTable("hour");
            }
            else if (remainTime.Minutes >= 1)
            {
                remainTimeAmount = remainTime.Minutes;
                remainTimeText = StringLocalUtil.GetStrTable("minute");
            }
            else if (remainTime.Seconds >= 1)
            {
                remainTimeAmount = remainTime.Seconds;
                remainTimeText = StringLocalUtil.GetStrTable("second");
            }

            string remainTimeDisplayText = string.Format("{0}{1}", remainTimeAmount, remainTimeText);

            return remainTimeDisplayText;
        }

        public void OnClick()
        {
            // The quest sub-UI is opened in the accepted state for this icon's quest.
            QuestUIOpenOption option = new QuestUIOpenOption()
            { 
                questInfo_ = this.questInfo_,
                accepted_ = true 
            };

            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_Quest, option);
        }

        /// <summary>
        /// Progress is the received goal_vol divided by the table's goal_vol as floats, so 3 of 10
        /// gives 0.3 for the gauge fill.
        /// </summary>
        float GetProgressRate(QuestInfo _questInfo)
        {
            float amount = 0.0f;

            MyData.Data.MST_QUEST questTableInfo =
                MyData.Data.DataManager.GetMST_QUEST_id(_questInfo.questID_)[0];

            float goalVol = questTableInfo.goal_vol;

            float currentProgress = _questInfo.receivedQuestInfo_.goal_vol;

            return amount = currentProgress / goalVol;
        }
    }
}
