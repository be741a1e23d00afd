/*
 * A mission icon for material-style missions. Init chooses the icon frame and whether to animate
 * from the stage kind, then spawns a find effect at the start point. On landing it lowers the
 * mission board's remaining count without going below zero and spawns a particle. It then runs the
 * base hook, which punches the board icon and plays the count-up sound.
 */
using Evdanix;
using MyData;
using Data = MyData.Data;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>재료 미션 이펙트</summary>
	public class MaterialMissionEffect : MissionEffectBase
	{
		public Animator animator { get; private set; }

		/// <summary>초기화</summary>
		private void Awake()
		{
			animator = GetComponent<Animator>();
		}

		/// <summary>이동이 끝났다</summary>
		protected override void MoveEnd()
		{
			if (GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
			{
				GameManager.I.missionBoard.missionBoardInfo.remainCount--;
			}
			
			var particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_MissionEffect");
			particle.transform.SetParent(GameManager.I.root);
			particle.transform.position = transform.position;
			particle.GetComponent<ParticleEffectObject>().Play();

			base.MoveEnd();
		}

		/// <summary>초기화</summary>
		public void Init(Data.eStageKind stage_kind, int type_index, Vector3 start_pos, Vector3 end_pos, Vector3 scale_)
		{
			Init(start_pos, end_pos, scale_);

			// Collection uses frame 900 plus type_index, so index 3 gives 903. Find always uses
			// 501. RescueEggWorker uses 202 and plays the EggWorker state with a sound. Every
			// other kind uses type_index directly.
			if (stage_kind == Data.eStageKind.Collection)
			{
				animator.enabled = false;
				iconSprite.SetSprite(900 + type_index);
			}
			else if (stage_kind == Data.eStageKind.Find)
			{
				animator.enabled = false;
				iconSprite.SetSprite(501);
			}
			else if (stage_kind == Data.eStageKind.RescueEggWorker)
			{
				// Only the RescueEggWorker kind keeps the animator running.
				animator.enabled = true;
				animator.Play("EggWorker", 0, 0.0f);
				iconSprite.SetSprite(202);
				GameSoundManager.I.PlaySound("FX", "penguin-out");
			}
			else
			{
				animator.enabled = false;
				iconSprite.SetSprite(type_index);
			}

			// The shadow copies the sprite after it has been chosen, so the two always match.
			shadow.sprite = iconSprite.spriteRenderer.sprite;

			var effectMaterial = GameObjectManager.I.CreateGameObject("Effect", "FindMaterialEffect");
			effectMaterial.transform.SetParent(GameManager.I.root);
			// The base Init already placed the icon at start_pos, so the effect appears at the
			// start point.
			effectMaterial.transform.position = transform.position;
			effectMaterial.SetActive(true);
		}
	}
}
