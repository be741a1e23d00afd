/*
 * Shows a stage's friend ranking in a fixed set of uRankingElement slots, or a single self entry
 * with login buttons when the account is not a social type. For social accounts, Init asks the
 * friend score store for the stage; on a null result it returns and is run again from the request
 * callback. The player's own score is merged with friends' scores, filtered to game friends,
 * sorted by score descending and cut to ten, and the player is appended if they fell outside the
 * ten. The horizontal scroll is then shifted to bring the player's rank into view.
 */
namespace EveryPang.OutGame
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using EveryPang.ObnenixPlatform;

	public class uRankingList : MonoBehaviour {

		[SerializeField]
		uRankingElement[] rankingElementList_;

		List<friend_ranking_info> totalRankingInfoList_ = new List<friend_ranking_info>();

		int playerRanking_ = 0;

		[SerializeField]
		bool isTest_ = false;
		[SerializeField]
		int TEST_PlayerRanking_ = 1;
		[SerializeField]
		int TEST_totalPlayerCount_ = 11;

		public GameObject	obnenixObj;
		public GameObject	facebookObj;

		[SerializeField]
		UIScrollView scrollView_;
		[SerializeField]
		UIGrid grid_;

		[SerializeField]
		GameObject rankingRoot_;

		[SerializeField]
		GameObject noLoginObject_;

		[SerializeField]
		GameObject loginObject_;

		[SerializeField]
		uRankingElement noLoginMyRanking_;

		public void Awake()
		{
			rankingRoot_.SetActive(false);
		}

		/// <summary>
		/// Inspector test hook: ticking isTest_ runs Init once for the selected stage and then
		/// clears the flag.
		/// </summary>
		public void Update() {
			if (isTest_ == true) {
				Init(StageManager.Instance.GetCurSelectedStageID() );
				isTest_ = false;
			}
		}

		int stageID_;

		System.Action onLoginCompleteWithLoginButton_;

		public void Refresh()
		{
			// Repeats the last Init with the stored stage and login callback.
			Init( stageID_, onLoginCompleteWithLoginButton_ );
		}

		
		public void Init(int _stageID, System.Action _onLoginWithLoginButton = null)
		{
			stageID_ = _stageID;
			onLoginCompleteWithLoginButton_ = _onLoginWithLoginButton;

			int myMaxScore = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageMaxScore(_stageID);
			bool isSocialAccountType = PlatformManager.Instance.IsSocialAccountType();

			noLoginMyRanking_.gameObject.SetActive(isSocialAccountType == false);
			noLoginObject_.SetActive(isSocialAccountType == false);
			loginObject_.SetActive(isSocialAccountType);

			rankingRoot_.SetActive(false);

			if (isSocialAccountType == false)
			{
				var myInfo = new friend_ranking_info();
				myInfo.score = myMaxScore;
				noLoginMyRanking_.SetInfo(myInfo, 1, true);

                // Country code "kr" shows obnenixObj; any other code shows facebookObj.
                obnenixObj.SetActive(DeviceInfoManager.Instance.cachedCountryCode == "kr");
                facebookObj.SetActive(DeviceInfoManager.Instance.cachedCountryCode != "kr");
            }
			else
			{
				// A null result makes Init return; the supplied callback reruns Init with the same
				// arguments, so on that path the method body runs twice.
				var friendRankingInfo = UserInfoManager.Instance.UserInfo.stageFriendScoreInfo_.GetOrRequestFriendScoreInfoFromServer(_stageID, (__data) => Init(_stageID, _onLoginWithLoginButton) );

				if (friendRankingInfo == null)	return;

				rankingRoot_.SetActive(true);
				scrollView_.ResetPosition();

				totalRankingInfoList_.Clear();
	
				friend_ranking_info myInfo = null;
				friend_ranking_info[] retList = null;
				#region Player Info
				// The player is ranked only if they have a record for this stage; otherwise myInfo
				// stays null.
				if ( UserInfoManager.Instance.UserInfo.stageInfo_.dicStageInfo_.ContainsKey( _stageID) == true )
				{
					stage_info clearInfo = UserInfoManager.Instance.UserInfo.stageInfo_.dicStageInfo_[_stageID];

					int playerScore = clearInfo.score;

					myInfo = new friend_ranking_info();
					myInfo.f_fb_id = PlatformManager.Instance.PlayerID;
					myInfo.score = playerScore;
					totalRankingInfoList_.Add(myInfo);
				}
				#endregion

				retList = friendRankingInfo.friend_ranking_info;
				// With no friend scores, the list holds at most the player, who is given rank 1.
				if( retList != null && retList.Length > 0 ) {
					totalRankingInfoList_.AddRange( retList );

					List<friend_ranking_info> myFriendList = new List<friend_ranking_info>();

					if (myInfo != null)
					{
						myFriendList.Add(myInfo);
					}

					// Keeps only entries whose f_uidx is in the game friend table. When
					// random_friend is not 1, the friend must also have a cached platform ID. The
					// player's own entry is added first and does not depend on this filter.
					for (int i = 0; i < totalRankingInfoList_.Count; i++)
					{
						if (UserInfoManager.Instance.GameFriend.friendsTable.ContainsKey(totalRankingInfoList_[i].f_uidx))
						{
							if (UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.random_friend == 1)
							{
								myFriendList.Add(totalRankingInfoList_[i]);
							}
							else
							{
								if (PlatformManager.Instance.cachedFriendIDPID.ContainsKey(UserInfoManager.Instance.GameFriend.SearchFriend(totalRankingInfoList_[i].f_uidx).f_idpid))
								{
									myFriendList.Add(totalRankingInfoList_[i]);
								}
							}
						}
					}
					totalRankingInfoList_ = myFriendList;

					if( totalRankingInfoList_.Count > 0 ) {
						totalRankingInfoList_.Sort( delegate(friend_ranking_info leftInfo, friend_ranking_info rightInfo) {
							if( leftInfo.score < rightInfo.score ) {
								return 1;
							}
							else if( leftInfo.score > rightInfo.score ) {
								return -1;
							}
							return 0;
						});
					}

					// IndexOf runs before trimming so that a rank below ten is kept; with myInfo
					// null it gives 0.
					playerRanking_ = totalRankingInfoList_.IndexOf(myInfo) + 1;

					// Keeps the top ten; for example, 14 entries give RemoveRange(10, 4), which
					// drops the last four.
					if (totalRankingInfoList_.Count >= 11)
					{
						totalRankingInfoList_.RemoveRange(10, totalRankingInfoList_.Count - 10);
					}

					// A player ranked below ten is appended as an eleventh row that shows their
					// real rank.
					if( myInfo != null && totalRankingInfoList_.Contains(myInfo) == false) {
						totalRankingInfoList_.Add(myInfo);
					}
				}
				else {
					playerRanking_ = 1;
				}

				for (int i = 0; i < rankingElementList_.Length; i++) 
				{
					uRankingElement element = rankingElementList_[i];

					if (totalRankingInfoList_.Count <= i)
					{
						element.gameObject.SetActive(false);
					}
					else
					{
						element.gameObject.SetActive(true);
						friend_ranking_info info = totalRankingInfoList_[i];
						var rankingNumber = 0;
						// Only the player's row uses playerRanking_; every other row uses its slot
						// position, so tied scores still get distinct numbers.
						if (info == myInfo)
						{
							rankingNumber = playerRanking_;
						}
						else
						{
							rankingNumber = i + 1;
						}

						element.SetInfo(info, rankingNumber, false);
					}
				}

				Debug.Log("My Ranking : " + playerRanking_);
				//랭킹 표기가 3위 이상이면 1,2,3위를 표기하지 않기 때문에
				//2칸을 띄우고 원하는 순서부터 표기해준다.
				if ( playerRanking_ > 3 ) {
					// For example, rank 7 with a cellWidth of 100 shifts by 5 cells, which is 500
					// units.
					int ret = playerRanking_ - 2 ;
					float amount = grid_.cellWidth * ret;

					MoveRankingScroll(amount);
				}
			}
		}

		/// <summary>
		/// Moves the panel left and its clip offset right by the same amount, so the visible window
		/// slides without the content jumping, then clamps the view within its bounds.
		/// </summary>
		void MoveRankingScroll(float _amount)
		{
			Vector3 panelPos = scrollView_.transform.localPosition;
			panelPos.x -= _amount;
			scrollView_.transform.localPosition = panelPos;
			//panel 상단이 짤리지 않기 위해서 Clip Offset을 움직여준다.
			Vector2 clipOffset = scrollView_.mPanel.clipOffset;
			clipOffset.x += _amount;
			scrollView_.mPanel.clipOffset = clipOffset;
			scrollView_.RestrictWithinBounds(true);
		}
		/// <summary>
		/// Both login buttons start the same platform connection.
		/// </summary>
		public void OnClickSoclaiPlatformLogin()
		{
			NetworkManager.Instance.ConnectPlatform();
		}

		public void OnClickFacebookLoginButton()
		{
            NetworkManager.Instance.ConnectPlatform();
		}
	}

}
