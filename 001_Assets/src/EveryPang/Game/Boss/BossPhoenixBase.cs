/*
 * Runs a boss that comes back once as an egg. The first Death call does not kill it: it sets
 * _resurrectionFlag, which blocks damage and attacks, and at the next end-ability turn the boss
 * becomes an egg with subHp and its own Spine skeleton. Each later end-ability turn as an egg
 * lowers the resurrection counter, and at 0 or below the boss returns with half the mission HP.
 * The second Death is final. Separately, a _damageFlag of 2 arms a feather attack, and OnAction
 * lays thorns along a run of match blocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evdanix;

using DG.Tweening;

namespace EveryPang.Game
{
	public class BossPhoenixBase : BossBase 
	{
		public SkeletonAnimation skeletonAnimationEgg;
		public AudioClip thornAudioClip;
		public AudioClip changeEggAudioClip;

		public GameObject resurrectionCursor;		
		public TextMesh resurrectionCursorText;

		protected bool _isEgg = false; // 알 모드일 때
		/// <summary>
		/// Egg turns left before revival, shown on resurrectionCursor while above 0.
		/// </summary>
		protected int _resurrectionCursor;
		protected bool _resurrectionFlag; // 알 모드로 바뀌게 만드는 플래그
		protected bool _feathierFlag; // 불사조 날개에 의한 몬스터 공격 종료 콜
		protected bool _enableResurrection = true; // 부활 가능 스위치.

		public override void SetAdvent()
		{
			base.SetAdvent();

			animator.Play("Advent", 0,0);
		}

		/// <summary>
		/// The Complete handler is added here and removed in OnDestroy or when the egg plays its
		/// death animation.
		/// </summary>
		protected override void Start ()
		{
			base.Start ();

			// Spine Animation Event Binding
			skeletonAnimationEgg.state.Complete += OnAnimationComplete;
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			skeletonAnimationEgg.state.Complete -= OnAnimationComplete;
		}

		protected override void Update_Advent ()
		{
			_stepTime += Time.deltaTime;

			switch (_step) {
			case 0:
				if (animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 0.99f) {
					SetState (State.WAIT);
				}
				break;
			}
		}

		protected override void Update_Action ()
		{
			if(EnemyEffectBase.totalCount == 0)
			{
				SetState(State.WAIT);
			}
		}

		public override void ProcessAction ()
		{
			// No attacks while in egg form or while waiting to become one.
			if(_isEgg){
				return;
			}

			if(_resurrectionFlag) // 알이 될 조각을 사용했을 경우 바로 알로 변신하기 위한 조치.
			{
				return;
			}

			base.ProcessAction ();
		}

		public override bool ProcessEndAbility ()
		{
			if(state == State.DEATH) {return false;}

			// Only one branch runs per call, in this order: turn into an egg, count down as an
			// egg, then the feather attack.
			if(_currentEndAbilityCursor >= 1)
			{
				if(_resurrectionFlag) // 조각 아이템으로 인한 알 변신.
				{
					animator.Play("ChangeEgg", 0, 0);
					GameSoundManager.I.PlaySound(changeEggAudioClip);
					// Egg HP comes from subHp; the gauge is snapped to 0 before SetHp(maxhp).
					maxhp = bossInfo.subHp;
					bossAbility = Define.BossAbility.NONE;
					readyEffect.SetActive(false);

					bossHp.Init(Define.BossAbility.NONE, maxhp);
					bossHp.SetHpDirect(0);
					SetHp(maxhp);

					_isEgg = true;
					PlayWaitAnimation ();
					_resurrectionFlag = false;	

					return base.ProcessEndAbility ();
				}
				else if(_isEgg) // 알 상태
				{
					// 카운트가 쇠약해져야만 부활.
					SetResurrectionCursor(_resurrectionCursor - 1);
					// A counter of 2 becomes 1 on one turn and 0 on the next, which triggers the
					// revival.
					if(_resurrectionCursor <= 0)
					{	
						animator.Play("Advent", 0,0);

						MissionInfo missionInfo = GameStageManager.I.stageInfo.missionInfo;
						maxhp = missionInfo.bossHp;
						bossHp.Init (missionInfo.bossAbility, maxhp);
						bossHp.SetHpDirect(0);
						// Revives at half the mission HP by integer division: 1000 gives 500 and
						// 999 gives 499. The action cursor restarts at 0.
						SetHp(maxhp / 2);
						_currentActionCursor = 0;
						bossAbility = missionInfo.bossAbility;

						_isEgg = false;
						_resurrectionCursor = 0;
						PlayWaitAnimation ();
					}

					return base.ProcessEndAbility ();
				}
				else if(_feathierFlag) // 조각 아이템의 불사조 날개에 의한 몬스터 공격
				{
					PlayAnimation("attack", false);
					// Uses createObstockBlockCount2 with no angry bonus, and returns true without
					// the base end-ability step.
					int countAll = bossInfo.createObstockBlockCount2;

					// 설치 가능 Block List 대입.
					List<Cell> tempList = new List<Cell> ();
					for(int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
					{
						Cell cell = GameStageManager.I.cellList.list[i];
						if (cell == null) {
							continue;
						}

						if (cell.IsLock ()) {
							continue;
						}

						if (cell.linkBlock == null) {
							continue;
						}

						if (!cell.linkBlock.blockInfo.IsMatchBlock ()) {
							continue;
						}

						tempList.Add (cell);
					}

					// 설치 가능 Block 분류.
					for (int k = 0; k < countAll; k++) {
						if (tempList.Count > 0) {
							int random = Random.Range (0, tempList.Count);
							Cell cell = tempList [random];
							CreatePhoenixFeatherThornEffect (cell);
							tempList.Remove (cell);
						} else {
							break;
						}
					}

					_feathierFlag = false;

					return true;
				}
			}

			return base.ProcessEndAbility ();
		}

		protected virtual void CreatePhoenixFeatherThornEffect(Cell target_cell) // 아이템 불사조가 뿌리는 효과.
		{
			// The base only plays the sound; subclasses spawn their effect first and then call it.
			GameSoundManager.I.PlaySound (thornAudioClip);
		}
			
		protected override void OnAction ()
		{
			PlayAnimation ("attack", false);

			int countAll = bossInfo.createObstockBlockCount;
			if (angryFlag) {
				countAll += 1;
			}

			bool isLeftAngle;

			// Picks the run direction: below 50 follows rightCell, otherwise bottomCell.
			if (Util.GetPercent () < 50) {
				isLeftAngle = true;
			} else {
				isLeftAngle = false;
			}

			// Buckets cells by the length of the match-block run that starts at them, capped at
			// countAll and stored at index length minus 1; with countAll 3, a cell heading a run
			// of 5 lands in index 2.
			List<Cell>[] listArray = new List<Cell>[countAll];
			for (int i = 0; i < listArray.Length; i++) {
				listArray [i] = new List<Cell> ();
			}

			for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++) {
				Cell cell = GameStageManager.I.cellList.list [i];
				if (cell == null) {
					continue;
				}

				if (cell.IsLock ()) {
					continue;
				}

				if (cell.linkBlock == null) {
					continue;
				}

				if (!cell.linkBlock.blockInfo.IsMatchBlock ()) {
					continue;
				}

				int matchCount = 1;
				GetLinkMatchBlockCount (cell, isLeftAngle, ref matchCount);
				if (matchCount > countAll) {
					matchCount = countAll;
				}

				listArray [matchCount - 1].Add (cell);
			}

			// 설치 가능 Block 분류.
			for (int k = listArray.Length - 1; k >= 0; k--) {
				// Only the longest non-empty bucket is used: one random cell from it seeds a line
				// of k+1 thorns in the chosen direction, each delayed 0.1 s more than the last (0,
				// 0.1 and 0.2 for k 2).
				if (listArray [k].Count > 0) {
					int random = Random.Range (0, listArray [k].Count);
					Cell cell = listArray [k] [random];
					for (int l = 0; l < k + 1; l++) { // 조건을 만족하는 Block이 있을 때
						if (cell == null) {
							continue;
						}

						if (cell.IsLock ()) {
							continue;
						}

						if (cell.linkBlock == null) {
							continue;
						}

						if (!cell.linkBlock.blockInfo.IsMatchBlock ()) {
							continue;
						}

						StartCoroutine(CreatePhoenixEggThornEffect(cell, l * 0.1f));
						cell = isLeftAngle ? cell.rightCell : cell.bottomCell;
					}

					break;
				}
			}

			SetState(State.ACITON);
		}

		protected void GetLinkMatchBlockCount(Cell benchmark_cell, bool horizontal_, ref int count_)
		{
			// Recursively adds one for each following cell in the direction that exists, is not
			// NONE, is unlocked and holds a match block; the caller starts the count at 1 for the
			// cell itself.
			Cell cell = horizontal_ ? benchmark_cell.rightCell : benchmark_cell.bottomCell;

			if (cell == null) {
				return;
			}

			if (cell.cellInfo.type == Define.CellType.NONE) {
				return;
			}

			if (cell.IsLock ()) {
				return;
			}

			if (cell.linkBlock == null) {
				return;
			}

			if (!cell.linkBlock.blockInfo.IsMatchBlock ()) {
				return;
			}

			count_++;
			GetLinkMatchBlockCount (cell, horizontal_, ref count_);
		}

		protected IEnumerator CreatePhoenixEggThornEffect(Cell target_cell, float delay_time)
		{
			// Each coroutine waits its own delay, so coroutines started together give a staggered
			// line.
			yield return new WaitForSeconds (delay_time);

			GameObject go = GameObjectManager.I.CreateGameObject("Effect", "PhoenixEggThornEffect");
			go.transform.SetParent(GameManager.I.root);
			go.transform.position = pivot.transform.position;
			go.GetComponent<PhoenixEggThornEffect>().Init(target_cell);

			GameSoundManager.I.PlaySound (thornAudioClip);
		}

		public override void SetBoss(BossInfo boss_info, MissionInfo mission_info)
		{
			base.SetBoss(boss_info, mission_info);

			// Sits directly on its cell, hides the counter, and destroys block, dummy, skin and
			// front objects on each existing cell of the (size+2)-square footprint.
			transform.position = linkCell.transform.position;

			SetResurrectionCursor(0);

			for (int i = 0; i < (int)bossInfo.size + 2; i++) {
				for (int k = 0; k < (int)bossInfo.size + 2; k++) {
					Cell cell = linkCell.GetNearCell (i, k);
					if (cell != null) {
						if (cell.linkBlock != null) {
							cell.linkBlock.Destroy ();
						}

						if (cell.linkDummy != null) {
							cell.linkDummy.Destroy ();
						}

						if (cell.linkSkin != null) {
							cell.linkSkin.Destroy ();
						}

						if (cell.linkFront != null) {
							cell.linkFront.Destroy ();
						}
					}
				}
			}
		}

		protected override void PlayWaitAnimation ()
		{
			// In egg form, animations go to the egg skeleton; the death clip also unhooks the
			// Complete handler.
			if(_isEgg)
			{
				if(state == State.DEATH)
				{
					PlayAnimation("death", false);
					skeletonAnimationEgg.state.Complete -= OnAnimationComplete;
				}
				else
				{
					PlayAnimation("stand", true);
				}
			}
			else
			{
				base.PlayWaitAnimation ();
			}
		}

		public override void PlayAnimation(string animation_name, bool loop_)
		{
			if(_isEgg)
			{
				skeletonAnimationEgg.state.SetAnimation(0, animation_name, loop_);
			}
			else
			{
				base.PlayAnimation(animation_name, loop_);
			}
		}

		/// <summary>
		/// Damage is ignored while waiting to become an egg; a _damageFlag of 2 afterward arms the
		/// feather attack.
		/// </summary>
		public override void Damage (int damage_, bool special_)
		{
			// 부활을 위한 공격 무효
			if(_resurrectionFlag) {return;}

			base.Damage (damage_, special_);

			if(_damageFlag == 2)
			{
				_feathierFlag = true;
			}
		}
			
		public override void Death ()
		{
			// Only the first call is absorbed: it sets _resurrectionFlag and shows readyEffect.
			// The next call hides the counter and runs the base death.
			if(_enableResurrection)
			{
				_enableResurrection = false;
				_resurrectionFlag = true;
				PlayAnimation("angry", true);
				readyEffect.SetActive(true);
			}
			else
			{
				SetResurrectionCursor(0);
				base.Death ();
			}
		}

		protected void SetResurrectionCursorMax()
		{
			SetResurrectionCursor (5);
		}

		protected void SetResurrectionCursor(int cursor_)
		{
			_resurrectionCursor = cursor_;

			// The counter shows only while positive; 0 or less hides it.
			if (_resurrectionCursor > 0) {
				resurrectionCursor.SetActive (true);
				resurrectionCursorText.text = _resurrectionCursor.ToString ();
			} else {
				resurrectionCursor.SetActive (false);
			}
		}

		protected void CreateEggParticleEffect()
		{
			GameObject go = GameObjectManager.I.CreateGameObject("Particle", "Particle_BossEggEffect-L");
			go.transform.SetParent(GameManager.I.root);
			go.transform.position = pivot.transform.position;
			go.GetComponent<ParticleEffectObject>().Play();
			GameSoundManager.I.PlaySound ("FX", "penguin-crack");
		}
	}
}
