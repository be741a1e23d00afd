/*
 * Downloads one profile image per id at most once through a coroutine run on WWWManager, and hands
 * the texture, or null on error, to a callback. An entry built with an empty URL is marked
 * requested and done at once. CheckImage starts the download on its first call and calls back
 * immediately once the image is done. SetImageUrl supplies a URL for an entry that has not started
 * yet.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;
    using System.Collections;

    public class RequestImage
    {
        bool IsRequest;
        bool IsDone;

        public RequestImage(string fid)
        {
            fbid = fid;
        }

        public RequestImage(string fid, string url, System.Action<RequestImage> endcall)
        {
            fbid = fid;
            ImageUrl = url;

            if (string.IsNullOrEmpty(ImageUrl))
            {
                IsRequest = true;
                IsDone = true;
            }

            EndCallBack = endcall;
        }

        public string fbid { get; private set; }

        public Texture Image { get; private set; }

        public string ImageUrl { get; private set; }

        /// <summary>
        /// Each call replaces EndCallBack, even with null. While the download is in flight this
        /// returns false, and the newest callback runs when the download finishes.
        /// </summary>
        public bool CheckImage(System.Action<RequestImage> endcall = null)
        {
            EndCallBack = endcall;

            if (!IsRequest && !string.IsNullOrEmpty(ImageUrl))
            {
                WWWManager.Instance.StartCoroutine(Request());
                IsRequest = true;
            }
            else if (IsRequest && IsDone)
            {
                if (EndCallBack != null)
                    EndCallBack(this);
            }

            return IsDone;
        }

        public System.Action<RequestImage> EndCallBack { get; set; }

        /// <summary>
        /// Ignored once a request has started or finished, so a URL cannot be changed after the
        /// first download.
        /// </summary>
        public void SetImageUrl(string url)
        {
            if (!this.IsRequest && !IsDone)
            {
                this.ImageUrl = url;
                WWWManager.Instance.StartCoroutine(Request());
                IsRequest = true;
            }
        }

        public IEnumerator Request()
        {
            WWW www = new WWW(WWWUtil.chageURLWithNoSSL(ImageUrl));
            yield return www;

            // A failed download still ends as done, with a null image. On success the callback
            // runs before IsDone is set, so calling CheckImage from inside that callback returns
            // false.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Image Request Error : " + www.error);
                IsDone = true;
                this.SetImage(null);
            }
            else
            {
                this.SetImage(www.texture);
                IsDone = true;
            }

            www.Dispose();
        }

        void SetImage(Texture tex)
        {
            this.Image = tex;
            if (EndCallBack != null)
            {
                EndCallBack(this);
            }
        }
    }
}
