/*
 * Shows a goods or mail icon as either an NGUI sprite or a texture, hiding the widget it does not
 * use. Goods use a character card texture for characters and a sprite name from Define for
 * everything else. Tab 1 mail shows the sender's picture. It comes from the picture cache, or the
 * default picture is shown, a download is requested, and Update polls for it. Other mail picks a
 * sprite by message index or falls back to the goods path.
 */
using UnityEngine;
using System.Collections;
using MyData.Data;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame {

    public class uIcon : MonoBehaviour {

        [SerializeField] private UISprite sprite_ = default(UISprite);
        [SerializeField] private UITexture texture_ = default(UITexture);

        private Texture loadedTexture_;

        private string cachedIdpID;
        private string textureDownloadedUrl_ = string.Empty;
        private bool IsWWWImageEnd = true;

        public void SetInfo(eGoodsType _goodsType, int _goodsPrice, int _goodsVol) {
            // Characters are the only goods type shown as a texture. Every other type becomes a
            // sprite whose name Define builds from type, price and volume.
            if (_goodsType == eGoodsType.Character) {
                SetTexture(ResourceManager.Instance.LoadCharacterCard(_goodsPrice));
            } else {
                SetSprite(Define.GetGoodsSpriteName(_goodsType, _goodsPrice, _goodsVol));
            }
        }

        public void SetInfo(MailInfo _mailInfo) {
            var mailinfo = _mailInfo.recievedInfo_;
            // Polling is off by default. It is turned on only for tab 1 mail, where a picture may
            // still be downloading.
            this.IsWWWImageEnd = true;

            if (_mailInfo.recievedInfo_.tab == 1) {
                this.IsWWWImageEnd = false;
                int f_uidx = mailinfo.f_uidx;
                string f_pic_url = mailinfo.fb_pic_url;
                // Under the Obnenix login, the mail's idpid is the cache key, and a sender index
                // of 0 or below gets the default picture with no download. Other logins key the
                // cache by the sender index as text.
                if (PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix) {
                    cachedIdpID = _mailInfo.idpid;
                    // 보낸이의 프로필이 없는(탈퇴자) 기본 이미지를 제공한다.
                    if (f_uidx <= 0) {
                        IsWWWImageEnd = true;
                        this.SetTexture(ResourceManager.Instance.LoadDefaultPicture());
                        return;
                    }
                } else {
                    cachedIdpID = mailinfo.f_uidx.ToString();
                }
                // 이미지 캐쉬가 끝나지 않았으면, 기본 이미지와 다운로드 요청.
                if (!IsWWWImageEnd) {
                    // An empty picture URL gets the default picture and no download or polling.
                    if (string.IsNullOrEmpty(f_pic_url)) {
                        IsWWWImageEnd = true;
                        SetTexture(ResourceManager.Instance.LoadDefaultPicture());
                    } else {
                        // 이미지 캐쉬 확인
                        if (ResourceManager.Instance.IsWWWPicture(cachedIdpID)) {
                            // A cached texture is shown at once. A null one leaves whatever the
                            // texture widget showed before.
                            IsWWWImageEnd = true;
                            Texture tmp;
                            ResourceManager.Instance.GetWWWPicture(cachedIdpID, out tmp);
                            if (tmp != null) {
                                SetTexture(tmp);
                            }
                        } else {
                            // The default picture stays until Update sees GetWWWPicture return
                            // true for cachedIdpID.
                            IsWWWImageEnd = false;
                            SetTexture(ResourceManager.Instance.LoadDefaultPicture());
                            ResourceManager.Instance.WWWPicture(cachedIdpID, f_pic_url);    // 이미지 다운로드 요청.
                        }
                    }
                }
            } else {
                // Message indices 800, 862 and 869 show the GM sprite. Index 804 sets nothing and
                // keeps the previous icon. Any other index shows the mail's goods.
                switch(mailinfo.msg_idx) {
                    // 관리자발송 : GM
                    case 800:
                    case 862:
                    case 869:
                        SetSprite("img_gm");
                        break;
                    // 현물 전달
                    case 804:
                        // 시계 보상은 AD로 추가한다.
                        break;
                    default:
                        SetInfo((eGoodsType)mailinfo.goods_type, mailinfo.goods_price, mailinfo.goods_vol);
                        break;
                }
            }

        }

        void Update() {
            if (!IsWWWImageEnd) {
                Texture tmp;
                // Once GetWWWPicture returns true, polling stops. A null texture leaves the
                // default picture showing.
                if (ResourceManager.Instance.GetWWWPicture(cachedIdpID, out tmp)) {
                    IsWWWImageEnd = true;
                    if (tmp != null) {
                        SetTexture(tmp);
                    }
                }
            }
        }

        /// <summary>
        /// SetSprite needs sprite_ assigned but checks texture_, and SetTexture does the reverse.
        /// An icon prefab may therefore carry only the widget it uses.
        /// </summary>
        private void SetSprite(string _spriteName) {
            this.sprite_.gameObject.SetActive(true);
            this.sprite_.spriteName = _spriteName;
            if(this.texture_ != null) {
                this.texture_.gameObject.SetActive(false);
            }
        }

        private void SetTexture(Texture _tex) {
            this.texture_.gameObject.SetActive(true);
            this.texture_.mainTexture = _tex;
            if(this.sprite_ != null) {
                this.sprite_.gameObject.SetActive(false);
            }
        }

        private void DownloadImage(string _url, System.Action<Texture> _onComplete) {
            StartCoroutine(Co_DownloadImage(_url, _onComplete));
        }

        /// <summary>
        /// The URL goes through WWWUtil.chageURLWithNoSSL first. An empty URL ends the coroutine
        /// without calling _onComplete, while a failed download calls it with null.
        /// </summary>
        private IEnumerator Co_DownloadImage(string _url, System.Action<Texture> _onComplete) {
            if(!string.IsNullOrEmpty(_url)) {
                Texture2D tex = null;
                var www = new WWW(WWWUtil.chageURLWithNoSSL(_url));
                while(!www.isDone) {
                    yield return null;
                }
                if(www.error == null) {
                    tex = www.texture;
                    Debug.LogFormat("Co_DownloadImage() - Success : width:{0}, height:{1}", tex.width, tex.height);
                }
                else {
                    Debug.Log("Error downloading image: " + www.error);
                }

                // The WWW object is disposed after its texture has been read and before the
                // callback runs.
                www.Dispose();

                if(_onComplete != null) {
                    _onComplete(tex);
                }
            }
        }
    }
}
