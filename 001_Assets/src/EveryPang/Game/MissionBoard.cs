/*
 * Holds the stage's mission state in a MissionBoardInfo and shows the stage number.
 * SetMissionBoard fills the info from a MissionInfo, mapping the mission type to a block kind and
 * adding the goal to the remaining count. SetMissionIcon then hands that same info object to the
 * icon, which polls remainCount. SetMissionBoard must run first, since the icon's sprite, layout
 * and count come from the info.
 */
using SecureTypeForUnity;
using UnityEngine;

namespace EveryPang.Game
{
	public class MissionBoard : MonoBehaviour
	{
		#region - Variable -

		public MissionIcon missionIcon;
		public TextMesh stageText;

		[HideInInspector]
		public MissionBoardInfo missionBoardInfo = new MissionBoardInfo();

		#endregion

		#region - Event -

		void Start()
		{
			stageText.text = GameManager.I.stageId.ToString();
		}

		#endregion

		#region - Method -

		/// <summary>
		/// 미션 보드 정보 셋업
		/// </summary>
		public void SetMissionBoard(MissionInfo mission_info)
		{
			// Material missions fall back to BlockMaterial for any unlisted type; unlisted
			// non-material types leave blockKind as it was.
			if(mission_info.isMaterialMission)
			{
				switch(mission_info.missioinType)
				{
					case MissionInfo.MissionType.COLLECTION:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.AnimalBox;
					break;
					case MissionInfo.MissionType.FIND:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.HidingMaterial;
					break;
					case MissionInfo.MissionType.RESCUE_EGG_WORKER:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.EggWorker;
					break;
					default:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.BlockMaterial;
					break;
				}
			}
			else
			{
				switch(mission_info.missioinType)
				{
					case MissionInfo.MissionType.REMOVE_POISON:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.BackPioson;
					break;
					case MissionInfo.MissionType.REMOVE_HYPNOSIS:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.Hypnosis;
					break;
					case MissionInfo.MissionType.HIT_BOSS:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.Boss;
					break;
					case MissionInfo.MissionType.REMOVE_HAY:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.Hay;
					break;
					case MissionInfo.MissionType.REMOVE_ICE:
					missionBoardInfo.blockKind = MyData.Data.eBlockKind.Ice;
					break;
				}
			}

			missionBoardInfo.stageKind = mission_info.stageKind;
			missionBoardInfo.materialType = mission_info.materialType;
			// Adds rather than assigns, so repeated calls accumulate: goals of 10 and 5 give a
			// remaining count of 15.
			missionBoardInfo.remainCount += mission_info.goalValue;
		}

		/// <summary>
		/// 미션 Icon 정보 셋업
		/// </summary>
		public void SetMissionIcon()
		{
			// MissionBoardInfo is a class, so the icon holds this same object and sees later
			// changes to remainCount.
			missionIcon.Init(missionBoardInfo);
		}

		#endregion

		#region - Class -

		public class MissionBoardInfo
		{
			public MyData.Data.eStageKind stageKind;
			public MyData.Data.eBlockKind blockKind;

			public Define.MaterialType materialType;

			public SecureInt remainCount = new SecureInt();
		}

		#endregion
	}
}
