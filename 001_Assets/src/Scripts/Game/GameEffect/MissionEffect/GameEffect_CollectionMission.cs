/*
 * A mission icon for a block type that uses the base class flight. On landing it lowers the
 * remaining count of the animal box registered for that type, or else of the animal lock, and
 * gives that object a scale punch. It then spawns a mission particle and plays a collect sound.
 * MoveEnd does not call the base method, so the mission board icon punch and count-up sound do not
 * happen here.
 */
using DG.Tweening;
using Evdanix;
using MyData;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>수집 미션 이펙트</summary>
	public class CollectionMissionEffect : MissionEffectBase
	{
		public BlockInfo.Type blockType { get; protected set; }
		
		/// <summary>이동이 끝났다</summary>
		protected override void MoveEnd()
		{
			if (GameStageManager.I.animalBoxDic.ContainsKey(blockType))
			{
				// Counts are only decremented while positive, so they never go below zero.
				if (GameStageManager.I.animalBoxDic[blockType].remainCount > 0)
				{
					GameStageManager.I.animalBoxDic[blockType].AddRemainCount(-1);
				}

				var animalBox = GameStageManager.I.animalBoxDic[blockType];
				// The punch is skipped while the object is already tweening, so arrivals close
				// together do not stack punches.
				if (false == DOTween.IsTweening(animalBox.transform))
				{
					animalBox.transform.DOPunchScale(new Vector3(0, 0.5f, 0), 0.3f, 6, 0.3f);
				}
			}
			else if (GameStageManager.I.animalLockDic.ContainsKey(blockType))
			{
				if (GameStageManager.I.animalLockDic[blockType].remainCount > 0)
				{
					GameStageManager.I.animalLockDic[blockType].AddRemainCount(-1);
				}

				var animalLock = GameStageManager.I.animalLockDic[blockType];
				if (false == DOTween.IsTweening(animalLock.transform))
				{
					animalLock.transform.DOPunchScale(new Vector3(0, 0.5f, 0), 0.3f, 6, 0.3f);
				}
			}

			var particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_MissionEffect");
			particle.transform.SetParent(GameManager.I.root);
			particle.transform.position = transform.position;
			particle.GetComponent<ParticleEffectObject>().Play();
			
			GameSoundManager.I.PlaySound("FX", "animal-collect");
		}

		/// <summary>초기화</summary>
		public void Init(BlockInfo.Type block_type, Vector3 start_pos, Vector3 end_pos, Vector3 scale_)
		{
			// The base Init positions and activates the icon first; the type and sprite frame are
			// set afterwards.
			Init(start_pos, end_pos, scale_);

			blockType = block_type;
			// The sprite frame index is the block type value, and the shadow copies the resulting
			// sprite.
			iconSprite.SetSprite((int)blockType);
			shadow.sprite = iconSprite.spriteRenderer.sprite;
		}
	}
}
