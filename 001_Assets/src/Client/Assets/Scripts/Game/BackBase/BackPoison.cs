/*
 * Poison background tile. Each successful level drop plays a break effect and sound. When the
 * level reaches zero, it also counts down the RemovePoison mission and reports the tile's block
 * kind as a quest block.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class BackPoison : BackBase
	{
		public override bool SubLevel(int sub_)
		{
			if(base.SubLevel(sub_))
			{
				if(level <= 0)
				{
					if(GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.RemovePoison)
					{
						if(GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
							GameManager.I.missionBoard.missionBoardInfo.remainCount--;
					}

					GameManager.I.AddQuestBlock(backInfo.blockKind);
				}

				// 이펙트 재생!
				GameObject eff = GameObjectManager.I.CreateGameObject("Particle", "Particle_PoisonEffect");
				eff.transform.SetParent(GameManager.I.root);
				eff.transform.position = transform.position;
				eff.GetComponent<ParticleEffectObject>().Play();

				GameSoundManager.I.PlaySound("FX", "game-mud_break");
				return true;
			}

			return false;
		}
	}
}
