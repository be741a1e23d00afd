/*
 * Tracks village restore progress per building, keyed by mst_village_restore table id, and decides
 * whether a restore reward can be claimed. Server records arrive through
 * UpdateTotalVillageRestoreInfo, each mapped to a table id by its chapter and build_num; ids
 * without a record get a new unrewarded record built from the table. Eligibility counts, over a
 * table row's seven stage slots, how many stages are already cleared and how many have grade 3 or
 * more, and compares both counts with need_stage_num. Stage progress is read from the global user
 * info's stage data.
 */
using UnityEngine;
using System.Collections.Generic;

using MyData.Data;

namespace EveryPang.OutGame
{
	public class VillageRestoreInfo
	{
		public VillageRestoreInfo()
		{

		}

		public bool isShouldShowMapRestoreEFfect_ = false;

		public class VillageRestoreInfoForBuildingUpdate
		{
			public final_goods_info[] newGotGoodsInfo_ = null;
		}
		private static VillageRestoreInfoForBuildingUpdate NULL_VillageRestoreInfoForBuildingUpdate = new VillageRestoreInfoForBuildingUpdate();

		/// <summary>
		/// Restore table id to the newest record; written only by server updates and
		/// OnGetVillageReward.
		/// </summary>
		Dictionary<int, village_restore_info> dicTotalVillageRestoreInfo_ = new Dictionary<int, village_restore_info>();
		
		/// <summary>
		/// With no stored record, returns a new one from the table row with reward_flag 0 without
		/// storing it; the row for the id is expected to exist.
		/// </summary>
		public village_restore_info GetTotalVillageRestoreInfo( int _restoreId )
		{
			village_restore_info info = null;

			if( dicTotalVillageRestoreInfo_.ContainsKey( _restoreId ) )
			{
				info = dicTotalVillageRestoreInfo_[ _restoreId ];
			}
			else
			{
				MyData.Data.mst_village_restore table = DataManager.Getmst_village_restore_id( _restoreId )[ 0 ];
				info = new village_restore_info()
				{
					chapter    = table.chapter,
					build_num  = table.build_num,
					reward_flag = 0
				};
			}

			return info;
		}
		
		public void UpdateTotalVillageRestoreInfo( village_restore_info[] _infoList )
		{
			// Each record replaces any earlier one for the same chapter and build_num.
			for( int i = 0; i<_infoList.Length; ++i )
			{
				village_restore_info info = _infoList[ i ];

				UpdateTotalVillageRestoreInfo( info );
			}
		}

		private void UpdateTotalVillageRestoreInfo( village_restore_info _info )
		{
			// The chapter and build_num pair selects the table row whose id becomes the key.
			int tableId = DataManager.Getmst_village_restore_chapter_build_num( _info.chapter, _info.build_num )[ 0 ].id;

			if( ! dicTotalVillageRestoreInfo_.ContainsKey( tableId ) )
			{
				dicTotalVillageRestoreInfo_.Add( tableId, null );
			}

			dicTotalVillageRestoreInfo_[ tableId ] = _info;
		}
		
		
		/// <summary>
		/// Marks the row for the request's chapter and build_num as rewarded (state 2) and stores
		/// it; for a building the server never reported, this also stores the fallback record.
		/// </summary>
		public void OnGetVillageReward( cs_village_reward_req_c _data )
		{
			MyData.Data.mst_village_restore restoreTable = DataManager.Getmst_village_restore_chapter_build_num( _data.chapter, _data.build_num )[ 0 ];
			int restoreTableId = restoreTable.id;
			
			village_restore_info restoreInfo = GetTotalVillageRestoreInfo( restoreTableId );
			restoreInfo.reward_flag = (int)ServerDefine.VillageRestoreState.Rewarded;
			
			UpdateTotalVillageRestoreInfo( restoreInfo );
		}

		/// <summary>
		/// True when the cleared stage now has grade 3 or more and had a lower grade before, e.g. 2
		/// to 3 counts, 3 to 3 does not.
		/// </summary>
		public bool IsGotNewGoldMedalFromCurClearedStage()
		{
			stage_info prev = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_BeforeUpdate_;
			stage_info cur = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_;

			if( cur.grade >= 3 &&
			    prev.grade < cur.grade )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True only on a first clear: the before-update record is the shared NULL_StageInfo
		/// placeholder and the current one is not, compared by reference.
		/// </summary>
		public bool IsGotNewResourceFromCurClearedStage()
		{
			stage_info prev = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_BeforeUpdate_;
			stage_info cur = UserInfoManager.Instance.UserInfo.stageInfo_.curClearedStageInfo_;
			
			if( (object)prev == (object)UserStageInfo.NULL_StageInfo &&
			    (object)cur  != (object)UserStageInfo.NULL_StageInfo )
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Each of stage1 to stage7 that is a positive id at or below the last cleared stage adds
		/// one resource, plus one gold medal if its grade is 3 or more.
		/// </summary>
		public void GetAlreadyGotGoldMedalAndResource( int _restoreTableId, out int _alreadyGotGoldMedal, out int _alreadyGotResource )
		{
			MyData.Data.mst_village_restore restoreTable = DataManager.Getmst_village_restore_id( _restoreTableId )[ 0 ];

			_alreadyGotGoldMedal = 0;
			_alreadyGotResource = 0;

			// The last cleared stage is one below the last opened one, e.g. last opened 12 counts
			// stages up to 11; 1 or less leaves both counts at zero.
			int curClearedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_ - 1;
			if( curClearedStageID <= 0 )
			{
				return;
			}

			int target = 0;

			target = restoreTable.stage1;
			// Slots holding 0 or less are skipped as empty.
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}

				_alreadyGotResource += 1;
			}

			target = restoreTable.stage2;
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}

				_alreadyGotResource += 1;
			}

			target = restoreTable.stage3;
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}

				_alreadyGotResource += 1;
			}

			target = restoreTable.stage4;
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}

				_alreadyGotResource += 1;
			}

			target = restoreTable.stage5;
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}

				_alreadyGotResource += 1;
			}

			target = restoreTable.stage6;
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}
				
				_alreadyGotResource += 1;
			}

			target = restoreTable.stage7;
			if( target > 0 &&
			    target <= curClearedStageID )
			{
				if( UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade( target ) >= 3 )
				{
					_alreadyGotGoldMedal += 1;
				}
				
				_alreadyGotResource += 1;
			}
		}

		/// <summary>
		/// Refused once rewarded; otherwise both counts must reach need_stage_num, e.g. need 3 with
		/// 3 cleared but 2 gold gives false.
		/// </summary>
		public bool IsEnableGetReward( int _villageTableID )
		{
			village_restore_info villageRestoreInfo = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo( _villageTableID );
			
			if( villageRestoreInfo.reward_flag == (int)ServerDefine.VillageRestoreState.Rewarded )
			{
				return false;
			}
			
			MyData.Data.mst_village_restore tableInfo = DataManager.Getmst_village_restore_id( _villageTableID )[ 0 ];
			
			bool isEnableGetReward = false;
			
			int alreadyGotGoldMedals = 0;
			int alreadyGotResources  = 0;
			GetAlreadyGotGoldMedalAndResource( _villageTableID, out alreadyGotGoldMedals, out alreadyGotResources );
			
			isEnableGetReward = ( tableInfo.need_stage_num <= alreadyGotGoldMedals &&
			                      tableInfo.need_stage_num <= alreadyGotResources );

			return isEnableGetReward;
		}

		/// <summary>
		/// Finds the stage's chapter, then returns the first restore row in that chapter listing
		/// the stage in one of its seven slots, or null if none does.
		/// </summary>
		public MyData.Data.mst_village_restore GetVillageRestoreTableInfo_ResourceStageId( int _resourceStageID )
		{
			var stageTable = MyData.Data.DataManager.Getmst_stage_stage_index( _resourceStageID )[ 0 ];
			int chapter = stageTable.chapter_index;
			mst_village_restore[] villageRestoreTableArray = null;

			try
			{
				// A failed chapter lookup leaves the array null, so the method returns null.
				villageRestoreTableArray = MyData.Data.DataManager.Getmst_village_restore_chapter( chapter );
			}
			catch
			{
			}

			mst_village_restore resultTable = null;

			if( villageRestoreTableArray != null )
			{
				for( int i=0; i< villageRestoreTableArray.Length; ++i )
				{
					var curTable = villageRestoreTableArray[ i ];

					bool isResourceStage = IsResourceStage( _resourceStageID, curTable.id );

					if( isResourceStage )
					{
						resultTable = curTable;
						break;
					}
				}
			}

			return resultTable;
		}

		/// <summary>
		/// Compares the stage id with each of the seven slots in turn and stops at the first match.
		/// </summary>
		public bool IsResourceStage( int _stageId, int _villageRestoreTableID )
		{
			bool isResourceStage = false;

			MyData.Data.mst_village_restore villageTable = MyData.Data.DataManager.Getmst_village_restore_id( _villageRestoreTableID )[ 0 ];
			
			int target = 0;
			
			target = villageTable.stage1;
			if( _stageId == target )
			{
				return true;
			}
			
			target = villageTable.stage2;
			if( _stageId == target )
			{
				return true;
			}
			
			target = villageTable.stage3;
			if( _stageId == target )
			{
				return true;
			}
			
			target = villageTable.stage4;
			if( _stageId == target )
			{
				return true;
			}
			
			target = villageTable.stage5;
			if( _stageId == target )
			{
				return true;
			}
			
			target = villageTable.stage6;
			if( _stageId == target )
			{
				return true;
			}
			
			target = villageTable.stage7;
			if( _stageId == target )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True when enough stages are cleared but too few have grade 3 or more, e.g. need 3 with 4
		/// cleared and 2 gold; the reward flag is not checked.
		/// </summary>
		public bool IsNeedGoldMedal( int _restoreTableId )
		{
			MyData.Data.mst_village_restore restoreTable = DataManager.Getmst_village_restore_id( _restoreTableId )[ 0 ];

			int alreadyGotGoldMedals = 0;
			int alreadyGotResources  = 0;
			GetAlreadyGotGoldMedalAndResource( _restoreTableId, out alreadyGotGoldMedals, out alreadyGotResources );
			
			bool isNeedGoldMedal = ( alreadyGotResources >= restoreTable.need_stage_num  &&
			                         alreadyGotGoldMedals < restoreTable.need_stage_num );

			return isNeedGoldMedal;
		}


	}
}
