/*
 * Groups several friend rows (items) into one list entry, so each entry covers consecutive friends
 * from a start index. The SetInfo overloads either take two explicit records or read the shared
 * invite or friend list from startindex, hiding the whole entry when startindex is past the end.
 * Setting clickDel pushes the same handler to every child row, so clicks arrive from the
 * individual row and not from the set.
 */
using UnityEngine;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Draggable List Item With NGUI
    /// </summary>
    public class friendObnenixScrollViewItemSet : MonoBehaviour, IListItem
    {
        #region IListItem
        public UIDragScrollView DragScrollView
        {
            get;
            set;
        }   

        private GameObject mGameObject;
        public GameObject CachedGameObject
        {
            get
            {
                if (mGameObject == null)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }

        private System.Action<IListItem> cachingClickDel;
        /// <summary>
        /// The handler is copied to the rows only when it changes, so setting the same delegate
        /// again does nothing. items must be assigned before the first set.
        /// </summary>
        public System.Action<IListItem> clickDel
        {
            get { return cachingClickDel;} 
            set {
                if (cachingClickDel != value)
                {
                    cachingClickDel = value;

                    for (int i = 0, iMax = items.Length; i < iMax; i++)
                    {
                        items[i].clickDel = cachingClickDel;
                    }
                }
            }
        }
        #endregion

        public friendObnenixScrollViewItem[] items;
        /// <summary>
        /// Holds the start index last requested, even when that request hid the entry.
        /// </summary>
        public int cachedindex;

        /// <summary>
        /// The two-argument overloads address items[0] and items[1] only, so they need at least two
        /// rows.
        /// </summary>
        public void SetInfo(PlatformManager.InviteFriendInfo lhs, PlatformManager.InviteFriendInfo rhs)
        {
            items[0].InitInvite(lhs);
            items[1].InitInvite(rhs);
        }

        public void SetInfoInvite(int startindex)
        {
            cachedindex = startindex;
            // Only a start past the end hides the whole entry. Later slots past the end get null,
            // and InitInvite hides just those rows. For example, with 5 friends, a start of 4 and
            // two rows, items[0] shows index 4 and items[1] is hidden.
            if (PlatformManager.Instance.cachedInviteFriendList.Count <= startindex)
            {
                CachedGameObject.SetActive(false);
                return;
            }

            PlatformManager.InviteFriendInfo data = null;
            for (int i = 0; i < items.Length; i++)
            {
                data
                    = PlatformManager.Instance.cachedInviteFriendList.Count <= i + startindex ? null : PlatformManager.Instance.cachedInviteFriendList[i + startindex];
                items[i].InitInvite(data);
            }
        }

        public void SetInfoSend(friend_list lhs, friend_list rhs)
        {
            items[0].InitSend(lhs);
            items[1].InitSend(rhs);
        }

        public void SetInfoSend(int startindex)
        {
            cachedindex = startindex;
            if (UserInfoManager.Instance.GameFriend.finalFriends.Count <= startindex)
            {
                CachedGameObject.SetActive(false);
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                // A row is hidden only if GetFriendWithIndex returns null for its index, since
                // InitSend hides rows on null.
                items[i].InitSend(UserInfoManager.Instance.GameFriend.GetFriendWithIndex(i + startindex));
            }
        }

        public void SetInfoRequest(friend_list lhs, friend_list rhs)
        {
            items[0].InitRequest(lhs);
            items[1].InitRequest(rhs);
        }

        public void SetInfoRequest(int startindex)
        {
            cachedindex = startindex;
            // Requests use the same finalFriends list and the same bounds check as sends.
            if (UserInfoManager.Instance.GameFriend.finalFriends.Count <= startindex)
            {
                CachedGameObject.SetActive(false);
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                items[i].InitRequest(UserInfoManager.Instance.GameFriend.GetFriendWithIndex(i + startindex));
            }
        }
    }
}
