/*
 * Shows one invite reward row with its goal count, amount and goods icon. Clicks reach the owner
 * only while the reward is not yet received. UpdateItem lets the owner change that state without
 * rebuilding the row.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class friendObnenixRewardItem : MonoBehaviour
    {
        public GameObject receivedGO;
        public UILabel goalLB;
        public UILabel rewardLB;
        public UISprite rewardSP;
        public System.Action<friendObnenixRewardItem> clickDel;

        bool IsReceived = false;

        public void Init(MyData.Data.MST_OBNENIX_INVITE table, bool received, System.Action<friendObnenixRewardItem> click)
        {
            clickDel = click;
            IsReceived = received;
            receivedGO.SetActive(IsReceived == true);
            rewardLB.text = "+" + table.goods_vol;
            // The icon name depends on goods type, price and volume together, not on the type
            // alone.
            rewardSP.spriteName = Define.GetGoodsSpriteName(table.goods_type, table.goods_price, table.goods_vol);
            string strStage = StringLocalUtil.GetStrTable("invite_reward_07");
            // invite_success fills {0} of the localized goal text, so a value of 3 shows the goal
            // as 3.
            goalLB.text = string.Format(strStage, table.invite_success);
        }

        public void UpdateItem(bool received)
        {
            IsReceived = received;
            receivedGO.SetActive(IsReceived == true);
        }

        public void OnClickItem()
        {
            // 보상받을수 있는지 체크
            if (IsReceived == true)
                return;

            // Received rows return above, so the handler only sees clicks on rewards not yet
            // received.
            if (clickDel != null)
                clickDel(this);
        }
    }
}
