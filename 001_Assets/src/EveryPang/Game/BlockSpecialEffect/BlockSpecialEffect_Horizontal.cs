/*
 * Clears the benchmark cell's row, sweeping left and right from the centre. Init scores the effect
 * and enables both arms. On step 0, Update removes the centre. On step 1 it extends each arm by
 * one cell every blockRemoveTime seconds up to offset 8, stopping an arm at its first failed
 * removal, and then damages the boss. On step 2 it hides the effect after the animation ends.
 */
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_Horizontal : BlockSpecialEffectBase
    {
        public const float blockRemoveTime = 0.05f;

        private int _blockRemoveIndex;
        /// <summary>
        /// Arm 0 runs toward negative x and arm 1 toward positive x.
        /// </summary>
        private bool[] enableRemove = new bool[2];

        public override void Init(Cell benchmark_cell, Cell partner_cell)
        {
            base.Init(benchmark_cell, partner_cell);

            score = 500 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.Horizontal);


            _blockRemoveIndex = 0;
            for (int i = 0; i < enableRemove.Length; i++)
            {
                enableRemove[i] = true;
            }

            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.Horizontal);

            animator.Play("Horizontal", 0, 0);

            GameSoundManager.I.PlaySound("FX", "gem-line_blast");
        }

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            switch (_step)
            {
                case 0:
                    // _blockRemoveIndex is 0 here, so the centre gets 0.1 as the third argument.
                    // The arms then pass (offset + 1) × 0.1, from 0.2 at offset 1 up to 0.9 at
                    // offset 8.
                    RemoveObject(benchmarkCell, (_blockRemoveIndex + 1) * 0.1f);
                    _blockRemoveIndex++;

                    SetStep(1);
                    break;
                case 1:
                    // Eight ticks cover offsets 1 to 8; at 0.05 seconds each, the sweep takes
                    // about 0.4 seconds.
                    if (_blockRemoveIndex < 9)
                    {
                        if (_stepTime >= blockRemoveTime)
                        {
                            if (enableRemove[0])
                            {
                                enableRemove[0] = RemoveObject(-_blockRemoveIndex, 0, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[1])
                            {
                                enableRemove[1] = RemoveObject(_blockRemoveIndex, 0, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            _blockRemoveIndex++;
                            // Keeps the leftover time rather than zeroing it, which holds the
                            // average cadence at one tick per interval.
                            _stepTime -= blockRemoveTime;
                        }
                    }
                    else
                    {
                        if (GameStageManager.I.boss != null && _bossDamage > 0)
                        {
                            GameStageManager.I.boss.Damage(_bossDamage);
                        }

                        SetStep(2);
                    }
                    break;
                case 2:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                        gameObject.SetActive(false);
                    break;
            }
        }
    }
}
