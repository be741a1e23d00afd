/*
 * Runs a flying vertical-clear effect. The object flies along a jittered path from the benchmark
 * cell to a target cell chosen by SetTargetCell, hits the target and its left and right
 * neighbours, and then sweeps the target's column outward up to 8 cells each way. Step 0 builds
 * the path and parks the machine in an unhandled step until the tween's OnComplete moves it to
 * step 1. Steps 1 and 2 play the action and make the three-cell hit, and step 3 sweeps and damages
 * the boss. Step 4 waits for the animation, releases drop holds on the target column and
 * deactivates.
 */
using UnityEngine;
using MyData;
using Data = MyData.Data;
using Evdanix;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;

namespace EveryPang.Game
{
    /// <summary>
    /// 블록 특수 효과 기초
    /// </summary>
    public class BlockSpecialEffect_VerticalFly : BlockSpecialEffectBase
    {
        /// <summary>
        /// Offset of the next column cells to hit; it is 1 after the three-cell hit and sweeps up
        /// to 8.
        /// </summary>
        private int _blockRemoveIndex;
        /// <summary>
        /// One flag per direction, [0] for negative y and [1] for positive y; a flag is cleared for
        /// good when RemoveObject returns 2.
        /// </summary>
        private bool[] enableRemove = new bool[2];

        /// <summary>
        /// Largest random offset, in both x and y, for each intermediate path point.
        /// </summary>
        public const float moveRange = 30.0f;
        public const float moveTime = 1.5f;
        public const float pingPongValue = 80.0f;
        public const float blockRemoveTime = 0.05f;

        //========================= Event Functions =========================//
        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    SetTargetCell();

                    Vector3 dir = targetCell.transform.position - benchmarkCell.transform.position;

                    Vector3[] path = new Vector3[9];

                    path[0] = benchmarkCell.transform.position;
                    // Intermediate point k sits at k/8 of the straight line from start to target,
                    // moved by random x and y offsets within ±moveRange. On a 400-unit line, point
                    // 4 lands 200 units along and up to 30 off in each axis.
                    path[1] = path[0] + dir * (1 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[2] = path[0] + dir * (2 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[3] = path[0] + dir * (3 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[4] = path[0] + dir * (4 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[5] = path[0] + dir * (5 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[6] = path[0] + dir * (6 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[7] = path[0] + dir * (7 / 8.0f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange));
                    path[8] = targetCell.transform.position;

                    // A linear 3D path with 10 as DOPath's resolution argument; only OnComplete
                    // advances the step machine.
                    transform.DOPath(path, moveTime, PathType.Linear, PathMode.Full3D, 10).OnComplete(delegate() {
                        SetStep(1);
                    });

                    GameSoundManager.I.PlaySound("FX", "gem-butterfly");

                    // Step 99 has no case, so Update only accumulates time until the tween
                    // completes.
                    SetStep(99);
                    break;

                case 1:
                    animator.Play("VerticalFly-Action", 0, 0.0f);
                    GameSoundManager.I.PlaySound("FX", "gem-line_blast");

                    SetStep(2);
                    break;

                case 2:
                    if (_stepTime >= 0.2f)
                    {
                        // Hits the target cell and its neighbours at x offsets -1 and +1, each
                        // with a 0.1 s drop hold.
                        for (int i = -1; i <= 1; i++)
                        {
                            Cell cell = targetCell.GetNearCell(i, 0);

                            RemoveObject(cell, 0.1f);
                        }

                        // Set to 1 so the column sweep starts one cell away from the target, which
                        // was already hit.
                        _blockRemoveIndex++;

                        SetStep(3);
                    }
                    break;

                case 3:
                    if (_blockRemoveIndex < 9)
                    {
                        if (_stepTime >= blockRemoveTime)
                        {
                            Cell cell = targetCell.GetNearCell(0, -_blockRemoveIndex);
                            Cell cell2 = targetCell.GetNearCell(0, (_blockRemoveIndex));

                            // Each direction stops once RemoveObject returns 2 for it.
                            if (enableRemove[0])
                                enableRemove[0] = RemoveObject(cell, float.MaxValue) != 2 ? true : false;

                            if (enableRemove[1])
                                enableRemove[1] = RemoveObject(cell2, float.MaxValue) != 2 ? true : false;


                            _blockRemoveIndex++;
                            // Keeps the leftover time so the 0.05 s pace holds on average across
                            // frames.
                            _stepTime -= blockRemoveTime;
                        }
                    }
                    else
                    {
                        if (GameStageManager.I.boss != null && _bossDamage > 0)
                        {
                            GameStageManager.I.boss.Damage(_bossDamage, true);
                        }

                        SetStep(4);
                    }
                    break;

                case 4:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        // Only the target column is released here; the side cells hit in step 2
                        // had 0.1 s holds.
                        for (int y = 0; y < StageInfo.yCellCount; y++)
                        {
                            Cell cell = GameStageManager.I.cellArray[targetCell.coord.x, y];

                            cell.DisableDrop(0.0f);
                        }

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        //========================= Init & Set Functions =========================//
        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            // Score of 500 plus the character bonus for VerticalFly.
            score = 500 + GameManager.I.character.GetSpecialBlockBonusScore(Data.eBlockKind.VerticalFly);

            _blockRemoveIndex = 0;

            for (int i = 0; i < enableRemove.Length; i++)
            {
                enableRemove[i] = true;
            }

            //필요 없는 코드인 듯 한데 qusetBlockList에 효과를 사용한 스페셜 블록만 카운트 되던 문제 수정.
            GameManager.I.AddQuestBlock(Data.eBlockKind.VerticalFly);
            // The launch sound plays in step 0, not here.
            animator.Play("VerticalFly", 0, 0.0f);
        }

        //========================= Private Functions =========================//
    }
}
