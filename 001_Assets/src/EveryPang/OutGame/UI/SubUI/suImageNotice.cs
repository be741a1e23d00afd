/*
 * Image notice popup opened with an ImagePopupDataBase. Init clears the "don't show today" mark
 * and starts downloading the notice image into the texture. For msg_type 10 notices, Init also
 * starts a countdown that refreshes repeatedly until the popup is disabled. Clicking the image
 * opens the link unless the notice is a special-price one. Turning the mark on records it for this
 * notice type and closes the popup. Awake sets the static instance and OnDestroy clears it;
 * otherwise the getter searches the scene.
 */
using GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class suImageNotice : uOutGameSubUIBase
    {
        private static suImageNotice instance_; //싱글톤. static이라서 OutGameUIMapper에 매핑 된 UI만 사용. 씬에 gameObject 추가 하지 말 것.
        public static suImageNotice Instance
        {
            get
            {
                // Falls back to a scene search when Awake has not set the instance.
                if (instance_ == null)
                    instance_ = FindObjectOfType<suImageNotice>();
                return instance_;
            }
        }

        ImagePopupDataBase data_;

        [SerializeField] private uTweenStarter tweenStarter_;
        [SerializeField] private UILabel title_;
        [SerializeField] private UITexture image_;
        [SerializeField] private GameObject objNotShowTodayMark_;
        [SerializeField] private UILabel time_;

        private void Awake()
        {
            instance_ = this;
        }

        public void OnDestroy()
        {
            instance_ = null;
        }

        public override eOutGameSubUIType GetUIType() { return eOutGameSubUIType.SU_ImageNotice; }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            // The option must be an ImagePopupDataBase, because Init and the download read its
            // noticeInfo_.
            data_ = (ImagePopupDataBase)_optionBase;
            Init();
        }

        IEnumerator DownloadImage()
        {

            Texture image = null;
            // Clearing first keeps an earlier notice's image from showing during the download or
            // when the URL is empty.
            image_.mainTexture = null;
            if (string.IsNullOrEmpty(data_.noticeInfo_.image_url) == false)
            {
                Texture2D tex = null;
                // The URL goes through WWWUtil.chageURLWithNoSSL before the request starts.
                WWW www = new WWW(WWWUtil.chageURLWithNoSSL(data_.noticeInfo_.image_url));

                // Polls once per frame until the request finishes.
                while (!www.isDone)
                {
                    yield return null;
                }

                if (www.error == null)
                {
                    tex = www.texture;
                    Debug.LogFormat("Co_OpenServerNoticePopup() - Success : width:{0}, height:{1}", tex.width, tex.height);
                }
                else
                {
                    image = Texture2D.whiteTexture;
                    Debug.Log("Error downloading image: " + www.error);
                }

                www.Dispose();

                // Only a downloaded texture is applied; when tex is null, the texture stays
                // cleared.
                image = tex;
                if (image != null)
                    image_.mainTexture = image;
            }
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        void OnDisable()
        {
            // Stops the countdown whenever the popup is hidden.
            CancelInvoke("UpdateEventEndTime");
        }

        void Init()
        {
            objNotShowTodayMark_.SetActive(false);
            // The download runs alongside the rest of Init.
            StartCoroutine(DownloadImage());

            var info = data_.noticeInfo_;
            // The timer label is hidden by default and shown only for msg_type 10.
            time_.gameObject.SetActive(false);
            if (data_.noticeInfo_.msg_type == 10) //특가 팝업이면
            {
                time_.gameObject.SetActive(true);

                // Cancelling first keeps a reopen from stacking a second repeating call, which
                // runs every 0.01 seconds.
                CancelInvoke("UpdateEventEndTime");
                InvokeRepeating("UpdateEventEndTime", 0f, 0.01f);
            }
        }

        void UpdateEventEndTime()
        {
            var endtime = UserInfoManager.Instance.UserInfo.noticeInfo_.GetHotTimeEventEndTimeSpan();
            // A span of 1 hour 5 minutes 9 seconds shows "01:05:09". TimeSpan.Hours drops whole
            // days, so 26 hours shows as "02".
            time_.text = string.Format("{0}:{1}:{2}", endtime.Hours.ToString("00"), endtime.Minutes.ToString("00"), endtime.Seconds.ToString("00"));
        }

        public override void OnClickClose()
        {
            base.OnClickClose();
            tweenStarter_.PlayForward("close", () =>
            {
                OutGameUIManager.Instance.CloseSubUI(this);
            });
        }

        public void OnClickNotShowAgainTodayButton()
        {
            // Only turning the mark on records the setting and closes the popup.
            objNotShowTodayMark_.SetActive(!objNotShowTodayMark_.activeSelf);
            if (objNotShowTodayMark_.activeSelf == true)
            {
                // The setting is stored per msg_type.
                UserInfoManager.Instance.UserInfo.noticeInfo_.SetNotShowAgainToday(data_.noticeInfo_.msg_type);
                OutGameUIManager.Instance.CloseSubUI(this);
            }
        }

        public void OnClickImage()
        {
            // The link opens only for notices that are not special-price and that have a link URL.
            if (UserInfoManager.Instance.UserInfo.noticeInfo_.IsSpecialPriceNotice(data_.noticeInfo_) == false && string.IsNullOrEmpty(data_.linkUrl_) == false)
                Application.OpenURL(data_.linkUrl_);
        }

        void OnSpecialPricePurchaseComplete(int _buyCheckId)
        {
            // Marks this buy-check id as no longer possible to buy in the notice info.
            UserInfoManager.Instance.UserInfo.noticeInfo_.SetSpecialPricePossibleToBuyInfo(_buyCheckId, false);
        }
    }

    /// <summary>
    /// Open option for the image notice; noticeInfo_ and linkUrl_ are what the popup reads.
    /// </summary>
    public class ImagePopupDataBase : OutGameUIOptionBase
    {
        public notice_list noticeInfo_;
        public Texture image_;
        public string title_ = string.Empty;
        public string linkUrl_ = string.Empty;
    }
}
