/*
 * Holds a fixed array of tabs and switches them as a group. SelectTab turns the tab at the given
 * index on and every other tab off; UnSelectAllTab turns all of them off.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uTabSelector : MonoBehaviour
    {
        [SerializeField]
        private uTabBase[] tabList_;

        private uTabBase curSelectedTab_;

        #region property
        public uTabBase[] TabList_
        {
            get
            {
                return tabList_;
            }
        }
        #endregion

        #region Public Method
        public void UnSelectAllTab()
        {
            for (int i = 0; i < tabList_.Length; ++i)
            {
                tabList_[i].SetTabOn(false);
            }
        }
        public void SelectTab(int _index)
        {
            // An index outside the array throws here, before any tab changes. For example, with
            // three tabs, SelectTab(1) turns tab 1 on and tabs 0 and 2 off.
            curSelectedTab_ = tabList_[_index];

            for (int i = 0; i < tabList_.Length; ++i)
            {
                if(i == _index)
                {
                    tabList_[i].SetTabOn(true);
                }
                else
                {
                    tabList_[i].SetTabOn(false);
                }
            }
        }

        #endregion
    }
}
