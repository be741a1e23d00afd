/*
 * Wild pig that moves in straight charges: OnAction casts random rays until at least one movable
 * cell is hit, then SetMove targets a random hit. Update_Move charges, reveals the skeleton, and
 * after 0.3 s re-enables drops and enters WAIT.
 */
using UnityEngine;
using System.Collections.Generic;
using Evdanix;
using DG.Tweening;

namespace EveryPang.Game
{	
	public class BossWildPigLine : BossWildPigBase 
	{
		protected override void Update_Move()
		{
			if(linkCell == null)
				return;

			_stepTime += Time.deltaTime;

			switch(_step)
			{
				case 0:
				{
					// Step 0: uses the same curve as the advent charge.
					if(ProcessMove(new Vector3[]{ new Vector3(-2, -5, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(3, 5, 0) }))
					{
						skeletonAnimation.gameObject.SetActive(true);
						bossHp.gameObject.SetActive(true);
						sprite.gameObject.SetActive(false);

						SetStep(1);
					}
				}
				break;

				case 1:
				{
					// After 0.3 s, every cell's drop block set by SetMove is cleared.
					if(_stepTime >= 0.3f)
					{
						for(int i = 0; i < GameStageManager.I.cellList.list.Count; ++i)
						{
							Cell cell = GameStageManager.I.cellList.list[i];

							if(cell == null)
								continue;

							cell.DisableDrop(0f);
						}

						PlayWaitAnimation();
						GameManager.I.PlayWaitAnimation();

						SetState(State.WAIT);

						// The angry sound plays only once, guarded by _angrySoundFlag.
						if(angryFlag && _angrySoundFlag == false)
						{
							GameSoundManager.I.PlaySound(angryAudioClip, 1f);
							_angrySoundFlag = true;
						}
					}
				}
				break;
			}
		}

		protected override void OnAction()
		{
			List<Cell> nextCells = new List<Cell>();

			do
			{
				nextCells.Clear();

				Vector3 targetDir = new Vector3(Util.RandomMinMax(-100, 100), Util.RandomMinMax(-100, 100), 0).normalized;
				var ray = new Ray2D(linkCell.transform.position, targetDir);
				var hit = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity, GameManager.I.cellLayerMask);

				if(hit.Length > 0)
				{
					for(int i = 0; i < hit.Length; ++i)
					{
						Cell cell = hit[i].collider.GetComponent<Cell>();
						
						if(CheckEnableMove(cell))
						{
							nextCells.Add(cell);
						}
					}
				}
			} while(nextCells.Count == 0);

			// Every collected cell passed CheckEnableMove, so any random pick is a valid target.
			SetMove(nextCells[Random.Range(0, nextCells.Count)]);
		}
	}
}
