/*
 * Updates the heart recharge label ten times a second. A running hot time event wins and shows its
 * text in orange. Otherwise an active unlimited heart period, a heart count of 5 or more, or zero
 * remaining recharge seconds shows the max text. Any other case shows the time left as
 * minutes:seconds.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uHeartRechargeTimer : MonoBehaviour
    {
        [SerializeField]
        UILabel rechargeTimer_;

        private void Start()
        {
            // First call at once, then one every 0.1 s.
            InvokeRepeating("UpdateTimer", 0f, 0.1f);
        }
        void UpdateTimer()
        {
            if (UserInfoManager.Instance == null)
            {
                return;
            }

            // Reset on each tick because only the hot time branch sets a different color.
            rechargeTimer_.color = Color.white;

            if (UserInfoManager.Instance.UserInfo.noticeInfo_.IsHotTimeEventEnd() == false)
            {
                rechargeTimer_.text = StringLocalUtil.GetStrTable("heart_hot");
                rechargeTimer_.color = new Color(1f,0.3529412f,0f);
                return;
            }

            if (UserInfoManager.Instance.UserInfo.goodsInfo.IsUnlimitHeartTimeEnd() == false)
            {
                rechargeTimer_.text = StringLocalUtil.GetStrTable("heart_max");
            }
            else if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart)
                >= 5 || UserInfoManager.Instance.UserInfo.goodsInfo.RecievedHeartRechargeRemainSecond_ == 0)
            {
                rechargeTimer_.text = StringLocalUtil.GetStrTable("heart_max");
            }
            else
            {
                System.TimeSpan currentTimeSpan = Util.GetRemainTimeSpan(UserInfoManager.Instance.UserInfo.goodsInfo.HeartRechargeTime_);
                // Only the Minutes and Seconds parts are shown; e.g. 4 min 7 s gives 04:07, and
                // any hours are dropped.
                int minute = currentTimeSpan.Minutes;
                int second = currentTimeSpan.Seconds;
                rechargeTimer_.text = string.Format("{0}:{1}", minute.ToString("00"), second.ToString("00"));
            }
        }

    }
}
