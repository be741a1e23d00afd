/*
 * Turns goodsTypeName_ into an eGoodsType once in Awake. After that, every frame shows how many of
 * that goods type the user has, with group separators. Frames where UserInfoManager has no
 * instance are skipped.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uGoodsCountLabel : MonoBehaviour
    {
        [SerializeField]
        private UILabel goodsCount_;
        [SerializeField]
        private string goodsTypeName_ = string.Empty;

        private MyData.Data.eGoodsType goodsType_;

        #region Unity Event
        private void Awake()
        {
            // Enum.IsDefined needs the exact, case-sensitive member name; any other text leaves
            // goodsType_ at the enum's default value.
            if (Enum.IsDefined(typeof(MyData.Data.eGoodsType), goodsTypeName_))
            {
                goodsType_ = (MyData.Data.eGoodsType)Enum.Parse(typeof(MyData.Data.eGoodsType), goodsTypeName_);
            }
        }

        private void Update()
        {
            if(UserInfoManager.Instance == null)
            {
                return;
            }

            // N0 adds group separators and drops decimals; for example, 1234567 becomes 1,234,567
            // under an English culture.
            goodsCount_.text = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(goodsType_).ToString("N0");
        }
        #endregion
    }
}
