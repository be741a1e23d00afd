/*
 * Drives one friend row in a draggable list in three modes: inviting a platform friend
 * (InitInvite), sending to a game friend (InitSend) and requesting from one (InitRequest). Each
 * Init fills the name and picture, starting a download when no picture is cached, and picks a
 * button state of OK, CoolTime or Reject, greying the button for the latter two. Update then polls
 * each frame for the pending picture and returns the button to OK once the cooldown end, kept in
 * realtimeSinceStartup seconds, has passed. Clicks pass the row itself to clickDel, so the handler
 * reads btnType and the cached data.
 */
using UnityEngine;
using System.Collections.Generic;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Draggable List Item With NGUI
    /// </summary>
    public class friendObnenixScrollViewItem : MonoBehaviour, IListItem
    {
        /// <summary>
        /// This class only ever assigns CoolTime, Reject and OK.
        /// </summary>
        public enum FriendBtnType
        {
            CoolTime,
            Reject,       
            OK,
            Cancel,
            NoSupport,
            Max
        }

        public UILabel btnLB;
        public UISprite sendBtnSP;
        public UILabel nameLB;
        public UITexture userImage;
        public BoxCollider btnCollider;

        public FriendBtnType btnType;

        public UILabel stageInfoLB;
        /// <summary>
        /// NGUI color markup: the word "stage" in one color, the number replacing {0} in another,
        /// and [-] restores the previous color.
        /// </summary>
        private const string StageFormat = "[6D3923FF]stage [F06522FF]{0}[-]";
        private const string inviteSPName = "btn_70_send";
        /// <summary>
        /// Each reject sprite name equals its normal one, so a rejected row differs only by its
        /// grey tint.
        /// </summary>
        private const string inviteSPNameReject = "btn_70_send";
        private const string sendSPName = "btn_70_send2";
        private const string sendSPNameReject = "btn_70_send2";
        private const string requestSPName = "btn_70_recive";
        private const string requestSPNameReject = "btn_70_recive";

        /// <summary>
        /// Set only by InitInvite, and left unchanged by InitSend or InitRequest.
        /// </summary>
        public PlatformManager.InviteFriendInfo cachedInviteData { get; protected set; }



        public friend_list cachedFriendData { get; protected set; }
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
        public System.Action<IListItem> clickDel { get; set; }

        string cachedIdpID;
        string cachedUrl;
        /// <summary>
        /// An absolute time on the Time.realtimeSinceStartup clock, compared against that clock in
        /// Update.
        /// </summary>
        float endCoolTime;

        /// <summary>
        /// False means a download is pending and Update keeps polling. It starts true, so a row
        /// that was never initialized polls nothing.
        /// </summary>
        bool IsWWWImageEnd = true;
        #region InviteDate

        /// <summary>
        /// Fills the row for inviting a platform friend. The state comes from the profile's message
        /// permission and a cooldown end saved on the device under the friend's uuid.
        /// </summary>
        public void InitInvite(PlatformManager.InviteFriendInfo info)
        {
            // A null info or profile hides the row. ItemSet passes null for slots past the end of
            // the invite list.
            if(info == null || info.kakaoprofile == null)
            {
                CachedGameObject.SetActive(false);
                return;
            }

            if(stageInfoLB != null)
                stageInfoLB.text = string.Empty;

            CachedGameObject.SetActive(true);

            cachedInviteData = info;
            // The profile's "uuid" entry is used both as the picture cache key and as the key of
            // the saved cooldown read below.
            string idpStr = (string)cachedInviteData.kakaoprofile["uuid"];
            cachedIdpID = idpStr;
            cachedUrl = cachedInviteData.kakaoprofile.thumbnailImageUrl;
            nameLB.text = info.kakaoprofile.nickname;

            // A cached picture is used at once. Otherwise the default picture is shown, a download
            // is started, and Update swaps the picture in when it arrives.
            if (ResourceManager.Instance.IsWWWPicture(cachedIdpID))
            {
                IsWWWImageEnd = true;

                Texture dd;
                // A null texture leaves the current mainTexture unchanged.
                ResourceManager.Instance.GetWWWPicture(cachedIdpID, out dd);


                if (dd != null)
                    userImage.mainTexture = dd;
            }
            else
            {
                IsWWWImageEnd = false;
                userImage.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                ResourceManager.Instance.WWWPicture(cachedIdpID, cachedUrl);

            }

            // The tint is reset to white first, because an earlier Init on this same row may have
            // greyed it.
            sendBtnSP.color = Color.white;
            btnLB.color = sendBtnSP.color;

            // Friends whose profile disallows messages go straight to the grey Reject state below,
            // without reading the saved cooldown.
            if(cachedInviteData.kakaoprofile.isAllowedMessage)
            {
                sendBtnSP.spriteName = inviteSPName;

                int endcooltime = 0;
                // The saved value is a cooldown end in Unix seconds. If nothing is saved, the row
                // is OK at once.
                if (SaveLocalUtil.GetValue(idpStr, out endcooltime))
                {
                    int curtime = SaveLocalUtil.DateTimeToUnixTimeSeconds(System.DateTime.Now);
                    Debug.Log(info.kakaoprofile.nickname + " : " + endcooltime + " : " + curtime);
                    // When the saved end equals the current second, neither branch runs, and
                    // btnType keeps whatever an earlier Init left.
                    if (endcooltime < curtime)
                        btnType = friendObnenixScrollViewItem.FriendBtnType.OK;

                    if (endcooltime > curtime)
                    {

                        // Wall-clock time left is moved onto the realtime clock. For example, a
                        // saved end of 1000 with now at 940 gives endCoolTime =
                        // realtimeSinceStartup + 60.
                        endCoolTime = Time.realtimeSinceStartup + (endcooltime - curtime);
                        sendBtnSP.color = new Color(0.5f, 0.5f, 0.5f, 1);
                        btnLB.color = sendBtnSP.color;
                        btnType = friendObnenixScrollViewItem.FriendBtnType.CoolTime;
                    }
                }else
                    btnType = friendObnenixScrollViewItem.FriendBtnType.OK;

            }
            else
            {
                sendBtnSP.spriteName = inviteSPNameReject;
                sendBtnSP.color = new Color(0.5f, 0.5f, 0.5f, 1);
                btnLB.color = sendBtnSP.color;
                btnType = friendObnenixScrollViewItem.FriendBtnType.Reject;
            }
        }
        #endregion



        /// <summary>
        /// Fills the row for sending to a game friend. The stage number goes into StageFormat, and
        /// the cooldown comes from the friend manager.
        /// </summary>
        public void InitSend(friend_list info)
        {
            if(info == null)
            {
                CachedGameObject.SetActive(false);
                Debug.Log("Send Info Null");
                return;
            }
            CachedGameObject.SetActive(true);
            cachedFriendData = info;

            cachedIdpID = cachedFriendData.f_idpid;
            cachedUrl = cachedFriendData.fb_pic_url;
            nameLB.text = cachedFriendData.fb_name;
            stageInfoLB.text = string.Format(StageFormat, cachedFriendData.stage_max);

            // An empty picture URL shows the default picture with no download, and nothing is left
            // for Update to poll.
            if(string.IsNullOrEmpty(cachedUrl))
            {
                IsWWWImageEnd = true;
                userImage.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
            }
            else if (ResourceManager.Instance.IsWWWPicture(cachedIdpID))
            {
                IsWWWImageEnd = true;

                Texture dd;
                ResourceManager.Instance.GetWWWPicture(cachedIdpID, out dd);


                if (dd != null)
                    userImage.mainTexture = dd;
            }
            else
            {
                IsWWWImageEnd = false;
                userImage.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                ResourceManager.Instance.WWWPicture(cachedIdpID, cachedUrl);
            }

            sendBtnSP.spriteName = sendSPName;

            // The returned time is compared with, and stored as, a realtimeSinceStartup value. If
            // it is still in the future, the row stays in CoolTime until Update sees it pass.
            float possibletime = UserInfoManager.Instance.GameFriend.PossibleToSendHeartTime(cachedFriendData.f_uidx);
            if (possibletime > Time.realtimeSinceStartup)
            {
                btnType = FriendBtnType.CoolTime;
                sendBtnSP.color = new Color(0.5f, 0.5f, 0.5f, 1);
                btnLB.color = sendBtnSP.color;
                endCoolTime = possibletime;
            }
            else 
            {
                // A friend with no entry in the platform's profile table is treated as allowing
                // messages.
                if (PlatformManager.Instance.cachedFriendIDPID != null
                    && PlatformManager.Instance.cachedFriendIDPID.ContainsKey(cachedFriendData.f_idpid))
                {
                    // The stored profile is cast to the platform profile type to read
                    // isAllowedMessage.
                    var profile = (Midavex.SDK.KGObnenixProfile)PlatformManager.Instance.cachedFriendIDPID[cachedFriendData.f_idpid].idpProfile;

                    if (!profile.isAllowedMessage)
                    {
                        sendBtnSP.spriteName = sendSPNameReject;
                        sendBtnSP.color = new Color(0.5f, 0.5f, 0.5f, 1);
                        btnLB.color = sendBtnSP.color;

                        btnType = FriendBtnType.Reject;
                    }
                    else
                    {
                        btnType = FriendBtnType.OK;
                        sendBtnSP.color = Color.white;
                        btnLB.color = sendBtnSP.color; 
                    }
                }
                else
                {
                    btnType = FriendBtnType.OK;
                    sendBtnSP.color = Color.white;
                    btnLB.color = sendBtnSP.color; 
                }
            }
        }

        /// <summary>
        /// Same flow as InitSend, except for the request sprite and the cooldown from
        /// PossibleToRequestHeart.
        /// </summary>
        public void InitRequest(friend_list info)
        {
            if (info == null)
            {
                CachedGameObject.SetActive(false);
                Debug.Log("Request Info Null");
                return;
            }
            CachedGameObject.SetActive(true);
            cachedFriendData = info;

            // Unlike InitInvite, this path writes stageInfoLB unconditionally, so the label must
            // be assigned on this prefab.
            stageInfoLB.text = string.Format(StageFormat, cachedFriendData.stage_max);
            cachedIdpID = cachedFriendData.f_idpid;
            cachedUrl = cachedFriendData.fb_pic_url;
            nameLB.text = cachedFriendData.fb_name;

        
            if (string.IsNullOrEmpty(cachedUrl))
            {
                IsWWWImageEnd = true;
                userImage.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
            }
            else if (ResourceManager.Instance.IsWWWPicture(cachedIdpID))
            {
                IsWWWImageEnd = true;

                Texture dd;
                ResourceManager.Instance.GetWWWPicture(cachedIdpID, out dd);


                if (dd != null)
                    userImage.mainTexture = dd;
            }
            else
            {
                IsWWWImageEnd = false;
                userImage.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                ResourceManager.Instance.WWWPicture(cachedIdpID, cachedUrl);

            }
            sendBtnSP.spriteName = requestSPName;
            float possibletime = UserInfoManager.Instance.GameFriend.PossibleToRequestHeart(cachedFriendData.f_uidx);
            if (possibletime > Time.realtimeSinceStartup)
            {
                btnType = FriendBtnType.CoolTime;
                endCoolTime = possibletime;
                sendBtnSP.color = new Color(0.5f, 0.5f, 0.5f, 1);
                btnLB.color = sendBtnSP.color;
            }
            else
            {
                // Message permission comes from the friend's platform profile, keyed by f_idpid. A
                // friend without an entry defaults to OK.
                if (PlatformManager.Instance.cachedFriendIDPID.ContainsKey(cachedFriendData.f_idpid))
                {
                    var profile = (Midavex.SDK.KGObnenixProfile)PlatformManager.Instance.cachedFriendIDPID[cachedFriendData.f_idpid].idpProfile;

                    if (!profile.isAllowedMessage)
                    {
                        sendBtnSP.spriteName = sendSPNameReject;
                        sendBtnSP.color = new Color(0.5f, 0.5f, 0.5f, 1);
                        btnLB.color = sendBtnSP.color;

                        btnType = FriendBtnType.Reject;
                    }
                    else
                    {
                        btnType = FriendBtnType.OK;
                        sendBtnSP.color = Color.white;
                        btnLB.color = sendBtnSP.color; 
                    }
                }
                else
                {
                    btnType = FriendBtnType.OK;
                    sendBtnSP.color = Color.white;
                    btnLB.color = sendBtnSP.color; 
                }
            }
        }


        void Update()
        {
            Texture tex;
        
            // GetWWWPicture reports true once the download is finished. The flag is then set so
            // polling stops even if the texture came back null.
            if (!IsWWWImageEnd && ResourceManager.Instance.GetWWWPicture(cachedIdpID, out tex))
            {
                IsWWWImageEnd = true;
                if (tex != null)
                    userImage.mainTexture = tex;
            }

            if(btnType == FriendBtnType.CoolTime)
            {
                // Only the state and tint are restored when the cooldown ends. The sprite chosen
                // in Init stays.
                if(Time.realtimeSinceStartup > endCoolTime)
                {
                    btnType = FriendBtnType.OK;
                    sendBtnSP.color = Color.white;
                    btnLB.color = sendBtnSP.color; 
                }
            }
        }

        public void OnClickItem()
        {
            // The click is forwarded in every button state. Checking btnType is left to the
            // handler.
            if (clickDel != null)
            {
                clickDel(this);
            }
        }

    }
}
