/*
 * Shows the stage-fail result: a sad character, the stage's best medal if there is one, ready-item
 * buttons for a retry, and any smartBalanceInfoArray rewards as popups one at a time. Enable fills
 * the labels and copies the reward array. EnableEnd then either calls the base EnableEnd when
 * there is nothing to show, or starts the popup steps. Update steps between showing a popup (1),
 * waiting in the unhandled step 99, and step 2, which the popup's close callback sets. Step 2
 * shows the next reward or enables the buttons.
 */
using UnityEngine;
using System.Linq;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class UIStageFailDialog : UIDialogBase
	{
		public Transform characterRoot;
		public GameObject heartObject;
		public MultipleNGUISprite medalIcon;
		public MultipleNGUISprite medalBonus;
		public UILabel titleLabel;
		public UILabel itemInfoLabel;
		public UIReadyItemButton[] itemButton;
		public UIReadyItemTooltip itemTooltip;
		public uRankingList rankingList;

		private GameCharacterBase _character;
		/// <summary>
		/// Stays null when the fail info has no array; EnableEnd treats null the same as empty.
		/// </summary>
		private System.Collections.Generic.List<EveryPang.OutGame.sb_info> _sbInfoList;


		protected override void Update()
		{
			base.Update();

			_stepTime += Time.deltaTime;
			switch(_step)
			{
			case 0: break;
			case 1:
				// Half a second after each step entry, pops up the first reward with fixed
				// localized title and message.
				if(_stepTime >= 0.5f)
				{
					OutGame.sb_info sb_info = _sbInfoList[0];
					
					var goodsData = new OutGame.GoodsData((MyData.Data.eGoodsType)sb_info.goods_type, sb_info.goods_price, sb_info.goods_vol);
					OutGame.popItemGetData data = new OutGame.popItemGetData(goodsData);
					data.title_ = OutGame.StringLocalUtil.GetStrTable("cheerup_pop");
					data.message_ = OutGame.StringLocalUtil.GetStrTable("cheerup_heart");
					OutGame.OutGameUIManager.Instance.OpenPopUpUI(OutGame.eOutGamePopUpUIType.POP_ItemGet, data).onClosed_ = () =>
					{
						SetStep(2);
					};
					
					// The entry is removed as soon as its popup opens, and step 99 waits until
					// onClosed_ sets step 2.
					_sbInfoList.RemoveAt(0);
					SetStep(99);
				}
				break;
			case 2:
				if(_sbInfoList != null && _sbInfoList.Count > 0)
				{
					SetStep(1);
				}
				else
				{
					EnableSelectable(true);
					SetStep(99);
				}
				break;
			}
		}

		protected override void OnEscapeClick()
		{
			OnCloseButtonDown();
		}


		// ##### Event
		public void OnCloseButtonDown()
		{
			if(!isEnable)
			{
				return;
			}
			if(!isEnableSelectable)
			{
				return;
			}

			// Selection is turned off after reporting the fail, so a second press is ignored.
			GameManager.I.OnStageFail();

			EnableSelectable(false);
		}

		public void OnRestartButtonDown()
		{
			if(!isEnable)
			{
				return;
			}
			if(!isEnableSelectable)
			{
				return;
			}

			// A retry is allowed while the player has at least one heart, or while either the
			// hot-time event or the unlimited-heart time has not ended; otherwise the heart charge
			// popup opens.
			if(EveryPang.OutGame.UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) > 0 || !UserInfoManager.Instance.UserInfo.noticeInfo_.IsHotTimeEventEnd() || !UserInfoManager.Instance.UserInfo.goodsInfo.IsUnlimitHeartTimeEnd())
			{
				// Collects the ids of the selected item buttons and stores them before the
				// restart, so the retry begins with the same ready items.
				System.Collections.Generic.List<int> readySelectItemIdList = new System.Collections.Generic.List<int>();
				for(int i = 0; i < itemButton.Length; i++)
				{
					if(itemButton[i].select)
                    {
						readySelectItemIdList.Add(itemButton[i].itemId);
					}
				}

				// 준비한 아이템들
				EveryPang.OutGame.UserInfoManager.Instance.UserInfo.itemInfo.SetReadySelectItemList(readySelectItemIdList);
				// ------------------ //

				GameManager.I.OnStageRestart();

				EnableSelectable(false);
			}
			else
			{
				EveryPang.OutGame.OutGameUIManager.Instance.OpenPopUpUI(EveryPang.OutGame.eOutGamePopUpUIType.POP_HeartCharge, null);
			}
		}

		// ##### Implementation
		protected override void EnableStart()
		{
			base.EnableStart();

			rankingList.Init(GameManager.I.stageId, null);
		}

		protected override void EnableEnd()
		{
			if(_sbInfoList == null || _sbInfoList.Count == 0)
			{
				base.EnableEnd();
			}
			else
			{
				// With rewards queued, the base EnableEnd is not called; the buttons are enabled
				// by step 2 after the last popup.
				SetStep(1);
			}

			// The heart object is shown in both branches.
			heartObject.gameObject.SetActive(true);
		}

		public void Enable(bool enable_, GameManager.StageFailInfo stage_fail_info)
		{
			base.Enable(enable_);
			if(isEnable)
			{
				// Information
				SetCharacter(GameManager.I.characterMIDX);

				int medalGrade = EveryPang.OutGame.UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(GameManager.I.stageId);
				// A grade of 0 or less hides both medal sprites; otherwise both show that grade.
				if(medalGrade > 0)
				{
					medalIcon.gameObject.SetActive(true);
					medalIcon.SetSprite(medalGrade);

					medalBonus.gameObject.SetActive(true);
					medalBonus.SetSprite(medalGrade);
				}
				else
				{
					medalIcon.gameObject.SetActive(false);
					medalBonus.gameObject.SetActive(false);
				}

				titleLabel.text = string.Format("STAGE {0}", GameManager.I.stageId);
				
				for(int i = 0; i < itemButton.Length; i++)
				{
					itemButton[i].Init(GameManager.I.stageId);
				}

				if(stage_fail_info.smartBalanceInfoArray != null)
				{
					_sbInfoList = stage_fail_info.smartBalanceInfoArray.ToList();
				}
			}
		}

		private void SetCharacter(int character_midx)
		{
			GameObject obj = OutGame.ResourceManager.Instance.InstantiateSpin( character_midx, 13, "UI");
			
			obj.transform.SetParent(characterRoot);
			obj.transform.position = characterRoot.position;
			obj.transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
			NGUITools.SetLayer(obj, LayerMask.NameToLayer("UI"));

			_character = obj.GetComponent<GameCharacterBase>();
			_character.PlayAnimation("sad", true);
		}
	}
}
