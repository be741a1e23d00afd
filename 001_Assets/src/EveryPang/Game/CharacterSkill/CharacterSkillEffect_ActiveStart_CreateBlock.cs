/*
 * This effect turns randomly chosen board blocks into the skill's block kind. After a 0.1 second
 * delay it collects eligible cells, sends one flying CreateBlockEffect from this object to each of
 * up to value distinct cells, and hides itself once CreateBlockEffect.totalCount falls to zero.
 * Init must run before Update reaches step 1, because the filter compares against blockInfo, which
 * Init builds from the skill's block_kind.
 */
using System.Collections.Generic;
using EveryPang.Game.Define;
using MyData.Data;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterSkillEffect_ActiveStart_CreateBlock : CharacterSkillEffectBase
    {
        /// <summary>
        /// Set only in Init, from mstCharacterSkill.block_kind.
        /// </summary>
        public BlockInfo blockInfo { get; private set; }

        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    {
                        if (_stepTime >= 0.1f)
                        {
                            SetStep(1);
                        }
                    }
                    break;

                case 1:
                    {
                        // A cell is eligible if it is present, not locked, and holds a plain match
                        // block with no special whose type differs from the one being created, so
                        // no cell is changed into what it already is.
                        List<Cell> cellList = new List<Cell>();
                        for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
                        {
                            Cell cell = GameStageManager.I.cellList.list[i];
                            if (cell == null)
                            {
                                continue;
                            }

                            if (cell.IsLock())
                            {
                                continue;
                            }

                            if (cell.linkBlock == null)
                            {
                                continue;
                            }

                            if (cell.linkBlock.blockInfo.IsMatchBlock() == false)
                            {
                                continue;
                            }

                            if (cell.linkBlock.blockInfo.special != BlockInfo.Special.NONE)
                            {
                                continue;
                            }

                            if (cell.linkBlock.blockInfo.type == blockInfo.type)
                            {
                                continue;
                            }

                            cellList.Add(cell);
                        }

                        // Cells are drawn without replacement. For example, value 3 with 2
                        // eligible cells spawns 2 effects, and the third pass finds the list empty
                        // and does nothing; value 0 or less spawns none.
                        for (int i = 0; i < skillData.mstCharacterSkill.value; i++)
                        {
                            if (cellList.Count > 0)
                            {
                                int index = Random.Range(0, cellList.Count);
                                Cell cell = cellList[index];

                                GameObject obj = GameObjectManager.I.CreateGameObject("Effect", "CreateBlockEffect");
                                obj.transform.SetParent(GameManager.I.root);
                                obj.transform.position = transform.position;

                                // The cell is only reserved in this list; CreateBlockEffect checks
                                // the cell's block again on arrival, since the board can change
                                // during its flight.
                                obj.GetComponent<CreateBlockEffect>().Init(cell, blockInfo, obj.transform.position, cell.transform.position);
                                cellList.Remove(cell);
                            }
                        }

                        SetStep(2);
                    }
                    break;

                case 2:
                    {
                        if (CreateBlockEffect.totalCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        public override void Init(GameCharacterBase.SkillData skill_data)
        {
            // base.Init runs first because the next line reads skillData.
            base.Init(skill_data);

            blockInfo = new BlockInfo(skillData.mstCharacterSkill.block_kind);
        }
    }
}
