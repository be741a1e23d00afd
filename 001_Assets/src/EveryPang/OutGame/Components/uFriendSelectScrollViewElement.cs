/*
 * Represents one friend cell in a selectable friend scroll list. It is filled from the list
 * controller by index, from a platform profile, or from a friend_list record. The profile-invite
 * and record paths show the select mark, the name and a picture. The picture comes from
 * ResourceManager's cache when present; otherwise the default picture is shown, a download is
 * requested, and Update polls until it completes. The controller path subscribes to the select-all
 * event, which OnDestroy removes. Taps are forwarded to clickDel with this cell.
 */
using UnityEngine;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame {
    public class uFriendSelectScrollViewElement : MonoBehaviour, IListItem {

        [SerializeField] private GameObject selectMark_;
        [SerializeField] private UILabel    labelName_;
        [SerializeField] private UITexture  picture_;

		private GameObject mGameObject;

		private SelectableFriendInfo    friendInfo_;
        private uSelectableFriendList   friendListController_;

        private string cachedIdpID;
        private string cachedUrl;
        private bool IsWWWImageEnd = true;

		public UIDragScrollView DragScrollView { get; set; }

		/// <summary>
		/// Caches the GameObject on first access. The fill methods use it to hide and show the
		/// cell.
		/// </summary>
		public GameObject CachedGameObject {
			get {
				if(this.mGameObject == null) {
					this.mGameObject = gameObject;
				}

				return this.mGameObject;
			}
		}
		
		public System.Action<IListItem> clickDel { get; set; }

		public SelectableFriendInfo FriendInfo_ {
            get { return this.friendInfo_; }
        }

        public friend_list cachedFriendInfo { get; protected set; }
        public PlatformManager.FacebookProfile cachedProfile { get; protected set; }


        public void SetInfo(
            uSelectableFriendList _listController
            , int _elementIndex
            , SelectableFriendType _friendType
        ) {
            this.friendListController_ = _listController;

            // An index past the end of the controller's list hides the cell. For example, with 5
            // friends, the pair at set index 2 asks for 4 and 5, and slot 5 hides.
            if(_listController.TotalFriendList_.Count <= _elementIndex) {
                this.gameObject.SetActive(false);
                return;
            }
            // Removing before adding keeps exactly one subscription even when the same cell is
            // filled again.
            _listController.onSetSelectAllFriend_ -= this.OnSetSelectAllFriend;
            _listController.onSetSelectAllFriend_ += this.OnSetSelectAllFriend;

            this.friendInfo_ = _listController.TotalFriendList_[_elementIndex];
            this.Init(_friendType);
        }

        /// <summary>
        /// Stores the profile and hides the cell when it is null. A non-null profile leaves the
        /// cell's display as it was.
        /// </summary>
        public void SetInfo(PlatformManager.FacebookProfile profile, bool isselect) {
            this.cachedProfile = profile;
            if (profile == null) {
                CachedGameObject.SetActive(false);
                return;
            }
        }

        public void SetInviteInfo(PlatformManager.FacebookProfile profile, bool isselect) {
            this.cachedProfile = profile;
            if (profile == null) {
                CachedGameObject.SetActive(false);
                return;
            }
            CachedGameObject.SetActive(true);
            bool isSelcted = isselect;
            selectMark_.SetActive(isSelcted);

            cachedIdpID = cachedProfile.IdpID;
            cachedUrl = cachedProfile.ImageUrl;
            // 이미지 캐쉬 확인
            if (ResourceManager.Instance.IsWWWPicture(cachedIdpID)) {
                // A cached picture is shown at once and polling stays off. A null cached texture
                // leaves the previous picture in place.
                IsWWWImageEnd = true;
                Texture tmp;
                ResourceManager.Instance.GetWWWPicture(cachedIdpID, out tmp);
                if (tmp != null) {
                    picture_.mainTexture = tmp;
                }
            }
            else {
                // Setting this flag false turns on the per-frame check in Update for cachedIdpID.
                IsWWWImageEnd = false;
                picture_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                ResourceManager.Instance.WWWPicture(cachedIdpID, cachedUrl);    // 이미지 다운로드 요청.
            }

            labelName_.text = cachedProfile.NickName;
        }

        public void SetFriendInfo(friend_list finfo, bool isselect) {
            this.cachedFriendInfo = finfo;
            if(finfo == null) {
                CachedGameObject.SetActive(false);
                return;
            }
            CachedGameObject.SetActive(true);
            bool isSelcted = isselect;
            selectMark_.SetActive(isSelcted);

            // The friend's idp id is the cache key and fb_pic_url the download source, as IdpID
            // and ImageUrl are on the invite path.
            cachedIdpID = cachedFriendInfo.f_idpid;
            cachedUrl = cachedFriendInfo.fb_pic_url;
            // 이미지 캐쉬 확인
            if(ResourceManager.Instance.IsWWWPicture(cachedIdpID)) {
                IsWWWImageEnd = true;
                Texture tmp;
                ResourceManager.Instance.GetWWWPicture( cachedIdpID, out tmp);
                if(tmp != null) {
                    picture_.mainTexture = tmp;
                }
            } else {
                IsWWWImageEnd = false;
                picture_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                ResourceManager.Instance.WWWPicture(cachedIdpID, cachedUrl);    // 이미지 다운로드 요청.
            }

            labelName_.text = cachedFriendInfo.fb_name;
        }

        void Update() {
            if (!IsWWWImageEnd) {
                Texture tmp;
                // Once GetWWWPicture returns true for cachedIdpID, polling stops. A null texture
                // then leaves the default picture showing.
                if (ResourceManager.Instance.GetWWWPicture(cachedIdpID, out tmp)) {
                    IsWWWImageEnd = true;
                    if (tmp != null) {
                        picture_.mainTexture = tmp;
                    }
                }
            }
        }

        public void OnDestroy() {
            // Unsubscribes from the controller stored by the index-based SetInfo, so its
            // select-all event no longer calls this destroyed cell.
            if(friendListController_ != null) {
                friendListController_.onSetSelectAllFriend_ -= this.OnSetSelectAllFriend;
            }
        }

        ///<summary>
        ///모두 선택, 모두 해제
        ///</summary>
        private void OnSetSelectAllFriend(bool _selectAllOrDeselectAll) {
            // Shows the mark on select-all and hides it on deselect-all.
            this.selectMark_.SetActive(_selectAllOrDeselectAll);
        }

        private void Init(SelectableFriendType _friendType) {
            // The mark reflects whether this friend is in the controller's selected list when the
            // cell is filled.
            bool isSelcted = this.friendListController_.SelectedFriendInfoList_.Contains(this.FriendInfo_);
            this.selectMark_.SetActive(isSelcted);

            Texture tex = null;
            switch(_friendType) {
                case SelectableFriendType.GameFriend: {
                    }
                    break;
                case SelectableFriendType.InviteFriend: {
                    }
                    break;
            }
            this.picture_.mainTexture = tex;
        }

        public void OnClick() {
			// Passes this cell to the delegate that the owning set assigns. Without a delegate, a
			// tap does nothing.
			if(this.clickDel != null) {
                this.clickDel(this);
			}
		}
	}
}
