/*
 * Single-mission icon that shows a sprite and a count for the shared MissionBoardInfo. Init picks
 * the sprite key from the stage kind, sets the layout and first count, and records effectPos.
 * Update then polls remainCount every frame and redraws on change, swapping the count text for a
 * check mark once it reaches zero.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class MissionIcon : MissionIconBase
	{
		#region - Variable -

		public MultipleSprite iconSprite;
		public SpriteRenderer checkIconSprite;
		public TextMesh countText;

		private MissionBoard.MissionBoardInfo _missionBardInfo;

		private int _count;

		#endregion

		#region - Event -

		private void Awake()
		{
			type = Type.SINGLE;
		}

		private void Update()
		{
			// A zero count stops polling. Before Init, this keeps Update away from the unset info.
			// After the count reaches zero, the check stays shown. An Init with a zero count never
			// shows the check mark.
			if (_count == 0)
				return;

			if (_count != _missionBardInfo.remainCount)
			{
				SetCount(_missionBardInfo.remainCount);

				if (_count == 0)
				{
					checkIconSprite.gameObject.SetActive(true);
					countText.gameObject.SetActive(false);
				}
			}
		}

		#endregion

		#region - Method -

		/// <summary>
		/// Mission Icon 정보 초기화
		/// </summary>
		public void Init(MissionBoard.MissionBoardInfo mission_board_info)
		{
			_missionBardInfo = mission_board_info;

			checkIconSprite.gameObject.SetActive(false);
			countText.gameObject.SetActive(true);

			// Material missions use fixed keys for three stage kinds and otherwise the material
			// type's integer value. In the non-material switch, unmatched kinds keep the previous
			// key, and HitBoss adds the current boss type's value to 800.
			if(MissionInfo.IsMaterialMission(_missionBardInfo.stageKind))
			{
				switch(_missionBardInfo.stageKind)
				{
					case MyData.Data.eStageKind.Collection:
					iconSprite.SetSprite(901);
					break;
					case MyData.Data.eStageKind.Find:
					iconSprite.SetSprite(501);
					break;
					case MyData.Data.eStageKind.RescueEggWorker:
					iconSprite.SetSprite(202);
					break;

					default:
					iconSprite.SetSprite((int)_missionBardInfo.materialType);
					break;
				}
			}
			else
			{
				switch(_missionBardInfo.stageKind)
				{
					case MyData.Data.eStageKind.RemovePoison:
					iconSprite.SetSprite(601);
					break;
					case MyData.Data.eStageKind.RemoveHypnosis:
					iconSprite.SetSprite(701);
					break;
					case MyData.Data.eStageKind.HitBoss:
					iconSprite.SetSprite(800 + (int)GameStageManager.I.boss.bossInfo.type);
					break;
					case MyData.Data.eStageKind.RemoveHay:
					iconSprite.SetSprite(201);
					break;
					case MyData.Data.eStageKind.RemoveIce:
					iconSprite.SetSprite(401);
					break;
					case MyData.Data.eStageKind.SpreadAntidotes:
					iconSprite.SetSprite(602);
					break;
				}
			}

			// SpreadAntidotes gets a 0.7 scale, a -50 x offset and font size 28; the others get
			// 0.8, -40 and 30.
			if (_missionBardInfo.stageKind == MyData.Data.eStageKind.SpreadAntidotes)
			{
				iconSprite.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				iconSprite.transform.localPosition = new Vector3(-50.0f, 0.0f);

				countText.fontSize = 28;
			}
			else
			{
				iconSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				iconSprite.transform.localPosition = new Vector3(-40.0f, 0.0f);

				countText.fontSize = 30;
			}

			SetCount(_missionBardInfo.remainCount);

			// Read after the layout is set, so it holds the icon's final world position.
			effectPos = iconSprite.transform.position;
		}

		/// <summary>
		/// 카운트 정보를 셋홈한다.
		/// </summary>
		private void SetCount(int count_)
		{
			// SpreadAntidotes shows progress against the stage goal rather than what remains: goal
			// 10 with 3 remaining reads 7/10, while other kinds read X 3.
			_count = count_;

			if (_missionBardInfo.stageKind == MyData.Data.eStageKind.SpreadAntidotes)
			{
				int goalValue = GameStageManager.I.stageInfo.missionInfo.goalValue;

				countText.text = string.Format("{0}/{1}", goalValue - count_, goalValue);
			}
			else
			{
				countText.text = string.Format("X {0}", count_);
			}
			
		}

		#endregion
	}
}
