/*
 * Shows a profile for the local player or a friend, chosen by the uid in the open option. Init
 * fills the stage, gold medal, character bonus and skill text, name and picture. It also toggles
 * the heart-send, character-change and library buttons depending on whose profile it is. When the
 * picture needs a download, Init leaves isWWWImageEnd false and Update polls ResourceManager each
 * frame with the shared idpID, swapping in the texture once GetWWWPicture reports it finished.
 */
using UnityEngine;
using MyData.Data;
using EveryPang.ObnenixPlatform;
using UnityEngine.UI;

namespace EveryPang.OutGame
{
	/// <summary>
	/// Popup -> Sub로 변경
	/// </summary>
	public class UserInfoUIOpenOption : OutGameUIOptionBase
	{
		public int uid_;
	}
	public class suUserInfo : uOutGameSubUIBase
	{
		private UserInfoUIOpenOption openOption_;

		[SerializeField]
		private uTweenStarter tweenStarter_;

		[SerializeField]
		private UITexture userPic_;
		[SerializeField]
		private UILabel bonus_;
		[SerializeField]
		private UILabel skill_;
		[SerializeField]
		private UILabel stageMax_;
		[SerializeField]
		private UILabel goldMedal_;
		[SerializeField]
		private GameObject heartSendButton_;
		[SerializeField]
		private CharacterItem character_;
		[SerializeField]
		private GameObject characterChangeButton_;
		[SerializeField]
		private GameObject characterLibraryButton_;
		[SerializeField]
		private GameObject[] mustHideBeforeRecieveDataObjList_;

		[SerializeField]
		private UILabel userName_;

		private bool isWWWImageEnd = false;
		private string idpID;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_UserInfo;
		}

		#region Life_Cycle
		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);

			// Expects a UserInfoUIOpenOption; Init reads its uid_ directly.
			openOption_ = (UserInfoUIOpenOption)_optionBase;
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
		/// <summary>
		/// Turns on every object in mustHideBeforeRecieveDataObjList_; HideAllServerDataBasedObj
		/// below turns them all off.
		/// </summary>
		void ShowAllServerDataBasedObj()
		{
			for (int i = 0; i < mustHideBeforeRecieveDataObjList_.Length; ++i)
			{
				mustHideBeforeRecieveDataObjList_[i].gameObject.SetActive(true);
			}
		}
		void HideAllServerDataBasedObj()
		{
			for (int i = 0; i < mustHideBeforeRecieveDataObjList_.Length; ++i)
			{
				mustHideBeforeRecieveDataObjList_[i].gameObject.SetActive(false);
			}
		}
		void Init(UserInfoUIOpenOption _option)
		{
			Debug.LogFormat("suUserInfo - uid : {0}", _option.uid_);
			
			mst_character charTable = null;
			char_info charInfo = null;
			int stageMax = 0;
			int goldmedal = 0;
			string userName = string.Empty;
			Texture texture = null;
			string idp_pic_url = string.Empty;

			if (_option.uid_ == UserInfoManager.Instance.uid)
			{
				// On the player's own profile only character change is offered; the friend branch
				// shows heart send and library instead.
				heartSendButton_.SetActive(false);
				characterChangeButton_.SetActive(true);
				characterLibraryButton_.SetActive(false);

				stageMax = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
				charTable = DataManager.Getmst_character(UserInfoManager.Instance.SelectCharMIDX);
				goldmedal = UserInfoManager.Instance.UserInfo.stageInfo_.totalGoldMedalCount_;
				charInfo = UserInfoManager.Instance.SearchCharInfoFromIDX(UserInfoManager.Instance.SelectCharIDX);
				// 페이스북 연동인가 (페이스북 연동이라해도, 이미지를 가져오지 못할수도 있다.)
				if (Singleton<PlatformManager>.Instance.IsSocialAccountType())
				{
					isWWWImageEnd = false;
					userName = Singleton<PlatformManager>.Instance.NickName;
					idpID = Singleton<PlatformManager>.Instance.IdpUserID;
				
					// 페이스북의 이미지를 받아온다
                    idp_pic_url = Singleton<PlatformManager>.Instance.ImageUrl;
				}
				// 게스트
				else
				{
					// Guests need no download, so the picture is marked done and the default
					// picture is shown at once.
					isWWWImageEnd = true;
					idpID = string.Empty;
					idp_pic_url = string.Empty;
					userName = StringLocalUtil.GetStrTable("rank_me");
					
					userPic_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
				}
			}
			else
			{
				heartSendButton_.SetActive(true);
				characterChangeButton_.SetActive(false);
				characterLibraryButton_.SetActive(true);

				// The friend entry must exist, since its fields are read without a null check.
				var friendInfo = UserInfoManager.Instance.UserInfo.GameFriendInfo.SearchFriend(_option.uid_);

				stageMax = friendInfo.stage_max;

				// 캐릭터 애니메이션이 제작되지 않는다
				if (ResourceManager.Instance.IsExitsCharacterSpine(friendInfo.char_midx) == false)
				{
					charTable = null;
				}
				// 캐릭터 애니메이션이 제작된다
				else
				{
					charTable = DataManager.Getmst_character(friendInfo.char_midx);
				}
			
				userName = friendInfo.fb_name;
			
				idpID = friendInfo.f_idpid;
				idp_pic_url = friendInfo.fb_pic_url;

				isWWWImageEnd = false;

				// Both requests use empty callbacks and their return values are not read here. The
				// shown character comes from the friend entry's midx and level instead.
				var res = UserInfoManager.Instance.UserInfo.stageFriendScoreInfo_.GetOrRequestFriendScoreInfoFromServer(friendInfo.stage_max, (_res) => 
				{
				});

				goldmedal = friendInfo.stage_acc_gold;

				// 서버에서 해당 친구의 캐릭터 정보를 요청해서 받아온다.
				var charInfomation = UserInfoManager.Instance.UserInfo.friendCharacterInfo_.GetOrRequestFriendCharacterListFromServer(friendInfo.f_uidx, (_res)=>
				                                                                                                                     {
				});
				charInfo = new char_info(){char_midx = friendInfo.char_midx,
											lv = friendInfo.char_lv };
			}

			// "N0" adds group separators for the current culture; for example, 12345 shows as
			// 12,345 in en-US.
			stageMax_.text = stageMax.ToString("N0");
			goldMedal_.text = goldmedal.ToString("N0");

			// With no table row, or with open equal to 0, the bonus text is cleared and a
			// placeholder skill string is shown.
			if (charTable == null || charTable.open == 0)
			{
				bonus_.text = string.Empty;
				skill_.text = StringLocalUtil.GetStrTable("new_character_update");
				Debug.Log("Skill text : " + skill_.text);
			}
			else
			{
				bonus_.text = StringLocalUtil.BonusInfo(charTable, charInfo);
				skill_.text = StringLocalUtil.SkillInfo(charTable, charInfo);
			}

			character_.SetDataNoProduce(charTable, charInfo);
			userName_.text = userName;

			// How the picture is resolved: an empty URL uses the default and ends polling. A
			// cached picture is read, and polling ends if GetWWWPicture reports done. Otherwise a
			// download starts and the default shows until Update replaces it. A null texture falls
			// back to the default.
			if (isWWWImageEnd == false)
			{
				if (string.IsNullOrEmpty(idpID) == false)
				{
					if (string.IsNullOrEmpty(idp_pic_url))
					{
						isWWWImageEnd = true;
						texture = ResourceManager.Instance.LoadDefaultPicture();
					}
					else if (ResourceManager.Instance.IsWWWPicture(idpID))
					{
						isWWWImageEnd = ResourceManager.Instance.GetWWWPicture(idpID, out texture);
					}
					else
					{
						ResourceManager.Instance.WWWPicture(idpID, idp_pic_url);
						texture = ResourceManager.Instance.LoadDefaultPicture();
					}

					if (texture != null)
					{
						userPic_.mainTexture = texture;
					}
					else
					{

						userPic_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
					}
				}
			}
		}
		void Update()
		{
			// Polls until GetWWWPicture reports done; a done result with a null texture leaves the
			// current picture in place.
			if (isWWWImageEnd == false)
			{
				Texture texture = null;
				isWWWImageEnd = ResourceManager.Instance.GetWWWPicture(idpID, out texture);

				if (isWWWImageEnd && texture != null)
				{
					userPic_.mainTexture = texture;
				}
			}
			
		}
		#endregion

		#region event_methods
		public void OnClickHeartSendButton()
		{
			// Opens the friend popup with both tabs set to heart sending.
			OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend, new FriendUIOpenOption
			{
				startTabType_ = suFriend.TabIndex.HeartSend,
				secondTabType_ = suFriend.TabIndex.HeartSend,
			});
		}

		public void OnClickCharacterChangeButton()
		{
			OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_Character, null);
		}

		public void OnClickCharacterLibararyButton()
		{
			// Opens the character list for the same uid this profile shows.
			OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_UserCharList, new UserCharListUIOpenOption
			{
				uid_ = openOption_.uid_,
			});
		}
		#endregion
	}
}
