/*
 * Builds and runs the collapsible quest list on the map. It keeps one MapQuestIcon per entry in
 * the user's quest dictionary, held in a dictionary by quest ID so one entry can be removed when
 * that quest's time ends. Awake subscribes to the quest-time-end notice and OnDestroy
 * unsubscribes. OnEnable always collapses the panel, and the size button toggles between the
 * expanded and reduced heights. After every change to children or size, the scroll view is reset
 * and the grid is enabled again so it repositions its children.
 */
using UnityEngine;
using System.Collections.Generic;
using MyData.Data;
using EveryPang.InGame;

namespace EveryPang.OutGame
{
    public class MapQuestList : MonoBehaviour
    {
        [SerializeField]
        private UISprite scrollViewBG_;

        [SerializeField]
        private UIScrollView scrollView_;

        [SerializeField]
        private UIGrid questElementRootGrid_;

        [SerializeField]
        private GameObject questListSizeChangeButton_;

        [SerializeField]
        private UISprite questListSizeChangeButtonImage_;

        [SerializeField]
        private UILabel questCountLabel_;

        /// <summary>
        /// Flipped only by the size-change button. OnEnable collapses the panel without resetting
        /// this flag.
        /// </summary>
        bool isExpanded_ = false;

        Dictionary<int, MapQuestIcon> questElementDic_ = new Dictionary<int, MapQuestIcon>();

        public void Awake()
        {
            UserInfoManager.Instance.UserInfo.questInfo_.RegisterListener_QuestTimeEnd(OnQuestTimeEnd);
        }

        public void OnDestroy()
        {
            if(UserInfoManager.Instance != null)
                UserInfoManager.Instance.UserInfo.questInfo_.RemoveListener_QuestTimeEnd(OnQuestTimeEnd);
        }

        /// <summary>
        /// The quest's icon must be in the dictionary; a missing key throws KeyNotFoundException.
        /// After removal, the scroll view reset and grid re-enable close the gap.
        /// </summary>
        void OnQuestTimeEnd(QuestInfo _questInfo)
        {
            GameObject.Destroy(questElementDic_[_questInfo.questID_].gameObject);
            questElementDic_.Remove(_questInfo.questID_);
            scrollView_.ResetPosition();
            questElementRootGrid_.enabled = true;
        }

        public void OnEnable()
        {
            ReduceQuestPanelSize();
        }

        public void InitQuestIconList()
        {
            //이전에 초기화 한 아이콘 리스트가 존재하는지 체크하여 파괴한다.
            if (questElementDic_ != null && questElementDic_.Count > 0)
            {
                // Icons are destroyed through their GameObjects, and the dictionary is cleared
                // right after, so no stale references remain.
                foreach (MapQuestIcon questIcon in questElementDic_.Values)
                {
                    GameObject.Destroy(questIcon.gameObject);
                }
            }

            //생성되어 있던 모든 퀘스트 아이콘을 파괴한 후 Dictionary객체를 초기화한다.
            questElementDic_.Clear();

            //퀘스트 리스트 UI에 아이콘을 뿌려줄 참조할 데이타를 불러온다.
            Dictionary<int, QuestInfo> questTableInfoList =
                UserInfoManager.Instance.UserInfo.questInfo_.DicUserQuestInfo_;

            //퀘스트 테이블에 있는 퀘스트 데이타의 수만큼 루프를 돌린다.
            foreach (QuestInfo questInfo in questTableInfoList.Values)
            {
                /*생성할 때마다 리소스 매니져를 통해서 프리팹을 읽어버리면 엄청난 메모리를 낭비하게 되므로
                 * 미리 퀘스트 UI아이콘을 리소스 매니져를 통해 캐싱해둔다.
                 */
                MapQuestIcon sourceIcon = ResourceManager.Instance.LoadMapQuestIcon();
                // Setting transform.parent keeps the world transform, so local scale and position
                // are reset afterwards and the grid then places the icon.
                MapQuestIcon newIconUIObject = GameObject.Instantiate(sourceIcon);
                newIconUIObject.transform.parent = questElementRootGrid_.transform;
                newIconUIObject.transform.localScale = Vector3.one;
                newIconUIObject.transform.localPosition = Vector3.zero;

                newIconUIObject.Init(questInfo);
                questElementDic_.Add(questInfo.questID_, newIconUIObject);
            }

            scrollView_.ResetPosition();
            questElementRootGrid_.enabled = true;

            // The count shown is the size of the user's quest dictionary, which is also the number
            // of icons built.
            questCountLabel_.text = questTableInfoList.Count.ToString();
        }

        public void ExpandQuestPanelSize()
        {
            // The expanded height of 580 puts the button at y -605, and the reduced height of 140
            // puts it at -165. Both keep the button 25 units below the background.
            SetScrollViewHeight(580);

            questListSizeChangeButton_.transform.localPosition = new Vector2(questListSizeChangeButton_.transform.localPosition.x, -605f);
            questListSizeChangeButtonImage_.spriteName = "btn_130_up";

            scrollView_.ResetPosition();
            questElementRootGrid_.enabled = true;
        }

        public void ReduceQuestPanelSize()
        {
            SetScrollViewHeight(140);

            questListSizeChangeButton_.transform.localPosition = new Vector2(questListSizeChangeButton_.transform.localPosition.x, -165f);
            questListSizeChangeButtonImage_.spriteName = "btn_130_down";
            scrollView_.ResetPosition();
            questElementRootGrid_.enabled = true;
        }

        /// <summary>
        /// Only the background sprite's height changes; the scroll view's clipping is not touched
        /// here.
        /// </summary>
        void SetScrollViewHeight(int _height)
        {
            scrollViewBG_.height = _height;
        }

        public void OnClickQuestListSizeChangeButton()
        {
            if(isExpanded_ != true)
            {
                isExpanded_ = true;
                ExpandQuestPanelSize();
            }
            else
            {
                isExpanded_ = false;
                ReduceQuestPanelSize();   
            }
        }
    
    }
}
