/*
 * Clears a three-cell-wide cross through the benchmark cell, sweeping outward one cell at a time.
 * Init resets the sweep state and starts the animation. Update's step 1 removes the centre and the
 * eight cells around it at once. Step 2 extends twelve arms by one cell every blockRemoveTime
 * seconds up to offset 8 and then damages the boss. Step 3 deactivates the effect when the
 * animation finishes. An arm stops as soon as one of its removals returns eResult.Fail.
 */
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_BigCross : BlockSpecialEffectBase
    {
        public const float blockRemoveTime = 0.05f;
        public const float pingPongValue = 80f;

        private int _blockRemoveIndex;
        /// <summary>
        /// One flag per arm. Flags 0–3 are the centre column toward negative and positive y and the
        /// centre row toward negative and positive x. Flags 4–7 are the columns at x = −1 and x =
        /// +1 toward negative and positive y. Flags 8–11 are the rows at y = −1 and y = +1 toward
        /// negative and positive x. A flag set to false stays false for the rest of the sweep.
        /// </summary>
        private bool[] enableRemove = new bool[12];

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            switch (_step)
            {
                case 1:
                    if (!DOTween.IsTweening(UnityEngine.Camera.main.transform))
                    {
                        UnityEngine.Camera.main.transform.DOShakePosition(0.5f, new UnityEngine.Vector3(10, 10, 0), 100, 180, false);
                    }

                    GameSoundManager.I.PlaySound("FX", "gem-explosion");
                    GameSoundManager.I.PlaySound("FX", "gem-line_blast");

                    // Removes the centre and then the ring at offset 1, with _blockRemoveIndex
                    // going 0 → 1 → 2, so step 2 starts at offset 2.
                    RemoveObject(benchmarkCell, 0.1f);
                    _blockRemoveIndex++;

                    enableRemove[0] = RemoveObject(0, -_blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                    enableRemove[1] = RemoveObject(0, _blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                    enableRemove[2] = RemoveObject(-_blockRemoveIndex, 0, 0.1f) != eResult.Fail ? true : false;
                    enableRemove[3] = RemoveObject(_blockRemoveIndex, 0, 0.1f) != eResult.Fail ? true : false;

                    // At offset 1 the side columns and side rows meet at the four diagonal
                    // neighbours; for example, arm 4's cell (−1, −1) is also arm 8's first cell,
                    // so one removal sets both flags.
                    enableRemove[4] = enableRemove[8] = RemoveObject(-1, -_blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                    enableRemove[5] = enableRemove[9] = RemoveObject(1, -_blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                    enableRemove[6] = enableRemove[10] = RemoveObject(-1, _blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                    enableRemove[7] = enableRemove[11] = RemoveObject(1, _blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                    _blockRemoveIndex++;

                    SetStep(2);
                    break;
                case 2:
                    // Runs seven ticks, for offsets 2 to 8. At 0.05 seconds each the sweep lasts
                    // about 0.35 seconds, and at most one tick runs per frame.
                    if (_blockRemoveIndex < 9)
                    {
                        if (_stepTime >= blockRemoveTime)
                        {
                            if (enableRemove[0])
                            {
                                enableRemove[0] = RemoveObject(0, -_blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[1])
                            {
                                enableRemove[1] = RemoveObject(0, _blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[2])
                            {
                                // Row arms pass (offset + 1) × 0.1 as the third argument, 0.3 at
                                // offset 2 rising to 0.9 at offset 8, while column arms always
                                // pass 0.1.
                                enableRemove[2] = RemoveObject(-_blockRemoveIndex, 0, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[3])
                            {
                                enableRemove[3] = RemoveObject(_blockRemoveIndex, 0, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[4])
                            {
                                enableRemove[4] = RemoveObject(-1, -_blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[5])
                            {
                                enableRemove[5] = RemoveObject(1, -_blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[6])
                            {
                                enableRemove[6] = RemoveObject(-1, _blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[7])
                            {
                                enableRemove[7] = RemoveObject(1, _blockRemoveIndex, 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[8])
                            {
                                enableRemove[8] = RemoveObject(-_blockRemoveIndex, -1, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[9])
                            {
                                enableRemove[9] = RemoveObject(_blockRemoveIndex, -1, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[10])
                            {
                                enableRemove[10] = RemoveObject(-_blockRemoveIndex, 1, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[11])
                            {
                                enableRemove[11] = RemoveObject(_blockRemoveIndex, 1, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            _blockRemoveIndex++;
                            // Subtracting the interval instead of zeroing keeps the leftover time,
                            // so the cadence does not drift with frame length.
                            _stepTime -= blockRemoveTime;
                        }
                    }
                    else
                    {
                        // Boss damage is applied once, after the sweep ends, and only if a boss
                        // exists and the damage is positive.
                        if (GameStageManager.I.boss != null && _bossDamage > 0)
                        {
                            GameStageManager.I.boss.Damage(_bossDamage);
                        }

                        SetStep(3);
                    }

                    break;
                case 3:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                        gameObject.SetActive(false);
                    break;
            }
        }

        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            score = 2000 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.BigCross);

            // Resets the sweep so that a second Init on the same instance starts at offset 0 with
            // every arm enabled.
            _blockRemoveIndex = 0;
            for (int i = 0; i < enableRemove.Length; i++)
            {
                enableRemove[i] = true;
            }

            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.BigCross);

            animator.Play("BigCross", 0, 0);

            GameSoundManager.I.PlaySound("FX", "gem-hammer");
        }
    }
}
