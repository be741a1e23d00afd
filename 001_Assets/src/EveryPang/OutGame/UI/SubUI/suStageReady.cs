/*
 * Runs the pre-stage screen, where the player sees the stage number, mission, clear grade, ranking
 * and selected character, and picks ready items before starting. Awake builds a sorted table of
 * ready-kind items, and InitItemInfo maps that table by index onto ItemControls. OnOpened reloads
 * every section, resets each item slot to unclicked and empties cachedUseItemIdList, so item
 * choices never carry over between openings. OnClickItem toggles item ids in that list, and
 * OnClickStartBtn hands the list to the user's item info before StageManager starts the stage.
 * Update keeps the shown character moving by replaying its "action" animation on a 3-second cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using MyData.Data;

namespace EveryPang.OutGame
{
	public class uiStageReadyControlOption : OutGameUIOptionBase
	{
		/// <summary>
		/// When false, OnClickChar ignores taps on the character.
		/// </summary>
		public bool IsShowCharInfo { get; private set; }
		/// <summary>
		/// When set, this is passed to StageManager.StartCurrentStage instead of StageStartEnd.
		/// </summary>
		public System.Action StartEndCallback  { get; private set; }

		public uiStageReadyControlOption(bool showcharinfo, System.Action onstartclick)
		{
			IsShowCharInfo = showcharinfo;
			StartEndCallback = onstartclick;
		}
	}
	public class suStageReady : uOutGameSubUIBase
	{
		public GameObject tooltipGO;
		public UILabel tooltipLB;
		public Transform tooltipTail;
		/// <summary>
		/// Set at the end of OnOpened; opening with a null option keeps whatever was stored before.
		/// </summary>
		private uiStageReadyControlOption uidata;
		public UISprite bonusSP;

		/// <summary>
		/// Ready-kind item rows sorted by item_array; entry i feeds ItemControls[i].
		/// </summary>
		public List<MST_ITEM> cachedTableData = new List<MST_ITEM>();
		/// <summary>
		/// item_midx values the player has toggled on; emptied on every OnOpened.
		/// </summary>
		private List<int> cachedUseItemIdList = new List<int>();
		/// <summary>
		/// Time.time after which Update may replay the "action" animation.
		/// </summary>
		private float nextAnimationTime;

		[System.Serializable]
		public class StageInfo
		{
			public UILabel stageNum_;
			public UISprite clearGradeImg_;
		}

		[SerializeField]
		private uTweenStarter tweenStarter_;
		[SerializeField]
		private StageInfo stageInfo_;
		[SerializeField]
		private UILabel missionTitle_;
		public Transform charRoot;
		/// <summary>
		/// Character index of loadCharObj; 0 means nothing has been loaded yet.
		/// </summary>
		int loadedCharMidx = 0;
		GameObject loadCharObj;
		Game.GameCharacterBase loadCharBase;

		public ItemControl[] ItemControls;

		[SerializeField]
		private uRankingList rankingList_;

		//常駐イベントスプライト
		[SerializeField]
		private GameObject resourceStageMark_;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_StageReady;
		}

		/// <summary>
		/// The ascending sort puts rows with item_array 0 ahead of positive ones. The loop then
		/// strips those rows from the front until it reaches the first nonzero value. For
		/// item_array values 0, 0, 2, 1 the list ends as 1, 2.
		/// </summary>
		void Awake()
		{
			cachedTableData.Clear();
			cachedTableData = new List<MST_ITEM>(DataManager.GetMST_ITEM_item_kind(eItemKind.Ready));

			cachedTableData.Sort((lhs,rhs)=> 
			{
				return lhs.item_array.CompareTo(rhs.item_array);
			});

			while(true)
			{
				if (cachedTableData.Count > 0 && cachedTableData != null)
				{
					if (cachedTableData[0].item_array == 0)
						cachedTableData.RemoveAt(0);
					else
						break;
				}
				else
					break;
			}
		}
		#region Life_Cycle
		/// <summary>
		/// Every 3 seconds, while a character is loaded, starts a one-shot "action" animation
		/// unless that animation is already the current one.
		/// </summary>
		void Update()
		{
			if (nextAnimationTime <= Time.time && loadCharBase != null)
			{
				nextAnimationTime = Time.time + 3f;
				if (loadCharBase.skeletonAnimation.AnimationName != "action")
				{
					loadCharBase.PlayAnimation("action", false);
				}
			}
		}
		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);
			LoadSelectSpinChar();
			InitResourceStageInfo();
			InitStageInfo();
			InitItemInfo();
			// Clearing each slot's click state along with cachedUseItemIdList keeps the slot
			// highlights in step with the empty selection.
			for (int i = 0; i < ItemControls.Length; ++i)
			{
				ItemControls[i].ChangeClickState(false);
			}
			cachedUseItemIdList.Clear();
			InitRankingInfo();
			if (_optionBase != null) uidata = _optionBase as uiStageReadyControlOption;
		}
		#endregion
		#region OnClick
		public override void OnClickClose()
		{
			base.OnClickClose();

			// The sub UI closes only in the tween's completion callback, so it stays on screen
			// until the "close" animation ends.
			tweenStarter_.PlayForward("close", () => {
				OutGameUIManager.Instance.CloseSubUI(this);
			});
		}

		public void OnClickChar()
		{
			// A missing option (uidata null) allows the character info popup; only an option with
			// IsShowCharInfo false blocks it.
			if (uidata != null && !uidata.IsShowCharInfo)
			{
				return;
			}
			mst_character charTable = null;
			// If the selected character has no spine asset, a fixed character row is shown
			// instead, but the char info passed along still comes from the selected IDX.
			if (ResourceManager.Instance.IsExitsCharacterSpine(UserInfoManager.Instance.SelectCharMIDX))
			{
				charTable = DataManager.Getmst_character(UserInfoManager.Instance.SelectCharMIDX);
			}
			else 
			{
				charTable = DataManager.Getmst_character(201101);
			}

			OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharInfo, new popCharInfo.popCharInfoData(charTable, UserInfoManager.Instance.SearchCharInfoFromIDX(UserInfoManager.Instance.SelectCharIDX)));
		}
		#endregion

		#region PlayForward Callback
		void OnPlayReverseFinished()
		{
			OutGameUIManager.Instance.CloseSubUI(this);
		}

		public void OnEnable()
		{

		}
		public void OnClickStartBtn()
		{
			bool isCanRetryGame = false;

			// The heart check is skipped while a hot-time event or unlimited-heart period is still
			// running. Otherwise CheckEnoughAndOpenGoodsBuyRecommendPopup must confirm at least
			// one heart, or the start is aborted; that call may open a purchase popup.
			isCanRetryGame = UserInfoManager.Instance.UserInfo.noticeInfo_.IsHotTimeEventEnd() == false || UserInfoManager.Instance.UserInfo.goodsInfo.IsUnlimitHeartTimeEnd() == false;

			if (isCanRetryGame == false && 
			    OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(eGoodsType.Heart, 1) == false)
			{
				return;
			}
			// 게임 시작하기 전에 아이템 사용정보를 넣고, 로컬은 매번 서버와 동기화 해주어야 한다.
			UserInfoManager.Instance.UserInfo.itemInfo.SetReadySelectItemList (cachedUseItemIdList);

			com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN"));
			Debug.Log("Adjust Tracked <<< YOUR_ADJUST_EVENT_TOKEN >>>");

			// A caller-supplied StartEndCallback replaces the default StageStartEnd, so the scene
			// transition below runs only when no callback was given.
			if (uidata != null && uidata.StartEndCallback != null)
			{
				StageManager.Instance.StartCurrentStage(uidata.StartEndCallback);
			}
			else
			{
				StageManager.Instance.StartCurrentStage(StageStartEnd);
			}
		}

		/// <summary>
		/// Stops the menu music, then fades and reloads. Inside the fade-reload callback it frees
		/// textures and the map stage, starts the in-game load, unloads unused assets and zeroes
		/// stageSucceedCount.
		/// </summary>
		void StageStartEnd()
		{
			SoundManager.Instance.StopBgm ();
			OutGameUIManager.Instance.FadeReloadAssetBundle(()=> 
			{
				ResourceManager.Instance.ClearAllTexture();
				MapStageTable.Instance.ClearStage();

				// 여기서 시도 횟수 초기화 ( 스테이지 바꿀 때, 게임에 시작해서 했을 때
				LoadingManager.InGameLoad();
				Resources.UnloadUnusedAssets();
				UserInfoManager.Instance.UserInfo.stageInfo_.stageSucceedCount = 0;
			});
		}

		#endregion
		#region methods
		/// <summary>
		/// Shared click handler for every item slot, installed by InitItemInfo.
		/// </summary>
		void OnClickItem(ItemControl item)
		{
			if (item.IsDisable)
			{
				// Turning the tooltip off and on again re-fires its enable handling even when it
				// is already showing. Its tail is then moved to the clicked slot's x position.
				tooltipGO.SetActive(false);
				tooltipGO.SetActive(true);

				var localPos = tooltipTail.localPosition;
				localPos.x = item.transform.localPosition.x;
				tooltipTail.localPosition = localPos;
				tooltipLB.text = StringLocalUtil.GetStrTable("start_item_explain");
				return;
			}
			else
			{
				// 아이템이 부족하면 구매할지 알려주는 팝업을 보여준다.
				if (item.cachedData == null || item.cachedData.vol == 0)
				{
					var popBuyItem = (popReadyItemBuy)OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_BuyItem, 
					                                                                         new PopItemBuyData(item.cachedTableData.id,
					                                                                                            (cs_item_buy_c data) =>
					                                                                                            {

					}, () =>
					{
						OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, new RubyShopData(suRubyShop.ShopTabs.Ruby));
					}, () =>
					{
						OutGameUIManager.Instance.ClosePopUpUI();
					}));
					// After a purchase the slots are rebuilt so the new owned count appears; the
					// bought item is not selected automatically.
					popBuyItem.ItemBuyCompleat  = () => 
					{
						// 선행 구매시 아이템들의 보유 갯수를 갱신 시켜준다.
						InitItemInfo();
					};
				}
				// 아이템을 보유하고 있으면 클릭시 정보를 보여준다.
				else
				{
					tooltipGO.SetActive(false);
					tooltipGO.SetActive(true);

					var localPos = tooltipTail.localPosition;
					localPos.x = item.transform.localPosition.x;
					tooltipTail.localPosition = localPos;
					tooltipLB.text = StringLocalUtil.GetStrTable(item.cachedTableData.item_desc_id);

					// 이미 클릭한 아이템이면
					if (cachedUseItemIdList.Contains(item.cachedData.item_midx))
					{
						// Clicking a selected item again removes it, so two taps on the same item
						// leave the list as it started. ChangeClickState then mirrors the final
						// membership.
						cachedUseItemIdList.Remove(item.cachedData.item_midx);
					}
					// 클릭하지 않은 아이템이면
					else
					{
						cachedUseItemIdList.Add(item.cachedData.item_midx);
					}
					item.ChangeClickState(cachedUseItemIdList.Contains(item.cachedData.item_midx));
				}
				return;
			}
		}
		// 아이템 테이블 정보를 넣어준다.
		void InitItemInfo()
		{
			var stageData = DataManager.Getmst_stage_stage_index(StageManager.Instance.GetCurSelectedStageID());
			mst_stage stageTable = null;
			if (stageData != null && stageData.Length > 0)
			{
				stageTable = stageData[0];
			}

			for (int i = 0, max = ItemControls.Length; i < max; ++i)
			{
				ItemControls[i].SetData(cachedTableData[i], UserInfoManager.Instance.GetItemInfo(cachedTableData[i].id), stageTable);
				ItemControls[i].ClickItemDel = OnClickItem;
			}
		}
		//	スチール交換対象ステージマーク表示
		void InitResourceStageInfo()
		{
			var stageId = StageManager.Instance.GetCurSelectedStageID();
			var chapterIndex = DataManager.Getmst_stage_stage_index(stageId)[0].chapter_index;
			mst_village_restore[] tables = null;
			try
			{
				tables = DataManager.Getmst_village_restore_chapter(chapterIndex);
			}
			catch
			{
			}
			if (tables == null) return;

			var on = false;
			for (int i = 0; i < tables.Length; ++i)
			{
				if (stageId == tables[i].stage1)
				{
					on = true;
					break;
				}
				else if (stageId == tables[i].stage2)
				{
					on = true;
					break;
				}
				else if (stageId == tables[i].stage3)
				{
					on = true;
					break;
				}
				else if (stageId == tables[i].stage4)
				{
					on = true;
					break;
				}
				else if (stageId == tables[i].stage5)
				{
					on = true;
					break;
				}
				else if (stageId == tables[i].stage6)
				{
					on = true;
					break;
				}
				else if (stageId == tables[i].stage7)
				{
					on = true;
					break;
				}
			}
			resourceStageMark_.SetActive(on);
		}
		// 스테이지 정보를 넣어준다.
		void InitStageInfo()
		{
			var stageId = StageManager.Instance.GetCurSelectedStageID();
			// For example, stage id 15 displays as "STAGE 15".
			stageInfo_.stageNum_.text = string.Format("STAGE {0}", stageId);
			InitMissionInfo();
			InitClearGradeInfo();
		}
		// 캐릭터 애니메이션을 셋팅한다.
		void LoadSelectSpinChar()
		{
			if (loadCharObj != null && loadedCharMidx > 0)
			{
				if (loadedCharMidx == UserInfoManager.Instance.SelectCharMIDX)
				{
					return;
				}
				else 
				{
					Destroy(loadCharObj);
				}
			}
			loadedCharMidx = UserInfoManager.Instance.SelectCharMIDX;
			loadCharObj = ResourceManager.Instance.InstantiateSpin(UserInfoManager.Instance.SelectCharMIDX, 110, "UI");
			loadCharObj.transform.SetParent(charRoot);
			loadCharObj.transform.localPosition = Vector3.zero;
			loadCharObj.transform.localScale = Vector3.one;
			// Moving the whole hierarchy onto charRoot's layer makes the model render with the
			// rest of this UI.
			NGUITools.SetLayer(loadCharObj, charRoot.gameObject.layer);
			loadCharBase = loadCharObj.GetComponent<Game.GameCharacterBase>();
			if (loadCharBase != null)
			{
				// Only a model with a GameCharacterBase gets a random starting animation and sound
				// and starts the 3-second cycle in Update.
				Util.SpineRandomAnimationPlay(loadCharBase);
				Util.SpineRandomSoundPlay(loadCharBase);
				nextAnimationTime = Time.time + 3f;
			}
		}
		// 미션 정보 타이틀을 셋팅한다.
		void InitMissionInfo()
		{
			var missionS = "mission_";
			var stageTable = DataManager.Getmst_stage_stage_index(StageManager.Instance.CurSelectedStageID_)[0];
			missionS += stageTable.stage_kind.ToString();
			missionTitle_.text = StringLocalUtil.GetStrTable(missionS);
		}
		// 클리어 등급 정보를 보여준다.
		void InitClearGradeInfo()
		{
			int clearGrade = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(StageManager.Instance.GetCurSelectedStageID());
			var clearGradeSpriteName = string.Empty;
			var bonusSpriteName = string.Empty;
			// Grade 0 and any value outside 1 to 3 fall to the default branch and clear both
			// sprites.
			switch (clearGrade)
			{
			case 0:
			default:
				clearGradeSpriteName = string.Empty;
				bonusSpriteName = string.Empty;
				break;
			case 1:
				// 동
				clearGradeSpriteName = "icon_90_bronze";
				// 보너스 5%
				bonusSpriteName = "icon_plus5";
				break;
			case 2:
				// 은
				clearGradeSpriteName = "icon_90_silver";
				// 보너스 10%
				bonusSpriteName = "icon_plus10";
				break;
			case 3:
				// 금
				clearGradeSpriteName = "icon_90_gold";
				// 보너스 15%
				bonusSpriteName = "icon_plus15";
				break;

			}
			bonusSP.spriteName = bonusSpriteName;
			stageInfo_.clearGradeImg_.spriteName = clearGradeSpriteName;
		}

		void InitRankingInfo()
		{
			// OnLoginWithLoginButton is passed to the ranking list as its login callback.
			rankingList_.Init(StageManager.Instance.GetCurSelectedStageID(), OnLoginWithLoginButton);
		}

		public void OnLoginWithLoginButton()
		{
			RefreshMainUI();
		}

		private void RefreshMainUI()
		{
		}
		#endregion
	}
}
