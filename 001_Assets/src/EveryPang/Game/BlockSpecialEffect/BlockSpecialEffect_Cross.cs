/*
 * Clears the benchmark cell's row and column, working outward from the centre one cell per arm
 * every blockRemoveTime seconds. Init scores the effect and resets the four arm flags. Step 0
 * removes the centre. Step 1 extends two column arms and two row arms from offset 1 to 8, each
 * until it fails, and then damages the boss. Step 2 waits for the animation, calls DisableDrop(0)
 * on every cell of the centre column and then hides the effect.
 */
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_Cross : BlockSpecialEffectBase
    {
        public const float blockRemoveTime = 0.05f;

        private int _blockRemoveIndex;
        /// <summary>
        /// Arms 0 and 1 run along the column toward negative and positive y, and arms 2 and 3 run
        /// along the row toward negative and positive x. A flag turns false at the arm's first
        /// failed removal and stays false.
        /// </summary>
        private bool[] enableRemove = new bool[4];

        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            score = 1500 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.Cross);

            _blockRemoveIndex = 0;
            for (int i = 0; i < enableRemove.Length; i++)
            {
                enableRemove[i] = true;
            }

            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.Cross);

            animator.Play("Cross", 0, 0);

            GameSoundManager.I.PlaySound("FX", "gem-line_blast");
        }

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            switch (_step)
            {
                case 0:
                    RemoveObject(benchmarkCell, 0.1f);
                    _blockRemoveIndex++;

                    SetStep(1);
                    break;
                case 1:
                    // Covers offsets 1 to 8 in eight ticks, at most one per frame. Subtracting the
                    // interval from _stepTime keeps the leftover time for the next tick.
                    if (_blockRemoveIndex < 9)
                    {
                        if (_stepTime >= blockRemoveTime)
                        {
                            if (enableRemove[0])
                            {
                                // Column arms pass float.MaxValue as the third argument, while row
                                // arms pass (offset + 1) × 0.1, for example 0.4 at offset 3.
                                enableRemove[0] = RemoveObject(0, -_blockRemoveIndex, float.MaxValue) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[1])
                            {
                                enableRemove[1] = RemoveObject(0, _blockRemoveIndex, float.MaxValue) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[2])
                            {
                                enableRemove[2] = RemoveObject(-_blockRemoveIndex, 0, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[3])
                            {
                                enableRemove[3] = RemoveObject(_blockRemoveIndex, 0, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            _blockRemoveIndex++;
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
                    {
                        // Walks every row of the centre column in cellArray, which is indexed [x,
                        // y], from y = 0 to StageInfo.yCellCount − 1.
                        for (int i = 0; i < StageInfo.yCellCount; i++)
                        {
                            Cell cell = GameStageManager.I.cellArray[benchmarkCell.coord.x, i];

                            cell.DisableDrop(0);
                        }

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
