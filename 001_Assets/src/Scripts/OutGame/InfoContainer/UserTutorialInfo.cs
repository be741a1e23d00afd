/*
 * Stores tutorial progress received from the server, keyed by tutorial id, and answers whether a
 * given tutorial is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Name : TutorialInfo
    /// Desc : 각종 튜토리얼 정보를 저장하는 컨테이너
    /// </summary>
    public class TutorialInfo
    {
        public bool isTotalTutorialCleared_;
        public int lastCompleteTutorialId_;
        private Dictionary<int, tutorial_list> dicTutorialInfo_ = new Dictionary<int,tutorial_list>();

        public TutorialInfo()
        {

        }

        /// <summary>
        /// A later entry with the same tuto_id replaces an earlier one, and ids not in the array
        /// keep their stored entry. The placeholder added for a new id is replaced on the next
        /// line. A null array throws.
        /// </summary>
        public void UpdateTutorialInfo(tutorial_list[] _tutorialInfoList)
        {
            for (int i = 0; i < _tutorialInfoList.Length; ++i)
            {
                tutorial_list tutorialInfo = _tutorialInfoList[i];

                if (dicTutorialInfo_.ContainsKey(tutorialInfo.tuto_id) == false)
                {
                    dicTutorialInfo_.Add(tutorialInfo.tuto_id, new tutorial_list());
                }

                dicTutorialInfo_[tutorialInfo.tuto_id] = tutorialInfo;
            }
        }

        //! 지정한 튜토리얼이 진행이 되었냐
        public bool IsTutorialAlreadyComplete(int _tutorialId)
        {
            // Scans the stored values for the id. A clear value other than 0 counts as complete,
            // and an id that was never received gives false.
            bool isCompete = false;

            foreach( var info in dicTutorialInfo_.Values )
            {
                if ( info.tuto_id == _tutorialId )
                {
                    isCompete = info.clear == 0? false : true;
                    break;
                }
            }

            return isCompete;
        }
    }
}
