/*
 * Skunk boss variant that spawns the "SkunkStun2Effect" prefab under the game root at the boss
 * pivot, passes it the target cells, then runs the base stun handling.
 */
using UnityEngine;
using System.Collections.Generic;
using Evdanix;

namespace EveryPang.Game
{
	public class BossSkunkStun2 : BossSkunkBase 
	{
		protected override void CreateSkunkStunEffect(List<Cell> target_cell_list)
		{
			GameObject go = GameObjectManager.I.CreateGameObject("Effect", "SkunkStun2Effect");
			go.transform.SetParent(GameManager.I.root);
			go.transform.position = pivot.transform.position;
			go.GetComponent<SkunkStunEffect>().Init(target_cell_list);
			
			base.CreateSkunkStunEffect(target_cell_list);
		}
	}
}
