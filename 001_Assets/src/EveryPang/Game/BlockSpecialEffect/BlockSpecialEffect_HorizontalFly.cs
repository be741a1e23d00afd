/*
 * Flies the effect to a target cell, then clears a three-cell strip in the target's column and
 * sweeps along the target's row. Step 0 builds a jittered nine-point path and starts a 1.5-second
 * tween, parking on step 99 until the tween's callback sets step 1. Step 1 plays the action
 * animation and line sound. Step 2, after 0.2 seconds, removes the target and its two neighbours
 * in the same column. Step 3 extends left and right arms one cell every blockRemoveTime seconds up
 * to offset 8 and then damages the boss. Step 4 hides the effect when the animation ends.
 */
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_HorizontalFly : BlockSpecialEffectBase
    {
        public const float blockRemoveTime = 0.05f;

        public const float moveRange = 30;
        public const float moveTime = 1.5f;
        public const float pingPongValue = 80f;

        private int _blockRemoveIndex;
        /// <summary>
        /// Flags for the left and right arms of the row sweep; each is cleared at that arm's first
        /// failed removal.
        /// </summary>
        private bool[] enableRemove = new bool[2];

        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            score = 500 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.HorizontalFly);

            _blockRemoveIndex = 0;
            for (int i = 0; i < enableRemove.Length; i++)
            {
                enableRemove[i] = true;
            }

            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.HorizontalFly);

            animator.Play("HorizontalFly", 0, 0);
        }

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            switch (_step)
            {
                case 0:
                    SetTargetCell();

                    Vector3 dir = targetCell.transform.position - benchmarkCell.transform.position;

                    // Exact start and end points, with seven points at eighths of the way, each
                    // jittered by up to ±moveRange on x and y.
                    Vector3[] paths = new Vector3[9];

                    paths[0] = benchmarkCell.transform.position;
                    paths[1] = paths[0] + (dir * 0.125f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[2] = paths[0] + (dir * 0.25f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[3] = paths[0] + (dir * 0.375f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[4] = paths[0] + (dir * 0.5f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[5] = paths[0] + (dir * 0.625f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[6] = paths[0] + (dir * 0.75f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[7] = paths[0] + (dir * 0.875f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[8] = targetCell.transform.position;

                    transform.DOPath(paths, moveTime, PathType.Linear).OnComplete(() =>
                    {
                        SetStep(1);
                    });

                    GameSoundManager.I.PlaySound("FX", "gem-butterfly");
                    // Step 99 has no case, so Update idles during the flight and step 0 does not
                    // build a second path.
                    SetStep(99);
                    break;
                case 1:
                    animator.Play("HorizontalFly-Action", 0, 0);

                    GameSoundManager.I.PlaySound("FX", "gem-line_blast");

                    SetStep(2);
                    break;
                case 2:
                    if (_stepTime >= 0.2f)
                    {
                        // Removes offsets (0, −1), (0, 0) and (0, 1) around the target, each with
                        // 0.1 as the third argument.
                        for (int i = -1; i <= 1; i++)
                        {
                            Cell cell = targetCell.GetNearCell(0, i);

                            RemoveObject(cell, 0.1f);
                        }

                        // Moves the index from 0 to 1 so that the row sweep begins with the
                        // target's immediate neighbours, skipping the target already removed.
                        _blockRemoveIndex++;

                        SetStep(3);
                    }
                    break;

                case 3:
                    // Covers offsets 1 to 8, one tick per 0.05 seconds and at most one per frame.
                    // The third argument grows as (offset + 1) × 0.1, for example 0.2 at offset 1.
                    if (_blockRemoveIndex < 9)
                    {
                        if (_stepTime >= blockRemoveTime)
                        {
                            // Offsets are measured from targetCell, not benchmarkCell, so the
                            // sweep runs along the row where the effect landed.
                            Cell left = targetCell.GetNearCell(-_blockRemoveIndex, 0);
                            Cell right = targetCell.GetNearCell(_blockRemoveIndex, 0);

                            if (enableRemove[0])
                            {
                                enableRemove[0] = RemoveObject(left, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            if (enableRemove[1])
                            {
                                enableRemove[1] = RemoveObject(right, (_blockRemoveIndex + 1) * 0.1f) != eResult.Fail ? true : false;
                            }

                            _blockRemoveIndex++;
                            // Subtracting the interval keeps the leftover time, so the cadence
                            // does not drift with frame length.
                            _stepTime -= blockRemoveTime;
                        }
                    }
                    else
                    {
                        // Boss damage is applied once, after both arms finish, and only if a boss
                        // exists and the damage is positive.
                        if (GameStageManager.I.boss != null && _bossDamage > 0)
                        {
                            GameStageManager.I.boss.Damage(_bossDamage);
                        }

                        SetStep(4);
                    }
                    break;

                case 4:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                        gameObject.SetActive(false);
                    break;
            }
        }
    }
}
