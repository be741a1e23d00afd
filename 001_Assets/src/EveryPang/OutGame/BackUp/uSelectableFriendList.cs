/*
 * Feeds a list of platform friend profiles into an infinite scroll view that shows two friends per
 * row element, and tracks select-all state. InitFriendList stores the profiles and sizes the
 * scroll. The scroll view then calls OnUpdatedScrollView for each row element it shows. Selection
 * is held in two lists: SelectedFriendInfoList holds profiles chosen by select-all, and
 * selectedFriendInfoList_ holds SelectableFriendInfo entries toggled by SetSelectFriend.
 */
using System;
using System.Collections.Generic;
using EveryPang.ObnenixPlatform;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uSelectableFriendList : MonoBehaviour
	{
		[SerializeField]
		private InfiniteScrollViewControl infiniteScrollViewController_;
    
		public Action<bool> onSetSelectAllFriend_;
      
		[SerializeField]
		private GameObject selectAllMark_;

		private SelectableFriendType friendType_;
        
		private List<SelectableFriendInfo> totalFriendList_ = new List<SelectableFriendInfo>();
		public List<SelectableFriendInfo> TotalFriendList_ { get { return totalFriendList_; } }
      
		private List<SelectableFriendInfo> selectedFriendInfoList_ = new List<SelectableFriendInfo>();
		public List<SelectableFriendInfo> SelectedFriendInfoList_ { get { return selectedFriendInfoList_; } }

        public List<PlatformManager.FacebookProfile> TotalFriendList { get; private set; }
        public List<PlatformManager.FacebookProfile> SelectedFriendInfoList { get; private set; }

		public void SetSelectAllFriend(bool _selectAllOrDeselectAll)
		{
			selectAllMark_.SetActive(_selectAllOrDeselectAll);
          
			if(_selectAllOrDeselectAll)
			{
                // A copy is made so that clearing the selection later leaves TotalFriendList
                // intact; with no total list the selection becomes null.
                SelectedFriendInfoList = TotalFriendList != null ? new List<PlatformManager.FacebookProfile>(TotalFriendList) : null;
			}
			else
			{
                if(SelectedFriendInfoList != null)
                    SelectedFriendInfoList.Clear();
			}
		}

		public void InitFriendList(SelectableFriendInfo[] _friendIdList, SelectableFriendType _friendType)
		{
		}

        /// <summary>
        /// Resets only selectedFriendInfoList_; SelectedFriendInfoList keeps whatever it held
        /// before.
        /// </summary>
        public void InitFriendList(List<PlatformManager.FacebookProfile> _invitelist, SelectableFriendType _friendType)
        {
            TotalFriendList = _invitelist;
            friendType_ = _friendType;

            ////선택된 리스트
            selectedFriendInfoList_.Clear();
            
            ////스크롤
            int totalCount = Mathf.CeilToInt(TotalFriendList.Count * 0.5f);
            // Row count is half the friend count rounded up, since each element shows two; e.g. 5
            // friends give 3 rows.
            infiniteScrollViewController_.Init(OnUpdatedScrollView, totalCount);
        }

		private void OnUpdatedScrollView(Transform _scrollViewElement, int _index)
		{
			// Uses the same two-per-row bound as the row count: with 5 friends, index 2 passes (2
			// < 2.5) and index 3 is hidden.
			if(_index < 0 || _index >= TotalFriendList.Count * 0.5f)
			{
				_scrollViewElement.gameObject.SetActive(false);
				return;
			}

			_scrollViewElement.gameObject.SetActive(true);

			Debug.LogFormat("name : {0}, index : {1}", _scrollViewElement, _index);
			uFriendSelectScrollViewElementSet element = _scrollViewElement.GetComponent<uFriendSelectScrollViewElementSet>();
			element.SetInfo(this, _index, friendType_);
		}

		/// <summary>
		/// Toggles membership: a friend not yet selected is added and one already selected is
		/// removed, so the list never holds duplicates.
		/// </summary>
		public void SetSelectFriend(SelectableFriendInfo _friendInfo)
		{
			if(!(selectedFriendInfoList_.Contains(_friendInfo)))
			{
				selectedFriendInfoList_.Add(_friendInfo);
			}
			else
			{
				selectedFriendInfoList_.Remove(_friendInfo);
			}
		}
	}
    
	public class SelectableFriendInfo
	{
		public int uId_;
		public string fbId_ = string.Empty;
	}
}
