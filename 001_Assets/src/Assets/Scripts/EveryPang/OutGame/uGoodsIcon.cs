/*
 * Shows a goods icon: Init takes the goods type, id and volume, and when sprite_ is assigned, sets
 * its sprite name from Define.GetGoodsSpriteName.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uGoodsIcon : MonoBehaviour
    {
        [SerializeField]
        private UITexture texture_;
        [SerializeField]
        private UISprite sprite_;
        public void Init(MyData.Data.eGoodsType _goodsType, int _goodsId, int _goodsVol)
        {
            if (texture_ != null)
            {

            }
            if (sprite_ != null)
            {
                sprite_.spriteName = Define.GetGoodsSpriteName(_goodsType, _goodsId, _goodsVol);
            }
        }
    }
}
