/*
 * Shows one user's characters, three per row, in an infinite scroll view, for the local player or
 * for a friend chosen by uid. Friend data comes from GetOrRequestFriendCharacterListFromServer,
 * which may return null at first; its callback re-runs Init once the list arrives. The list is
 * sorted, and OnUpdateScrollView maps each row back to three list slots.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using MyData.Data;

namespace EveryPang.OutGame
{
	public class UserCharListUIOpenOption : OutGameUIOptionBase
	{
		public int uid_;
	}
	public class suUserCharList : uOutGameSubUIBase
	{
		private UserCharListUIOpenOption openOption_;
		private List<char_info> charInfoList_ = new List<char_info>();

		[SerializeField]
		private uTweenStarter tweenStarter_;

		[SerializeField]
		private UILabel userName_;
		[SerializeField]
		private InfiniteScrollViewControl infinitScrollView_;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_UserCharList;
		}

		#region Life_Cycle
		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);
			// Expects a UserCharListUIOpenOption: any other type throws on the cast, and Init
			// reads uid_ from it directly.
			openOption_ = (UserCharListUIOpenOption)_optionBase;
			Init(openOption_);
		}
		public override void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			base.OnClosed(_optionBase);
		}
		#endregion

		#region OnClick
		public override void OnClickClose()
		{
			base.OnClickClose();
			tweenStarter_.PlayForward("close", delegate{
				OutGameUIManager.Instance.CloseSubUI(this);
			});
		}
		#endregion

		#region methods
		private void Init(UserCharListUIOpenOption _option)
		{
			charInfoList_.Clear();

			if (_option.uid_ == UserInfoManager.Instance.uid)
			{
				userName_.text = Singleton<ObnenixPlatform.PlatformManager>.Instance.NickName;

				charInfoList_ = new List<char_info>(UserInfoManager.Instance.UserInfo.characterInfo.characterInfos);
			}
			else
			{
				// SearchFriend's result is used without a null check, so the uid must be in the
				// friend list.
				var friendInfo = UserInfoManager.Instance.UserInfo.GameFriendInfo.SearchFriend(_option.uid_);
				userName_.text = friendInfo.fb_name;

				cs_friend_char_c characterInfo = UserInfoManager.Instance.UserInfo.friendCharacterInfo_.GetOrRequestFriendCharacterListFromServer(_option.uid_, (__data)=>
				                                                                                                  {
					// 최초 ReqeustServer시 GetOrReq에서 null이 Return 되기 때문에, 다시 해줘야 한다.
					Init(_option);
				});
				if (characterInfo == null)
				{
					return;
				}
				charInfoList_ = characterInfo.char_info.ToList();
			}

			// Orders by grade descending, then char_midx ascending, then level descending.
			charInfoList_.Sort((lhs, rhs)=> 
			{
				int result = 0;
				
				var lhsTable = DataManager.Getmst_character(lhs.char_midx);
				result = DataManager.Getmst_character(rhs.char_midx).grade.CompareTo(lhsTable.grade);
				if (result == 0)
				{
					result = lhs.char_midx.CompareTo(rhs.char_midx);
				}
				if (result == 0)
				{
					result = (rhs.lv.CompareTo(lhs.lv));
				}

				return result;
			});

			// For example, 7 characters give ceil(7 / 3) = 3 rows, and an empty list gives 0.
			var updateRowCount = Mathf.CeilToInt(charInfoList_.Count / 3.0f);
			infinitScrollView_.Init(OnUpdateScrollView, updateRowCount);
		}

		void OnUpdateScrollView(Transform _initScrollViewElement, int _index)
		{
			var charItemSet = _initScrollViewElement.GetComponent<CharacterItemSet>();

			// Row 2 covers list indices 6, 7 and 8. An index past the end is caught and leaves
			// charInfo null, so that slot gets empty data. A character with no spine asset, or
			// with open equal to 0, is passed with a null table row while its char_info is still
			// given.
			for (int i = 0; i < 3; ++i)
			{
				var charInfoIndex = _index * 3 + i; 

				char_info charInfo = null;
				try
				{
					charInfo = charInfoList_[charInfoIndex];
				}
				catch {}

				mst_character character = null;
				if (charInfo != null)
				{
					// 캐릭터 애니메이션이 제작되지 않는다
					if (ResourceManager.Instance.IsExitsCharacterSpine(charInfo.char_midx) == false)
					{
						character = null;
					}
					// 캐릭터 애니메이션이 제작된다
					else
					{
						try 
						{
							character = DataManager.Getmst_character(charInfo.char_midx);
						}
						catch {}
					}

					if (character != null && character.open == 0)
					{
						character = null;
					}
				}
				else
				{
					character = null;
				}

				charItemSet.SetData(character, charInfo, i);
			}
		}
		#endregion
	}
}
