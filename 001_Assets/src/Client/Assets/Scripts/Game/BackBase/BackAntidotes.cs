/*
 * Shows an edge sprite toward each of the four neighbours (top, bottom, left, right) that also
 * holds an antidote back. Placing an antidote back counts down the SpreadAntidotes mission and
 * refreshes the edges of this tile and of its antidote neighbours.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class BackAntidotes : BackBase
	{
		public SpriteRenderer[] edgeSprites = new SpriteRenderer[4];

		public void UpdateEdgeSprites(bool near_cell_update)
		{
			if(linkCell == null)
				return;

			Cell[] cell_list = new Cell[4] {
				linkCell.topCell,
				linkCell.bottomCell,
				linkCell.leftCell,
				linkCell.rightCell,
			};

			for(int i = 0; i < cell_list.Length; i++)
			{
				edgeSprites[i].gameObject.SetActive(false);

				Cell cell = cell_list[i];

				if(cell == null)
					continue;

				if(cell.cellInfo.type == CellInfo.Type.NONE)
					continue;

				if(cell.linkBack == null)
					continue;

				if(cell.linkBack.backInfo.type != BackInfo.Type.ANTIDOTES)
					continue;
				
				edgeSprites[i].gameObject.SetActive(true);

				// Neighbours are refreshed with false, so the update goes only one level deep
				// instead of bouncing back and forth between tiles.
				if(near_cell_update)
				{
					cell.linkBack.GetComponent<BackAntidotes>().UpdateEdgeSprites(false);
				}
			}
		}

		public override void SetBack(BackInfo back_info)
		{
			base.SetBack(back_info);

			if(GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.SpreadAntidotes)
			{
				if(GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
					GameManager.I.missionBoard.missionBoardInfo.remainCount--;
			}

			UpdateEdgeSprites(true);
		}
	}
}
