/*
 * Runs the normal-color rainbow effect: every board block of the matched type is hit by a flying
 * rainbow effect and then cleared one by one. Init registers the matched type in a static list
 * shared by all instances, holds drops on the starting cell and plays the animation. Step 1 scans
 * the board, and step 2 waits for all RainbowEffectObject flights and removes the starting block.
 * Step 3 releases its drop hold, step 4 pops one queued cell every 0.05 s, and step 5 unregisters
 * the type and deactivates after the animation.
 */
using UnityEngine;
using MyData;
using Data = MyData.Data;
using Evdanix;
using System.Collections.Generic;
using DG.Tweening;

namespace EveryPang.Game
{
    /// <summary>
    /// 블록 특수 효과 기초
    /// </summary>
    public class BlockSpecialEffect_Rainbow_Normal : BlockSpecialEffectBase
    {
        /// <summary> 일반 숫자 타입 레인보우 블럭 효과 타겟이 될 블록 타입 리스트 </summary>
        public static List<BlockInfo.Type> targetBlockTypetList = new List<BlockInfo.Type>();

        /// <summary>
        /// Origin cell for the flying rainbow effects, set from the benchmark cell in Init.
        /// </summary>
        private Cell _startCell;
        /// <summary>
        /// Cells queued in step 1 and removed in board-list order during step 4; Init clears it so
        /// a new run starts empty.
        /// </summary>
        private List<Cell> _removeCellList = new List<Cell>();

        //========================= Event Functions =========================//
        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                // Step 0 idles, and nothing in this class moves it on.
                case 0:
                    break;

                case 1:
                    //조각 격파
                    for (int index = 0; index < GameStageManager.I.cellList.list.Count; index++)
                    {
                        Cell cell = GameStageManager.I.cellList.list[index];

                        if (cell == null)
                        {
                            continue;
                        }

                        //빈칸은 패스
                        if (cell.cellInfo.type == CellInfo.Type.NONE)
                        {
                            continue;
                        }

                        //블럭을 고려하지 않은 장애물이 존재하면 패스
                        if (cell.linkFront != null)
                        {
                            // Only a front object whose normal destroy kind is DIRECT lets the
                            // cell through.
                            if (cell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                            {
                                continue;
                            }
                        }

                        //혼합 장애물이 존재하만 패스
                        if (cell.linkSkin != null)
                        {
                            if (cell.linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                            {
                                continue;
                            }
                        }

                        // Only blocks that exist, are not currently selected and have the matched
                        // type become targets.
                        if (cell.linkBlock == null)
                        {
                            continue;
                        }

                        if (cell.linkBlock.state == BlockBase.State.SELECT)
                        {
                            continue;
                        }

                        if (cell.linkBlock.blockInfo.type != matchBlockInfo.type)
                        {
                            continue;
                        }

                        // Each target gets its own flying effect and is queued; the block itself
                        // is removed only in step 4.
                        CreateRainbowEffect(cell);
                        _removeCellList.Add(cell);
                    }

                    //화면 흔들기
                    if (!DOTween.IsTweening(Camera.main.transform))
                    {
                        Camera.main.transform.DOShakePosition(1.0f, new Vector3(5.0f, 5.0f, 0.0f), 50, 90.0f);
                    }

                    SetStep(2);
                    break;

                case 2:
                    // RainbowEffectObject.totalCount is static, so flying effects started by any
                    // rainbow effect hold this step until all of them are gone.
                    if (RainbowEffectObject.totalCount == 0)
                    {
                        if (benchmarkCell.linkBlock != null)
                        {
                            // The block on the starting cell is removed directly, once the flights
                            // are done.
                            benchmarkCell.linkBlock.DirectRemove();
                        }

                        SetStep(3);
                    }
                    break;

                case 3:
                    if (_stepTime >= 0.4f)
                    {
                        //드랍 체크 재개
                        benchmarkCell.DisableDrop(0.0f);

                        SetStep(4);
                    }
                    break;

                case 4:
                    if (_stepTime >= 0.05f)
                    {
                        // One queued cell is removed per 0.05 s tick, each with a 0.1 s drop hold,
                        // and re-setting step 4 schedules the next one. With 6 targets this takes
                        // six ticks, and a seventh tick finds the queue empty and moves to step 5.
                        if (_removeCellList.Count > 0)
                        {
                            Cell cell = _removeCellList[0];

                            RemoveObject(cell, 0.1f);
                            _removeCellList.Remove(cell);

                            SetStep(4);
                        }
                        else
                        {
                            SetStep(5);
                        }
                    }
                    break;

                case 5:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        // Removes one occurrence of the type registered in Init.
                        targetBlockTypetList.Remove(matchBlockInfo.type);

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary> 레인보우 이펙트 생성 </summary>
        /// <param name="target_cell"></param>
        private void CreateRainbowEffect(Cell target_cell)
        {
            // Creates the effect object from the Effect group and parents it under the game root;
            // it is then started flying from the start cell to target_cell.
            GameObject obj = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Rainbow");
            obj.transform.SetParent(GameManager.I.root);
            obj.GetComponent<RainbowEffectObject>().Init(_startCell, target_cell, matchBlockInfo);
        }

        //========================= Init & Set Functions =========================//
        protected override int RemoveObject(Cell cell_, float disable_drop_time)
        {
            // Returns 0 when nothing is done and 1 otherwise, including when an obstacle was
            // removed instead of the block.
            if (cell_ == null)
            {
                return 0;
            }

            //빈칸은 패스
            if (cell_.cellInfo.type == CellInfo.Type.NONE)
            {
                return 0;
            }

            // The region mark and drop hold are applied before the match checks, so cells that are
            // already matched or being settled still get them.
            cell_.SetSpecialEffectRegion(true);
            cell_.DisableDrop(disable_drop_time);

            //매치된 블록일 경우
            if (cell_.matchType != Define.MatchType.NONE)
            {
                return 0;
            }

            //정산 중인 타일일 경우
            if (cell_.matchBenchmarkCell != null)
            {
                return 0;
            }

            //우선 장애물, 블록만 체크
            ObjectBase obj = cell_.DirectRemoveLinkObject(ObjectBase.DestroyType.SPECIAL);

            //장애물 없는경우
            if (obj == null)
            {
                // A non-null result from DirectRemoveLinkObject means the hit went to that object
                // and the block stays; only a null result lets the block itself be considered.
                if (cell_.linkBlock == null)
                {
                    return 0;
                }

                //특수 파괴였을시
                if (cell_.linkBlock.GetSpecialDestroyKind() == ObjectBase.DestroyKind.NONE)
                {
                    return 0;
                }

                //일반 색상 블록 또는 곡괭이 블록인 경우 점수 추가
                if (cell_.linkBlock.blockInfo.special == BlockInfo.Special.NORMAL)
                {
                    // Adds to this effect's own score field, 20 plus the character bonus for each
                    // normal block.
                    score += 20 + GameManager.I.character.GetBlockBonusScore(cell_.linkBlock.blockInfo);
                }

                //블록 삭제
                BlockMatch match = cell_.linkBlock.GetComponent<BlockMatch>();

                // A block without a BlockMatch component is counted as hit but is not removed.
                if (match != null)
                {
                    //보스 1줄 뎀지 체크
                    if (match.CheckNearBoss())
                    {
                        if (GameStageManager.I.boss != null)
                        {
                            // A removed block next to the boss deals a fixed 3 damage.
                            GameStageManager.I.boss.Damage(3, false);
                        }
                    }

                    match.SetCreateAntidotesFlag(createAntidotesFlag);
                    match.Remove(ObjectBase.DestroyType.NORMAL, true, true, true);
                }
            }

            return 1;
        }

        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            // Base score of 1500 plus the character bonus for Rainbow.
            score = 1500 + GameManager.I.character.GetSpecialBlockBonusScore(Data.eBlockKind.Rainbow);

            _startCell = benchmark_cell;
            _removeCellList.Clear();

            // Registered here and unregistered in step 5, so the list holds the types of rainbow
            // effects still running.
            targetBlockTypetList.Add(matchBlockInfo.type);

            // Only the starting cell's drop is held here; step 3 releases it.
            benchmarkCell.DisableDrop(float.MaxValue);

            animator.Play("Rainbow_Normal", 0, 0.0f);

            GameSoundManager.I.PlaySound("FX", "lion");
        }

        //========================= Private Functions =========================//
    }
}
