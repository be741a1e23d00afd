/*
 * Shows the daily login reward popup. On opening, Init reads one daily reward row from master
 * data, fills the reward icon, the count label and a message built from localized strings, and
 * plays a sound effect. A static instance is kept from Awake until OnDestroy and searched for in
 * the scene when missing.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class popLoginReward : uOutGamePopUpUIAnimationBase 
    {
        #region Variables
            private static       popLoginReward instance_           = null;

            [SerializeField] private uGoodsIcon rewardIcon_         = null;
            [SerializeField] private UILabel    message_            = null;
            [SerializeField] private UILabel    itemName_           = null;
        #endregion

        #region Logic
            public static popLoginReward Instance
            {
                get
                {
                    // Falls back to a scene search when Awake has not run yet or the instance was
                    // destroyed.
                    if(instance_ == null)
                        instance_ = FindObjectOfType<popLoginReward>();
                    return instance_;
                }
            }

            protected override void Awake()
            {
                // Keeps the base class's Awake behaviour, which this override would otherwise
                // skip.
                base.Awake();

                instance_ = this;
            }

            public void OnDestroy()
            {
                instance_ = null;
            }

            public override eOutGamePopUpUIType GetUIType() { return eOutGamePopUpUIType.POP_LoginReward; }

            /// <summary>
            /// 팝업이 열림
            /// </summary>
            public override void OnOpened(OutGameUIOptionBase _optionBase = null)
            {
                base.OnOpened(_optionBase);

                Init();
            }

            private void Init()
            {
                // The row key is fixed at 1 here.
                var mstReward = DataManager.GetMST_DAILY_REWARD(1);

                var itemNameDesc = Define.GetGoodsName(mstReward.goods_type, mstReward.goods_price, mstReward.goods_vol);
                var getRewardDesc = StringLocalUtil.GoodsGetDescString(new GoodsData(mstReward.goods_type, mstReward.goods_price, mstReward.goods_vol));
                // The localized "check_maill" text goes on a new line under the reward
                // description.
                getRewardDesc += "\n" + StringLocalUtil.GetStrTable("check_maill");
                message_.text = getRewardDesc;
                // N0 gives no decimals and the culture's group separators, so a volume of 1500
                // shows as +1,500 under a culture that groups with commas.
                itemName_.text = string.Format("+{0}", mstReward.goods_vol.ToString("N0"));
                rewardIcon_.Init(mstReward.goods_type, mstReward.goods_price, mstReward.goods_vol);

                SoundManager.Instance.PlayFx("congratulation", false);
            }
        #endregion
    }
}
