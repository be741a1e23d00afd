/*
 * Review request popup. Each opening raises a locally saved display count by one. Confirming sends
 * a review request to the server, and its completion callback marks the user's review info, closes
 * the popup and opens the store page.
 */
using UnityEngine;
using MyData.Data;


namespace EveryPang.OutGame
{
    /// <summary>
    /// reviewer request official guideline
    /// </summary>
    public class popReviewRequest : uOutGamePopUpUIAnimationBase
    {
        #region Logic
            public override eOutGamePopUpUIType GetUIType() { return eOutGamePopUpUIType.POP_ReviewRequest; }

            /// <summary>
            /// 팝업이 열림
            /// </summary>
            public override void OnOpened(OutGameUIOptionBase _optionBase = null)
            {
                base.OnOpened(_optionBase);

                int valueInt = 0;
                // Reads the stored count, adds one and writes it back under the same key, so the
                // count grows by one for every opening.
                SaveLocalUtil.GetValue("ReviewPopupDisplayedCount", out valueInt);
                valueInt++;
                SaveLocalUtil.SaveValue("ReviewPopupDisplayedCount", valueInt);
            }

            public void OnClickConfirm()
            {
                // Starts from the default error-parsing delegate set, so errors follow that shared
                // handling while success runs the callback set below.
                DelegateSet<cs_review_set_c> delSet = DelegateSet<cs_review_set_c>.DefaultErrorParsing;

                // Saving, closing and opening the store all wait for the server's completion
                // callback, not for the request being sent.
                delSet.SetCompleteDel(()=>
                {
                    // save
                    UserInfoManager.Instance.UserInfo.reviewInfo_.SetInfo(1);
                    // close this
                    OutGameUIManager.Instance.ClosePopUpUI();

                    // The store page opens only after the review info is saved and the popup is
                    // closed.
                    string url = string.Empty;
                    url = "market://details?id=com.example.game";
                    Application.OpenURL(url);
                });

                WWWRequest.Requestreview_set(delSet, null);
            }
        #endregion
    }
}
