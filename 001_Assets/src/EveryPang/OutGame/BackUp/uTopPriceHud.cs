/*
 * On click, opens the screen for the configured goods type: the heart-charge popup, the ruby shop
 * popup on its package tab, or the gold-charge sub UI.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uTopPriceHud : MonoBehaviour
	{
		public enum TopPriceHudType
		{ 
			Heart, 
			Ruby, 
			Gold
		}

		[SerializeField]
		private TopPriceHudType goodsType_; 

		public void OnclickHud()
		{
			switch(goodsType_)
			{
			case TopPriceHudType.Heart:     OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_HeartCharge); break;
			case TopPriceHudType.Ruby:      OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, new RubyShopData(suRubyShop.ShopTabs.Package)); break;
			case TopPriceHudType.Gold:      OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_GoldCharge); break;
            }
		}
	}
}
