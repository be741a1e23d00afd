/*
 * Holds the server's reviewed flag and the stages where the review popup was shown, and decides
 * whether to show it after a clear.
 */
using UnityEngine;
using System.Collections.Generic;

using MyData.Data;

namespace EveryPang.OutGame
{
	public class ReviewInfo
	{
		int       isReviewed_			= 0;
		List<int> showStageList = new List<int>();

		public ReviewInfo()
		{
		}

		public void SetInfo( int _isReviewed )
		{
			isReviewed_ = _isReviewed;
		}

		public bool IsAlreadyReviewed()
		{
			return ( isReviewed_ == 0 ) ? false : true;
		}

		public void AddShowStage(int stage_id)
		{
			showStageList.Add (stage_id);
		}

		/// <summary>
		/// Reads the reviewed flag from the global user info but the shown list from this instance;
		/// it does not record the stage, AddShowStage does.
		/// </summary>
		public bool ShouldShowReviewPopup( int _clearedStageID )
		{
			// 이미 평가했으면 보여줄 필요 없다. //
			if( UserInfoManager.Instance.UserInfo.reviewInfo_.IsAlreadyReviewed() )
			{
				return false;
			}

			//이미 보여준 스테이지 라면
			if(showStageList.Contains(_clearedStageID))
			{
				return false;
			}


			// 평가 팝업을 보여줘야 하는 스테이지 ID인지 체크 //
			try{
				// An empty result or any exception from the lookup means the stage gets no popup.
				review_stage[] tableArray = DataManager.Getreview_stage_stage( _clearedStageID );
				
				if( tableArray.Length == 0 )
				{
					return false;
				}
			}
			catch
			{
				return false;
			}


			return true;
		}
	}
}
