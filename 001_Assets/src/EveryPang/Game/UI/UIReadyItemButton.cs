/*
 * A toggle button for a pre-stage item. Init reads whether the stage disables the item.
 * UpdateButton then runs every frame to grey the button out, or to show either the owned count or
 * a plus icon when none are owned. Pressing the button shows a tooltip, or opens the buy popup
 * when the item is selected but none are owned. Init must run before Update, because the toggle is
 * only fetched there.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class UIReadyItemButton : MonoBehaviour
	{
		public int itemId;
		
		public UISprite buttonBg;
		public UISprite countBg;
		public UISprite plusIcon;
		
		public UILabel countLabel;
		
		public UIToggle toggle { get; private set; }
		
		/// <summary>
		/// Reads the toggle, so it is only valid after Init.
		/// </summary>
		public bool select { get { return toggle.value; } }
		
		public bool isDisable { get; private set; }
		
		void Update()
		{
			UpdateButton();
		}
		
		public void Init(int stage_id)
		{
			toggle = GetComponent<UIToggle>();
			// Items start unselected.
			toggle.startsActive = false;
			
			try
			{
				// Any failure reading the stage row, such as an empty result, leaves the item
				// enabled.
				MyData.Data.mst_stage data_ = MyData.Data.DataManager.Getmst_stage_stage_index(stage_id)[0];
                switch(itemId)
                {
                    // Only these two item ids can be disabled by the stage, and only when its flag
                    // equals 1.
                    case 110020:			isDisable = data_.Lion_Item == 1;			break;				
                    case 110030:			isDisable = data_.Bomb_Item == 1;			break;
                    default:														isDisable = false;							break;
                }			
			}
			catch(System.Exception)
			{
				isDisable = false;
			}
			
			UpdateButton();
		}
		
		public void UpdateButton()
		{
			if(isDisable)
			{
				buttonBg.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				countBg.gameObject.SetActive(false);
				plusIcon.gameObject.SetActive(false);
			}
			else
			{
                int count_ = GetItemCount();
				
				buttonBg.color = Color.white;
				
				// In the plus state, the plus icon hides once the player owns some; on the next
				// frame the else branch restores the count badge and its text.
				if(plusIcon.gameObject.activeSelf)
				{
					if(count_ > 0)
					{
						plusIcon.gameObject.SetActive(false);
					}
				}
				else
				{
					// After the plus or disabled state, the count badge is brought back and the
					// plus icon hidden.
					if(!countBg.gameObject.activeSelf)
					{
						countBg.gameObject.SetActive(true);
						plusIcon.gameObject.SetActive(false);
					}
					
					if(count_ > 0)
					{
						int count_2 = count_;
						// A selected item is shown as already spent; 3 owned and selected shows 2.
						if(select) --count_2;
						
						countLabel.text = count_2.ToString();
					}
					else
					{
						countBg.gameObject.SetActive(false);
						plusIcon.gameObject.SetActive(true);
					}
				}	
			}
		}
		
		public void OnButtonDown()
		{
			UIReadyItemTooltip.Alignment alignment;
			// The tooltip tail follows the button's x position relative to its parent: negative
			// gives left, positive gives right, zero gives centre.
			if(transform.localPosition.x < 0.0f)
				alignment = UIReadyItemTooltip.Alignment.LEFT;
			else if(transform.localPosition.x > 0.0f)
				alignment = UIReadyItemTooltip.Alignment.RIGHT;
			else
				alignment = UIReadyItemTooltip.Alignment.CENTER;
			
			if(isDisable)
			{
				// A disabled item cannot stay selected; the tooltip explains why instead.
				toggle.value = false;
				GameUIManager.I.stageFailDialog.itemTooltip.Enable(true, StringLocalUtil.GetStrTable("start_item_explain"), alignment);
			}
			else if(select)
			{
                int _count = GetItemCount();
                if(_count <= 0)
                {
                    toggle.value = false;
                    // With none owned, the selection is undone and the buy popup opens for this
                    // item.
                    OutGame.OutGameUIManager.Instance.OpenPopUpUI(OutGame.eOutGamePopUpUIType.POP_BuyItem, new PopItemBuyData(itemId, null, null, null));
                }
                else
                {
					GameUIManager.I.stageFailDialog.itemTooltip.Enable(true, StringLocalUtil.GetStrTable(string.Format("desc_item_{0}", itemId)), alignment);
				}
            }
		}

        private int GetItemCount()
        {
            int result_ = 0;
			
			item_info iteminfo_ = UserInfoManager.Instance.UserInfo.itemInfo.GetItemInfo(itemId);
			
			// A missing item record counts as zero.
			if(iteminfo_ != null) result_ = iteminfo_.vol;
			else result_ = 0;

			return result_;
        }
	}
}
