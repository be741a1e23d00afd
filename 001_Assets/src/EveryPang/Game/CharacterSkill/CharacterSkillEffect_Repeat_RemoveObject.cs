/*
 * This effect clears up to value randomly chosen board objects of the one kind named by the skill.
 * Init maps the skill's block_kind to a board layer (block, dummy, front or skin) and a type index
 * in that layer. After a 0.1 second delay, Update collects each cell holding a matching object
 * that is not covered by a layer that resists direct removal, and spawns a RemoveObjectEffect at
 * each chosen cell. The object hides itself once RemoveObjectEffect.totalCount falls back to zero.
 */
using System.Collections.Generic;
using EveryPang.Game.Define;
using MyData.Data;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterSkillEffect_Repeat_RemoveObject : CharacterSkillEffectBase
    {
        /// <summary>
        /// Holds the cell layer Init chose; NONE makes every cell fail the filter in Update.
        /// </summary>
        private Define.ObjectType _objectType;
        /// <summary>
        /// An index into that layer's Type enum, cast when comparing in Update.
        /// </summary>
        private int _typeIndex;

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
                        // The list is rebuilt from the current board when step 1 runs, so it
                        // reflects the state at that moment.
                        List<Cell> cellList = new List<Cell>();

                        for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
                        {
                            Cell cell = GameStageManager.I.cellList.list[i];
                            if (cell == null)
                            {
                                continue;
                            }

                            // A cell already collected is skipped, so a cell listed twice in the
                            // stage list becomes only one target.
                            if (cellList.Contains(cell))
                            {
                                continue;
                            }

                            // A front target only needs its type to match; no other layer on the
                            // cell is checked.
                            if (_objectType == Define.ObjectType.FRONT)
                            {
                                if (cell.linkFront == null)
                                {
                                    continue;
                                }

                                if (cell.linkFront.frontInfo.type != (FrontInfo.Type)_typeIndex)
                                {
                                    continue;
                                }
                            }
                            else if (_objectType == Define.ObjectType.SKIN)
                            {
                                if (cell.linkSkin == null)
                                {
                                    continue;
                                }

                                if (cell.linkSkin.skinInfo.type != (SkinInfo.Type)_typeIndex)
                                {
                                    continue;
                                }

                                // A skin is eligible only if the cell has no front, or the front's
                                // normal destroy kind is DIRECT.
                                if (cell.linkFront != null && cell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                                {
                                    continue;
                                }
                            }
                            else if (_objectType == Define.ObjectType.BLOCK)
                            {
                                if (cell.linkBlock == null)
                                {
                                    continue;
                                }

                                if (cell.linkBlock.blockInfo.type != (BlockInfo.Type)_typeIndex)
                                {
                                    continue;
                                }

                                // A block needs any front and any skin on the cell to report
                                // DIRECT as their normal destroy kind.
                                if (cell.linkFront != null && cell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                                {
                                    continue;
                                }

                                if (cell.linkSkin != null && cell.linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                                {
                                    continue;
                                }
                            }
                            else if (_objectType == Define.ObjectType.DUMMY)
                            {
                                // Dummies are filtered the same way as blocks: the type must
                                // match, and any front or skin on the cell must be directly
                                // destroyable.
                                if (cell.linkDummy == null)
                                {
                                    continue;
                                }

                                if (cell.linkDummy.dummyInfo.type != (DummyInfo.Type)_typeIndex)
                                {
                                    continue;
                                }

                                if (cell.linkFront != null && cell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                                {
                                    continue;
                                }

                                if (cell.linkSkin != null && cell.linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                // This is reached when Init chose NONE, so an unmapped block_kind
                                // yields no targets.
                                continue;
                            }

                            cellList.Add(cell);
                        }

                        // Cells are picked at random without replacement. For example, value 2
                        // with 4 candidates spawns 2 effects on two different cells; with 0
                        // candidates the loop spawns nothing and step 2 only waits for the
                        // counter.
                        for (int i = 0; i < (int)skillData.mstCharacterSkill.value; i++)
                        {
                            if (cellList.Count > 0)
                            {
                                int index = Random.Range(0, cellList.Count);
                                Cell cell = cellList[index];

                                GameObject obj = GameObjectManager.I.CreateGameObject("Effect", "RemoveObjectEffect");
                                obj.transform.SetParent(GameManager.I.root);
                                // Unlike the block-creation skills, this effect is placed at the
                                // target cell, though Init still receives this object's position
                                // as the start.
                                obj.transform.position = cell.transform.position;
                                obj.GetComponent<RemoveObjectEffect>().Init(cell, transform.position, cell.transform.position);

                                cellList.Remove(cell);
                            }
                        }
                        SetStep(2);
                    }
                    break;

                case 2:
                    {
                        // This waits on the type-wide counter, so removal effects from other
                        // sources also keep this object active.
                        if (RemoveObjectEffect.totalCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        public override void Init(GameCharacterBase.SkillData skill_data)
        {
            // base.Init comes first because the switch below reads skillData.
            base.Init(skill_data);

            // For example, Rocks sets DUMMY with index 3, so Update compares each dummy against
            // (DummyInfo.Type)3. Every kind not listed falls to default and clears nothing.
            switch (skillData.mstCharacterSkill.block_kind)
            {
                case eBlockKind.Bear_Watson: _objectType = Define.ObjectType.BLOCK; _typeIndex = 2; break;
                case eBlockKind.Chick_Hood: _objectType = Define.ObjectType.BLOCK; _typeIndex = 3; break;
                case eBlockKind.Dog_Toto: _objectType = Define.ObjectType.BLOCK; _typeIndex = 4; break;
                case eBlockKind.Cat_Yoyo: _objectType = Define.ObjectType.BLOCK; _typeIndex = 5; break;
                case eBlockKind.Rabbit_Luna: _objectType = Define.ObjectType.BLOCK; _typeIndex = 6; break;
                case eBlockKind.Sheep_Kuku: _objectType = Define.ObjectType.BLOCK; _typeIndex = 7; break;
                case eBlockKind.Owl_Bobo: _objectType = Define.ObjectType.BLOCK; _typeIndex = 8; break;
                case eBlockKind.PoisonMushroom: _objectType = Define.ObjectType.BLOCK; _typeIndex = 11; break;

                case eBlockKind.Hay: _objectType = Define.ObjectType.DUMMY; _typeIndex = 1; break;
                case eBlockKind.Rocks: _objectType = Define.ObjectType.DUMMY; _typeIndex = 3; break;

                case eBlockKind.Locked: _objectType = Define.ObjectType.FRONT; _typeIndex = 2; break;
                case eBlockKind.Ice: _objectType = Define.ObjectType.FRONT; _typeIndex = 1; break;

                case eBlockKind.Hypnosis: _objectType = Define.ObjectType.SKIN; _typeIndex = 1; break;

                // NONE with index 0 matches no branch in Update, so every cell is skipped.
                default: _objectType = Define.ObjectType.NONE; _typeIndex = 0; break;
            }
        }
    }
}
