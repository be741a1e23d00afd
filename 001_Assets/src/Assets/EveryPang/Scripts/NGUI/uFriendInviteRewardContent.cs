/*
 * Shows one row of the friend-invite reward list in one of three states: not yet receivable,
 * receivable, or already received. The list controller calls Init with a reward table row, the
 * received flag and the friend id, and UpdateInfo then reads the shared invite reward info from
 * UserInfoManager and turns the icon, button, notice and picture on or off. For received rows the
 * friend picture is taken from ResourceManager's cache or requested, and Update polls each frame
 * until that request finishes. Pressing the receive button hands this row back to the list
 * controller.
 */
namespace EveryPang.OutGame
{
    using EveryPang.ObnenixPlatform;
    using Midavex.SDK;
    using MyData.Data;
    using UnityEngine;
    public class uFriendInviteRewardContent : MonoBehaviour
    {
        /// <summary>
        /// Reward table row for this slot; set by Init, read by UpdateInfo, and read by the list
        /// controller through RewardTableInfo_ when the button is pressed.
        /// </summary>
        MST_INVITE_REWARD rewardTableInfo_;
        [SerializeField]
        public MST_INVITE_REWARD RewardTableInfo_ { get { return rewardTableInfo_; } }

        [SerializeField]
        UITexture friendPicture_;
        [SerializeField]
        uGoodsIcon goodsIcon_;
        [SerializeField]
        UILabel goodsCount_;

        [SerializeField]
        GameObject recieveButton_;

        [SerializeField]
        GameObject noticeObj_;
        [SerializeField]
        UILabel noticeText_;

        uFriendInviteRewardList inviteRewardListController_;

        string friendFbid_ = string.Empty;

        /// <summary>
        /// Key into ResourceManager's picture cache; Update polls with it while IsWWWImageEnd is
        /// false.
        /// </summary>
        string cachedIdpID;
        string cachedUrl;

        private float endCoolTime = 0.0f;

        /// <summary>
        /// False only while a picture request started in UpdateInfo is outstanding; true stops the
        /// polling in Update.
        /// </summary>
        bool IsWWWImageEnd = true;


        /// <summary>
        /// Stores the controller, table row and friend id first, because UpdateInfo needs all
        /// three.
        /// </summary>
        public void Init(uFriendInviteRewardList _listController, MST_INVITE_REWARD _rewardTableInfo, bool _isRecieved, string _friend_fbid)
        {
            this.inviteRewardListController_ = _listController;
            this.rewardTableInfo_ = _rewardTableInfo;
            this.friendFbid_ = _friend_fbid;

            this.UpdateInfo(_isRecieved);
        }

        /// <summary>
        /// 보조 초기화를 하는 경우가 생겨서 분리함
        /// </summary>
        public void UpdateInfo(bool _isRecieved)
        {
            cs_friend_invite_reward_info_c friendInviteRewardInfo = UserInfoManager.Instance.UserInfo.GameFriendInfo.inviterewardinfo;

            // Hides every part first so only the parts of the chosen state end up visible, also
            // when UpdateInfo is called again on the same row.
            goodsIcon_.gameObject.SetActive(false);
            friendPicture_.gameObject.SetActive(false);
            recieveButton_.SetActive(false);
            noticeObj_.SetActive(false);
            if (_isRecieved == false)
            {
                // Receivable once the invited count reaches the row's threshold; e.g.
                // invite_success 3 with amount 3 gives true, and amount 2 gives false.
                bool isRecieveableReward = rewardTableInfo_.invite_success <= friendInviteRewardInfo.amount;
                goodsIcon_.gameObject.SetActive(true);
                goodsIcon_.Init(rewardTableInfo_.goods_type, rewardTableInfo_.goods_price, rewardTableInfo_.goods_vol);
                goodsCount_.text = "X" + rewardTableInfo_.goods_vol;

                if (isRecieveableReward == false)
                {
                    // 데이터 갯수보다 자신의 받을량이 더 많음
                    Debug.LogFormat("uFriendInviteRewardContent {0}- 받을 수 없는 상태", this.rewardTableInfo_.id);
                    noticeObj_.SetActive(true);
                    // The localized text is a format string that is filled with the required
                    // invite count.
                    string beforeFormat = StringLocalUtil.GetStrTable("invite_reward_07");
                    noticeText_.text = string.Format(beforeFormat, rewardTableInfo_.invite_success);                
                }
                else
                {
                    Debug.LogFormat("uFriendInviteRewardContent {0}- 받을 수 있는 상태", this.rewardTableInfo_.id);
                    recieveButton_.SetActive(true);
                    noticeText_.text = StringLocalUtil.GetStrTable("invite_reward_08");
                }
            }
            else
            {
                Debug.LogFormat("uFriendInviteRewardContent {0}- 이미 받음", this.rewardTableInfo_.id);
                noticeObj_.SetActive(true);
                noticeText_.text = StringLocalUtil.GetStrTable("invite_reward_09");
                KGFacebookProfile friendFaceBookProfile = null;
                // The picture comes from the platform's cached friend entry; a friend id missing
                // from that cache falls through to the default picture.
                if (PlatformManager.Instance.cachedFriendIDPID.ContainsKey(this.friendFbid_))
                {
                    friendFaceBookProfile = PlatformManager.Instance.cachedFriendIDPID[this.friendFbid_].idpProfile as KGFacebookProfile;
                }
                friendPicture_.gameObject.SetActive(true);
                // Reset here so a row that was polling before stops polling when the cached or
                // default picture path is taken.
                IsWWWImageEnd = true;
                if (friendFaceBookProfile != null)
                {
                    cachedIdpID = friendFaceBookProfile.idpUserId;
                    if (ResourceManager.Instance.IsWWWPicture(cachedIdpID))
                    {
                        Debug.Log("End Friend Picture : " + this.friendFbid_);
                        Texture wwwTexTure;
                        ResourceManager.Instance.GetWWWPicture(cachedIdpID, out wwwTexTure);
                        if (wwwTexTure != null)
                        {
                            friendPicture_.mainTexture = wwwTexTure;
                        }
                    }
                    else
                    {
                        // Shows the default picture now and starts the request; Update swaps in
                        // the real texture once GetWWWPicture reports it is ready.
                        IsWWWImageEnd = false;
                        friendPicture_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                        ResourceManager.Instance.WWWPicture(cachedIdpID, cachedUrl);
                    }
                   
                }
                else
                {
                    // 기본 이미지 처리
                    Debug.Log("Not Find Friend Id : " + this.friendFbid_);
                    friendPicture_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                }
            }
        }

        private void Update()
        {
            // Polling stops on the first true return from GetWWWPicture; a null texture then
            // leaves the default picture in place.
            if (IsWWWImageEnd == false)
            {
                Texture texture;
                if (ResourceManager.Instance.GetWWWPicture(cachedIdpID, out texture))
                {
                    IsWWWImageEnd = true;
                    if (texture != null)
                    {
                        friendPicture_.mainTexture = texture;
                    }
                }
            }
        }

        /// <summary>
        /// Hooked to the receive button; the list controller sends the request and then calls
        /// UpdateInfo(true) on this row.
        /// </summary>
        public void OnClickInviteRewardButton()
        {
            this.inviteRewardListController_.OnClickInviteRewardButton(this);
        }


    }
}
