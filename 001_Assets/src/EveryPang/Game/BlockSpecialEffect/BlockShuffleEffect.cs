/*
 * Runs a board shuffle as a two-step timed sequence. Init blocks new block creation and dropping
 * and shows the shuffle message. Step 0 waits for the message's activeTime, then calls
 * ShuffleBlock. Step 1 waits until every object has stopped, then restores creation and dropping
 * and deactivates this object.
 */
using UnityEngine;

using Evdanix;

namespace EveryPang.Game
{
    public class BlockShuffleEffect : BlockEffectBase
    {
		private bool _fake = false;
		private int _step = 0;
		private float _stepTime = 0.0f;

		private void Update()
		{
			this._stepTime += Time.deltaTime;
			switch (this._step)
			{
				case 0:
					if (this._stepTime >= GameUIManager.I.shuffleMessage.activeTime)
					{
						GameStageManager.I.ShuffleBlock(this._fake);
						this.SetStep(1);
					}
					break;
				case 1:
					if (GameStageManager.I.IsAllObjectStop() == true)
					{
						Cell.enableCreateBlock = true;
						BlockBase.enableDrop = true;
						base.gameObject.SetActive(false);
					}
					break;
			}
		}
		
		public void Init(bool fake_)
		{
			base.Init();
			this._fake = fake_;
			// Zero scale keeps this object itself out of view while the message plays.
			base.transform.localScale = Vector3.zero;
			GameUIManager.I.shuffleMessage.Enable(true);
			Cell.enableCreateBlock = false;
			BlockBase.enableDrop = false;
			this.SetStep(0);
			GameSoundManager.I.PlaySound("FX", "gem-shuffle01");
		}
		
		/// <summary>
		/// The parameterless Init runs a real shuffle, not a fake one.
		/// </summary>
		public override void Init()
		{
			this.Init(false);
		}

		/// <summary>
		/// Resetting _stepTime lets each step measure its wait from the moment it starts.
		/// </summary>
		private void SetStep(int step_)
		{
			this._step = step_;
			this._stepTime = 0.0f;
		}
	}
}
