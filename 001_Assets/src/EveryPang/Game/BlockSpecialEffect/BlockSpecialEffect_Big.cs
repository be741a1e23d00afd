/*
 * Hammer special effect. Init sets the score and flips the sprite for cells with x above 4, then
 * starts the Big animation. When _step is 1, Update does the blast in a single frame. It clears a
 * diamond of radius 2 around the benchmark cell, pushes the surrounding blocks outward, damages
 * the boss and spawns the visuals. Step 2 deactivates the object when the animation ends, which
 * awards the score through the base OnDisable.
 */
using UnityEngine;
using DG.Tweening;

using Evdanix;

namespace EveryPang.Game
{
	public class BlockSpecialEffect_Big : BlockSpecialEffectBase
	{
		public const float pingPongValue = 80f;
		
		private void Update()
		{
			this._stepTime += Time.deltaTime;
			switch (this._step)
			{
				case 1:
				{					
					// A 13x13 offset grid is scanned. Cells with |x|+|y| ≤ 2 form a 13-cell
					// diamond that is removed. The rest are nudged, with off-board offsets
					// ignored.
					for (int x = -6; x <= 6; x++)
					{
						for (int y = -6; y <= 6; y++)
						{
							int abs_x = Mathf.Abs(x);					
							int abs_y = Mathf.Abs(y);
							if (abs_x <= 2 && abs_y <= 2 && abs_x + abs_y <= 2)
							{						
								this.RemoveObject(x, y, 0.5f);
							}
							else
							{
								// The grid y offset is negated for the push direction. The
								// amplitude falls with distance: (3,0) gives 80*(1-3/7) ≈ 45.7,
								// and (6,0) gives ≈ 11.4. Offsets beyond 7, such as (6,6) at about
								// 8.49, give a negative amplitude.
								Vector2 dir = new Vector2(x, -y);
								float dist = Vector2.Distance(Vector2.zero, dir);
								this.PingPongBlock(x, y, dir.normalized, pingPongValue * (1f - (dist / 7f)), 0.5f);
							}
						}
					}
					// Boss damage from all cells is applied in one call, for example two boss
					// cells give 20.
					if (GameStageManager.I.boss != null && this._bossDamage > 0)
					{
						GameStageManager.I.boss.Damage(this._bossDamage, true);
					}
					// The shake is skipped if the camera is already tweening, so overlapping
					// blasts do not stack shakes.
					if (DOTween.IsTweening(UnityEngine.Camera.main.transform) == false)
					{
						UnityEngine.Camera.main.transform.DOShakePosition(0.5f, new Vector3(15f, 15f, 0), 100, 180, false, true);
					}
					GameSoundManager.I.PlaySound("FX", "gem-explosion");
					GameObject hammer_effect_obj = GameObjectManager.I.CreateGameObject("Effect", "HammerEffect");
					hammer_effect_obj.transform.SetParent(GameManager.I.root);
					hammer_effect_obj.transform.position = this.transform.position;
					hammer_effect_obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
					hammer_effect_obj.gameObject.SetActive(true);
					GameObject particle_hammer = GameObjectManager.I.CreateGameObject("Particle", "Particle_Hammer");
					particle_hammer.transform.SetParent(GameManager.I.root);
					particle_hammer.transform.position = this.transform.position;
					particle_hammer.gameObject.SetActive(true);
					this.SetStep(2);
					break;
				}
				case 2:
					// The object ends when layer 0's animation reaches 99% of its normalized time.
					if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99)
					{
						base.gameObject.SetActive(false);
					}
					break;
			}
		}
		
		public override void Init(Cell benchmark_cell, Cell partner_cell)
		{
			base.Init(benchmark_cell, partner_cell);
			this.score = 1000 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.Big);
			// Boards with x above 4 mirror the effect horizontally.
			if (this.benchmarkCell.coord.x > 4)
			{
				this.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.Big);
			this.animator.Play("Big", 0, 0f);
			GameSoundManager.I.PlaySound("FX", "gem-hammer");
		}
	}
}
