/*
 * Implements hypnosis skins that spread onto neighbouring blocks. Every enabled instance sits in
 * the static hypnosisList. The static infectionHypnosis flag links damage and spreading: SubLevel
 * clears it whenever any hypnosis skin is hit, and the next CreateHypnosis call then only re-arms
 * it instead of spreading. With the flag set, CreateHypnosis covers a random eligible neighbour of
 * an existing skin, preferring plain colour blocks. On RemoveHypnosis stages the mission's
 * remaining count rises for each new skin and falls for each destroyed one.
 */
using System.Collections.Generic;
using UnityEngine;

using Evdanix;

namespace EveryPang.Game
{
    public class SkinHypnosis : SkinBase
    {
        /// <summary>
        /// Kept in step with the enabled state by OnEnable and OnDisable, so disabled or destroyed
        /// skins drop out before the next spread.
        /// </summary>
        public static List<SkinHypnosis> hypnosisList = new List<SkinHypnosis>();
        [HideInInspector]
        public static bool infectionHypnosis = true;

        //--------------------------------------------------------------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            hypnosisList.Add(this);
        }

        //--------------------------------------------------------------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            hypnosisList.Remove(this);
        }

        //--------------------------------------------------------------------------------------------------
        public override bool SubLevel(int sub_)
        {
            // Cleared before the base call, so even a hit the base rejects still blocks the next
            // spread.
            infectionHypnosis = false;
            if (base.SubLevel(sub_) == true)
            {
                // Level zero or below means the skin is gone. The mission counter is decremented
                // without going below zero, and the block kind is reported as a quest block.
                if (level <= 0)
                {
                    if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.RemoveHypnosis &&
                        GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
                    {
                        --GameManager.I.missionBoard.missionBoardInfo.remainCount;
                    }
                    GameManager.I.AddQuestBlock(skinInfo.blockKind);
                }
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------------------------------
        public override void CreateDestroyEffect()
        {
            GameObject effect_obj = GameObjectManager.I.CreateGameObject("Particle", "Particle_HypnosisEffect");
            effect_obj.transform.SetParent(GameManager.I.root);
            effect_obj.transform.position = this.transform.position;
            effect_obj.GetComponent<ParticleEffectObject>().Play();

            GameSoundManager.I.PlaySound("FX", "game-hypnosis_break");
        }

        //--------------------------------------------------------------------------------------------------
        public static void CreateHypnosis()
        {
            //--------------------------------------------------------
            if (infectionHypnosis == true)
            {
                List<Cell> match_block_list = new List<Cell>();
                List<Cell> rainbow_block_list = new List<Cell>();

                // The count is read once, and new skins are only created after this loop ends.
                for (int i = 0, max = hypnosisList.Count; i < max; ++i)
                {
                    //--------------------------------------------------------
                    Cell cell = hypnosisList[i].linkCell;
                    if (cell == null)
                    {
                        continue;
                    }
                    // A cell with a linkFront object is skipped, both as a source here and as a
                    // target below.
                    if (cell.linkFront != null)
                    {
                        continue;
                    }
                    // Only the four orthogonal neighbours are candidates. A cell next to two
                    // hypnosis skins is added once per skin, which raises its chance in the draw.
                    Cell[] around_array = new Cell[] { cell.topCell, cell.bottomCell, cell.leftCell, cell.rightCell };
                    for (int j = 0; j < around_array.Length; ++j)
                    {
                        Cell around_cell = around_array[j];
                        if (around_cell == null)
                        {
                            continue;
                        }
                        if (around_cell.cellInfo.type == CellInfo.Type.EMPTY)
                        {
                            continue;
                        }
                        if (around_cell.linkFront != null)
                        {
                            continue;
                        }
                        if (around_cell.linkSkin != null)
                        {
                            continue;
                        }
                        if (around_cell.linkBlock == null)
                        {
                            continue;
                        }
                        if (around_cell.linkBlock.blockInfo.IsMatchBlock())
                        {
                            // Colour blocks without a special are the preferred targets; colour
                            // blocks with a special share the second list with rainbow blocks.
                            if (around_cell.linkBlock.blockInfo.special == BlockInfo.Special.NONE)
                            {
                                match_block_list.Add(around_cell);
                            }
                            else
                            {
                                rainbow_block_list.Add(around_cell);
                            }
                        }
                        else if (around_cell.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
                        {
                            rainbow_block_list.Add(around_cell);
                        }
                    }
                    //--------------------------------------------------------
                }

                List<Cell> random_cell_list;
                // The second list is used only when no plain colour block is available. Example:
                // two plain neighbours and one rainbow give each plain block a one-in-two chance
                // and the rainbow none.
                if (match_block_list.Count > 0)
                {
                    random_cell_list = match_block_list;
                }
                else
                {
                    random_cell_list = rainbow_block_list;
                }

                if (random_cell_list.Count > 0)
                {
                    int random = Random.Range(0, random_cell_list.Count);
                    Cell cell = random_cell_list[random];
                    GameObject skin_obj = GameObjectManager.I.CreateGameObject("Object", "Skin_Hypnosis");
                    skin_obj.transform.SetParent(GameStageManager.I.skinRoot);
                    skin_obj.transform.position = cell.transform.position;
                    SkinInfo hypnosis_info = new SkinInfo();
                    hypnosis_info.type = SkinInfo.Type.HYPNOSIS;
                    hypnosis_info.level = 1;
                    SkinBase skin_hypnosis = skin_obj.GetComponent<SkinBase>();
                    skin_hypnosis.SetSkin(hypnosis_info);
                    cell.SetLinkSkin(skin_hypnosis);
                    cell.linkBlock.UpdateAnimation();

                    // Counterpart of the decrement in SubLevel: each new skin adds one to what the
                    // mission still requires.
                    if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.RemoveHypnosis)
                    {
                        ++GameManager.I.missionBoard.missionBoardInfo.remainCount;
                    }

                    GameSoundManager.I.PlaySound("FX", "game-hypnosis_add");
                }
                else
                {
                    // With no eligible neighbour, the work is handed to
                    // DeviceHypnotics.CreateHypnosis.
                    DeviceHypnotics.CreateHypnosis();
                }
            }
            //--------------------------------------------------------
            else
            {
                // Re-arms spreading for the next call. When no hypnosis skin exists at all,
                // DeviceHypnotics.CreateHypnosis is called instead.
                infectionHypnosis = true;
                if (hypnosisList.Count == 0)
                {
                    DeviceHypnotics.CreateHypnosis();
                }
            }
        }
    }
}
