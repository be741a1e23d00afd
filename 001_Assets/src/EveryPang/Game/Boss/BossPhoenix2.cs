/*
 * Spawns a Phoenix2FeatherThornEffect at the boss pivot, aimed at each cell the feather attack
 * picks, then lets the base play the thorn sound.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class BossPhoenix2 : BossPhoenixBase 
	{
		protected override void CreatePhoenixFeatherThornEffect(Cell target_cell)
		{
			GameObject go = GameObjectManager.I.CreateGameObject("Effect", "Phoenix2FeatherThornEffect");
			go.transform.SetParent(GameManager.I.root);
			go.transform.position = pivot.transform.position;
			go.GetComponent<PhoenixFeatherThornEffect>().Init(target_cell);

			base.CreatePhoenixFeatherThornEffect(target_cell);
		}
	}
}
