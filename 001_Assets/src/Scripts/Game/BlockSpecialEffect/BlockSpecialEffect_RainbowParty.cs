/*
 * Runs the rainbow-party effect as a step machine in Update, timed by _stepTime and advanced with
 * SetStep from the base class. Step 1 shakes the camera. Step 2 clears the board in square rings
 * that widen every 0.08 s. Step 3 releases drop holds on every cell. Step 4 waits for the
 * animation to end and then deactivates the object. Init sets the score, holds drops on both
 * swapped cells and starts the animation and sound.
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
    public class BlockSpecialEffect_RainbowParty : BlockSpecialEffectBase
    {
        /// <summary>
        /// Ring radius for step 2; Init resets it to 0 and the sweep runs it up to 8.
        /// </summary>
        private int _removeStep;

        //========================= Event Functions =========================//
        private void Update()
        {
            _stepTime += Time.deltaTime;

            // Step 0 idles, and nothing in this class moves it on.
            switch (_step)
            {
                case 0:
                    break;

                case 1:
                    //화면 흔들기
                    if (!DOTween.IsTweening(Camera.main.transform))
                    {
                        Camera.main.transform.DOShakePosition(1.0f, new Vector3(10.0f, 10.0f, 0.0f), 100, 180.0f);
                    }

                    SetStep(2);
                    break;

                case 2:
                    if (_stepTime >= 0.08f)
                    {
                        for (int x = -_removeStep; x <= _removeStep; x++)
                        {
                            for (int y = -_removeStep; y <= _removeStep; y++)
                            {
                                int dx = Mathf.Abs(x);
                                int dy = Mathf.Abs(y);

                                // Only cells on the ring's edge are removed, where the larger of
                                // |x| and |y| equals the radius. Radius 0 gives just (0,0), radius
                                // 1 gives 8 cells and radius 2 gives 16, so no cell is hit twice
                                // across the rings.
                                if (dx == _removeStep || dy == _removeStep)
                                {
                                    // float.MaxValue is passed as the drop hold time; step 3
                                    // releases these holds for the whole board.
                                    RemoveObject(x, y, float.MaxValue);
                                }
                            }
                        }

                        _removeStep++;

                        // Radii 0 through 8 are cleared, nine rings in all, before moving on.
                        if (_removeStep < 9)
                        {
                            SetStep(2);
                        }
                        else
                        {
                            if (GameStageManager.I.boss != null && _bossDamage > 0)
                            {
                                // The boss damage is doubled only here, once, after the last ring:
                                // a stored 5 becomes 10.
                                _bossDamage *= 2;
                                GameStageManager.I.boss.Damage(_bossDamage, true);
                            }

                            SetStep(3);
                        }
                    }
                    break;

                case 3:
                    if (_stepTime >= 0.2f)
                    {
                        //드랍 체크 재개
                        for (int index = 0; index < GameStageManager.I.cellList.list.Count; index++)
                        {
                            GameStageManager.I.cellList.list[index].DisableDrop(0.0f);
                        }

                        SetStep(4);
                    }
                    break;

                case 4:
                    // Waits for layer 0's current state to reach 99% of its normalized time, then
                    // deactivates the object rather than destroying it.
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        //========================= Init & Set Functions =========================//
        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            // Base score of 10000 plus the character's bonus for this special block kind.
            score = 10000 + GameManager.I.character.GetSpecialBlockBonusScore(Data.eBlockKind.RainbowParty);

            _removeStep = 0;

            //필요 없는 코드인 듯 한데 qusetBlockList에 효과를 사용한 스페셜 블록만 카운트 되던 문제 수정.
            GameManager.I.AddQuestBlock(Data.eBlockKind.RainbowParty);

            // Drops on both swapped cells are held indefinitely until step 3 releases every cell.
            benchmarkCell.DisableDrop(float.MaxValue);
            partnerCell.DisableDrop(float.MaxValue);

            animator.Play("RainbowParty", 0, 0.0f);

            GameSoundManager.I.PlaySound("FX", "lion_2x");
        }

        //========================= Private Functions =========================//

    }
}
