/*
 * An item effect that turns one random eligible block into a rainbow block. After the item
 * animation it stays alive until no CreateBlockEffect remains. ProcessItem uses the same cell
 * filter as the mystery item, picks a cell at random, sends a CreateBlockEffect to it and claims
 * it in targetCellList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.Game {
public class ItemEffect_ReadyRainbowEffect : ItemEffectBase
{
	private void Update()
	{
		_stepTime += Time.deltaTime;
		switch(_step)
		{
		case 0:
			if(_stepTime >= 0.1f)
			{
				SetStep(1);
			}
			break;

		case 1:
			if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
			{
				SetStep(2);
			}
			break;

		case 2:
			if(CreateBlockEffect.totalCount == 0)
				gameObject.SetActive(false);
			break;
		}
	}

	private void ProcessItem()
	{
		BlockInfo block_info = new BlockInfo();
		// Only the type is set; special keeps the value a new BlockInfo starts with.
		block_info.type = BlockInfo.Type.RAINBOW;

		// 셀 찾기
		List<Cell> list_cell = new List<Cell>();
		// Same eligibility rules as the mystery item. Since both use the shared targetCellList,
		// the two effects never pick the same cell.
		for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
		{
			Cell cell = GameStageManager.I.cellList.list[i];
			if(cell == null)
				continue;

			if(targetCellList.Contains(cell))
				continue;

			if(cell.IsLock() == true)
				continue;

			if(cell.linkBlock == null)
				continue;

			if(cell.linkBlock.blockInfo.IsMatchBlock() == false)
				continue;

			if(cell.linkBlock.blockInfo.special != BlockInfo.Special.NORMAL)
				continue;

			if(cell.linkBlock.state == BlockBase.State.SELECT)
				continue;

			if(GameStageManager.I.animalBoxDic.ContainsKey(cell.linkBlock.blockInfo.type) == true)
				continue;

			if(cell.matchType != Define.MatchType.NONE)
				continue;

			list_cell.Add(cell);
		}

		// If no cell qualifies, nothing is created and the effect waits only on other active
		// CreateBlockEffects.
		if(list_cell.Count > 0)
		{
			int random_index = Random.Range(0, list_cell.Count);
			targetCell = list_cell[random_index];

			GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CreateBlockEffect");
			obj.transform.SetParent(GameManager.I.root);
			obj.transform.position = transform.position;
			obj.GetComponent<CreateBlockEffect>().Init(targetCell, block_info, obj.transform.position, targetCell.transform.position);

			targetCellList.Add(targetCell);
		}
	}
}
}
