/*
 * Hidden material that, like the character piece, waits on its benchmark instance until no group
 * cell has a poison back. On Find stages with count remaining, it then sends a mission effect
 * toward the mission icon. It wears down fronts and skins by their full level, removes the hiding
 * from each cell and reports the quest block once.
 */
using System.Collections.Generic;
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
	public class HidingMaterial : HidingBase
	{
		#region - Event -
		
		protected override void Update()
		{
			if(hidingInfo.IsBenchmark())
			{
				for(int i = 0; i<hidingInfo.groupCoordList.Count; ++i)
				{
					var point = hidingInfo.groupCoordList[i];
					var cell = GameStageManager.I.cellArray[point.x, point.y];
					if (cell.linkBack != null && cell.linkBack.backInfo.type == BackInfo.Type.POISON)
					{
						return;
					}
				}

				// The effect is spawned only for Find stages whose remaining count is above zero;
				// the quest block is reported in either case.
				if(GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.Find)
				{
					if(GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
					{
						var go = Evdanix.GameObjectManager.I.CreateGameObject("Effect", nameof(MaterialMissionEffect));
						go.transform.SetParent(GameManager.I.root);
						go.transform.position = sprite.transform.position;
						go.GetComponent<MaterialMissionEffect>().Init(GameManager.I.missionBoard.missionBoardInfo.stageKind, 0, sprite.transform.position, GameManager.I.missionBoard.missionIcon.iconSprite.transform.position, sprite.transform.localScale);
					}
				}

				List<Point> list = new List<Point>(hidingInfo.groupCoordList);
				for (int i = 0; i < list.Count; ++i)
				{
					var point = list[i];
					var cell = GameStageManager.I.cellArray[point.x, point.y];

					cell.linkHiding.Destroy();

					// Back은 의도하지 않은 곳에서 파괴되는것을 방지하기 위해 제외시킴

					if (cell.linkFront != null)
					{
						// Uses SubLevel with the full level rather than Destroy, so the object's
						// own SubLevel rules decide whether it goes, unlike the character piece,
						// which destroys outright.
						cell.linkFront.SubLevel(cell.linkFront.level);
					}

					if (cell.linkSkin != null)
					{
						cell.linkSkin.SubLevel(cell.linkSkin.level);
					}
				}

				GameManager.I.AddQuestBlock(hidingInfo.blockKind);
			}
		}

		#endregion
	}
}
