/*
 * Runs the vertical line-clear effect. Step 0 removes the benchmark cell. Step 1 clears outward in
 * both y directions, one offset per 0.05 s up to 8, and then applies boss damage. Step 2 waits for
 * the animation, releases drop holds on the benchmark column and deactivates. Init resets the
 * sweep state, sets the score and plays the animation and sound.
 */
using UnityEngine;
using MyData;
using Data = MyData.Data;
using Evdanix;
using DG.Tweening;

namespace EveryPang.Game
{
    /// <summary>
    /// 블록 특수 효과 기초
    /// </summary>
    public class BlockSpecialEffect_Vertical : BlockSpecialEffectBase
    {
        /// <summary>
        /// Offset of the next pair of cells: 0 is the benchmark cell, and 1 through 8 are swept in
        /// step 1.
        /// </summary>
        private int _blockRemoveIndex;
        /// <summary>
        /// One flag per direction, [0] for negative y and [1] for positive y; a flag is cleared for
        /// good once RemoveObject returns 2 in that direction.
        /// </summary>
        private bool[] enableRemove = new bool[2];
        public const float blockRemoveTime = 0.05f;

        //========================= Event Functions =========================//
        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    RemoveObject(benchmarkCell, 0.1f);

                    _blockRemoveIndex++;

                    SetStep(1);
                    break;

                case 1:
                    if (_blockRemoveIndex < 9)
                    {
                        if (_stepTime >= blockRemoveTime)
                        {
                            // Each direction stops as soon as RemoveObject returns 2 for it, while
                            // the other direction keeps going.
                            if (enableRemove[0]) enableRemove[0] = RemoveObject(0, -_blockRemoveIndex, float.MaxValue) != 2 ? true : false;
                            if (enableRemove[1]) enableRemove[1] = RemoveObject(0, _blockRemoveIndex, float.MaxValue) != 2 ? true : false;

                            _blockRemoveIndex++;
                            // Subtracting the interval instead of zeroing keeps the leftover time,
                            // so the sweep holds its 0.05 s pace on average; at most one pair is
                            // removed per frame.
                            _stepTime -= blockRemoveTime;
                        }
                    }
                    else
                    {
                        if (GameStageManager.I.boss != null && _bossDamage > 0)
                        {
                            GameStageManager.I.boss.Damage(_bossDamage, true);
                        }

                        SetStep(2);
                    }
                    break;

                case 2:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        // Releases, for every row of the benchmark column, the float.MaxValue
                        // holds placed during the sweep.
                        for (int y = 0; y < StageInfo.yCellCount; y++)
                        {
                            Cell cell = GameStageManager.I.cellArray[benchmarkCell.coord.x, y];

                            cell.DisableDrop(0.0f);
                        }

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        //========================= Init & Set Functions =========================//
        public override void Init(Cell benchmark_cell, Cell partner_cell)
        {
            base.Init(benchmark_cell, partner_cell);

            score = 500 + GameManager.I.character.GetSpecialBlockBonusScore(Data.eBlockKind.Vertical);

            _blockRemoveIndex = 0;

            // Both directions are re-enabled so that a direction stopped in an earlier run does
            // not carry over.
            for(int i=0; i<enableRemove.Length; i++)
            {
                enableRemove[i] = true;
            }

            //필요 없는 코드인 듯 한데 qusetBlockList에 효과를 사용한 스페셜 블록만 카운트 되던 문제 수정.
            GameManager.I.AddQuestBlock(Data.eBlockKind.Vertical);

            animator.Play("Vertical", 0, 0.0f);

            GameSoundManager.I.PlaySound("FX", "gem-line_blast");
        }

        //========================= Private Functions =========================//
        
    }
}
