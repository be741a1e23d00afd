/*
 * Spawns a KingSpider1ThornEffect at the boss pivot, parented to the game root and aimed at the
 * cell, for each cell the base boss picks in OnAction.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class BossKingSpider1 : BossKingSpiderBase 
	{
		protected override void CreateKingSpiderThornEffect(Cell target_cell)
		{	
			GameObject go = GameObjectManager.I.CreateGameObject("Effect", "KingSpider1ThornEffect");
			go.transform.SetParent(GameManager.I.root);
			go.transform.position = pivot.transform.position;
			go.GetComponent<KingSpiderThornEffect>().Init(target_cell);

			base.CreateKingSpiderThornEffect(target_cell);
		}
	}
}
