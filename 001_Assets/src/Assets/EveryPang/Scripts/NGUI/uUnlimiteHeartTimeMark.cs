/*
 * Shows a mark with the time left on unlimited hearts, refreshed ten times a second. A running hot
 * time event is checked first and its remaining time is shown. Otherwise an active unlimited heart
 * period shows its own remaining time, and when neither applies the mark is hidden.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uUnlimiteHeartTimeMark : MonoBehaviour
    {
        [SerializeField]
        GameObject markObj_;

        [SerializeField]
        UILabel unlimitHeartRemainTime_;

        private void Start()
        {
            InvokeRepeating("UpdateMark", 0f, 0.1f);
        }
        void UpdateMark()
        {
            if (UserInfoManager.Instance == null)
            {
                return;
            }

            bool isShow = false;
            if (UserInfoManager.Instance.UserInfo.noticeInfo_.IsHotTimeEventEnd() == false)
            {
                isShow = true;
                // Hours, minutes and seconds are two digits each and Days are not shown; e.g. 1
                // day 2 h 3 min 4 s displays 02:03:04.
                System.TimeSpan currentTimeSpan = UserInfoManager.Instance.UserInfo.noticeInfo_.GetHotTimeEventEndTimeSpan();
                unlimitHeartRemainTime_.text = string.Format("{0}:{1}:{2}", currentTimeSpan.Hours.ToString("00"), currentTimeSpan.Minutes.ToString("00"), currentTimeSpan.Seconds.ToString("00"));
            }
            else if (UserInfoManager.Instance.UserInfo.goodsInfo.IsUnlimitHeartTimeEnd() == false)
            {
                isShow = true;
                System.TimeSpan currentTimeSpan = UserInfoManager.Instance.UserInfo.goodsInfo.GetUnlimitHeartEndTimeSpan();
                unlimitHeartRemainTime_.text = string.Format("{0}:{1}:{2}", currentTimeSpan.Hours.ToString("00"), currentTimeSpan.Minutes.ToString("00"), currentTimeSpan.Seconds.ToString("00"));
            }
    

            // Hiding the mark leaves the last text on the label.
            markObj_.SetActive(isShow);
        }
    }
}
