/*
 * Represents one square of the puzzle grid and everything linked to it: a block plus optional
 * dummy, device, hiding, back, skin, front and boss layers. Each frame it runs its timers and, on
 * CREATE cells that hold no block, spawns a new block above the cell. Match work goes in two
 * steps: CheckMatch fills matchType, matchCellList and the benchmark links, and only then may
 * MoveMatchBlocks, RemoveMatchBlocks, GetMatchCellCenterPos and CheckScore read them. Hint and
 * shuffle checks apply the same offset patterns from Define.MatchPattern without changing match
 * state. Neighbours come from the shared GameStageManager.I.cellArray, so SetCell must give the
 * cell its coordinate before any of this runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EveryPang.Game;
using EveryPang.Game.Define;
using Evdanix;

namespace EveryPang.Game
{
    public class Cell : MonoBehaviour
    {
        /// <summary>
        /// Shared by every cell. While false, Update_CreateBlock returns at once on all of them, so
        /// the whole board stops spawning.
        /// </summary>
        public static bool enableCreateBlock = true;
        /// <summary>
        /// Seconds of spawn suppression that MoveMatchBlocks and RemoveMatchBlocks give each
        /// matched cell through DisableDrop.
        /// </summary>
        public static float defaultDisableDropTime = 0.2f;
        /// <summary>
        /// Seconds that isProtection stays on. Update_Protection clears it once
        /// _currentProtectionTime reaches this value.
        /// </summary>
        public static float protectionTime = 0.2f;

        public string cellName { get; private set; }
        public CellInfo cellInfo { get; private set; }
        /// <summary>
        /// Grid position used for every neighbour lookup. Because topCell is offset (0,-1), y grows
        /// downward and row 0 is the top row.
        /// </summary>
        public Define.Point coord { get; private set; }
        /// <summary>
        /// Each link setter below keeps both directions in step: it detaches the old object from
        /// this cell before storing and attaching the new one.
        /// </summary>
        public BlockBase linkBlock { get; private set; }
        public DummyBase linkDummy { get; private set; }
        public DeviceBase linkDevice { get; private set; }
        public HidingBase linkHiding { get; private set; }
        public BackBase linkBack { get; private set; }
        public SkinBase linkSkin { get; private set; }
        public FrontBase linkFront { get; private set; }
        public BossBase linkBoss { get; private set; }
        /// <summary>
        /// Set only when CheckMatch on this cell succeeds. InitMatchValue resets it to NONE, and
        /// CheckScore does nothing while it is NONE.
        /// </summary>
        public Define.MatchType matchType { get; private set; }
        /// <summary>
        /// The cell whose successful CheckMatch claimed this one. A claimed cell stops any later
        /// CheckMatch pattern that reaches it until its own InitMatchValue runs.
        /// </summary>
        public Cell matchBenchmarkCell { get; private set; }
        public bool specialEffectRegion { get; private set; }
        /// <summary>
        /// While true, Update_CreateBlock spawns nothing here. It is cleared once the countdown in
        /// _disableDropTime drops below zero.
        /// </summary>
        public bool disableDrop { get; private set; }
        public bool isProtection { get; private set; }
        /// <summary>
        /// Board tile. SetCell picks sprite index 1 or 2 in a checkerboard pattern and hides it on
        /// NONE cells.
        /// </summary>
        public Evdanix.MultipleSprite sprite;
        /// <summary>
        /// Overlay shown and faded out by SetSpecialEffectRegion and Update_SpecialEffectRegion.
        /// </summary>
        public Evdanix.MultipleSprite effect;
        /// <summary>
        /// Initialised in SetCell only for CREATE cells with createExtraBlock, and played whenever
        /// an extra block spawns.
        /// </summary>
        public CreatePortal createPortal;
        public GameObject createObject;
        public GameObject outObject;
        public GameObject portalInObject;
        public GameObject portalOutObject;

        /// <summary>
        /// Four background layers, one per entry of cellInfo.bgIndex. An index of 0 hides that
        /// layer.
        /// </summary>
        public MultipleSprite[] bgSprites = new MultipleSprite[4];

        float _currentSpecialEffectRegionTime;
        /// <summary>
        /// Counts down from the value given to DisableDrop, while the two timers around it count up
        /// from zero.
        /// </summary>
        float _disableDropTime;
        float _currentProtectionTime;

        /// <summary>
        /// Type of the last block spawned by this cell. It works with the next counter to limit
        /// runs of one type.
        /// </summary>
        BlockInfo.Type _createBlockType;
        /// <summary>
        /// Zero after the first block of a run, then +1 for each repeat. Spawning rerolls once it
        /// reaches 2. Example: A, A, A gives 0, 1, 2, so a fourth A is rerolled.
        /// </summary>
        int _createSameBlockTypeCount;

        [HideInInspector]
        public List<Cell> matchCellList = new List<Cell>();
        [HideInInspector]
        public List<BlockBase> createExtraBlockList = new List<BlockBase>();

        /// <summary>
        /// The four neighbour properties go through GetNearCell, so each returns null past the
        /// board edge.
        /// </summary>
        public Cell topCell
        {
            get { return GetNearCell(0, -1); }
        }

        public Cell bottomCell
        {
            get { return GetNearCell(0, 1); }
        }

        public Cell leftCell
        {
            get { return GetNearCell(-1, 0); }
        }

        public Cell rightCell
        {
            get { return GetNearCell(1, 0); }
        }

        /// <summary>
        /// Orders cells that hold blocks before cells that do not. Among cells with blocks, the
        /// higher lastStateTime comes first. Example: times 3.0 and 1.5 give -1, so the 3.0 cell
        /// sorts ahead. Two empty cells, or equal times, compare as 0.
        /// </summary>
        public class SortComparer : IComparer<Cell>
        {
            public int Compare(Cell cell_1, Cell cell_2)
            {
                if(cell_1.linkBlock != null && cell_2.linkBlock != null)
                {
                    if(cell_1.linkBlock.lastStateTime > cell_2.linkBlock.lastStateTime)
                    {
                        return -1;
                    }
                    else if(cell_1.linkBlock.lastStateTime < cell_2.linkBlock.lastStateTime)
                    {
                        return 1;
                    }
                }
                else if(cell_1.linkBlock != null)
                {
                    return -1;
                }
                else if(cell_2.linkBlock != null)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Clears this cell's references to other cells when the object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            matchBenchmarkCell = null;
            for(int i = 0; i < matchCellList.Count; ++i)
            {
                matchCellList[i] = null;
            }
            matchCellList.Clear();
        }

        /// <summary>
        /// Drop suppression is updated before block creation, so a countdown that ends this frame
        /// lets the cell spawn in the same frame.
        /// </summary>
        void Update()
        {
            Update_DisableDrop();
            Update_Protection();
            Update_SpecialEffectRegion();
            Update_CreateBlock();
        }

        /// <summary>
        /// The cell re-enables spawning only once the countdown is strictly below zero, and the
        /// timer is set back to 0.
        /// </summary>
        void Update_DisableDrop()
        {
            if(disableDrop == true)
            {
                _disableDropTime -= Time.deltaTime;
                if(_disableDropTime < 0.0f)
                {
                    disableDrop = false;
                    _disableDropTime = 0.0f;
                }
            }
        }

        /// <summary>
        /// Counts up from the reset done by SetProtection. SetProtection(false) turns protection
        /// off and zeroes the timer again.
        /// </summary>
        protected virtual void Update_Protection()
        {
            if(isProtection == false)
            {
                return;
            }

            _currentProtectionTime += Time.deltaTime;
            if(_currentProtectionTime >= protectionTime)
            {
                SetProtection(false);
            }
        }

        /// <summary>
        /// The overlay stays fully opaque for the first 0.5 s, then fades out over the next 0.5 s.
        /// Example: at 0.75 s, progress is (0.75-0.5)/0.5 = 0.5, so alpha is 0.5. At 1.0 s or later
        /// the region is switched off.
        /// </summary>
        protected virtual void Update_SpecialEffectRegion()
        {
            if(specialEffectRegion == false)
            {
                return;
            }

            _currentSpecialEffectRegionTime += Time.deltaTime;

            float progress = 0.5f;
            float halfPoint = 0.5f;
            if(_currentSpecialEffectRegionTime >= halfPoint)
            {
                progress = (_currentSpecialEffectRegionTime - halfPoint) / halfPoint;
                if(progress < 1.0f)
                {
                    effect.spriteRenderer.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), progress);
                }
                else
                {
                    SetSpecialEffectRegion(false);
                }
            }
        }

        /// <summary>
        /// Every call restarts the fade timer, so calling it with true again while the effect runs
        /// starts the full second over.
        /// </summary>
        public void SetSpecialEffectRegion(bool special_effect_region)
        {
            specialEffectRegion = special_effect_region;
            _currentSpecialEffectRegionTime = 0.0f;
            if(specialEffectRegion == true)
            {
                effect.gameObject.SetActive(true);
                effect.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                effect.gameObject.SetActive(false);
                effect.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
        }

        /// <summary>
        /// Only a CREATE cell with no block spawns, at most one block per frame. The order is:
        /// character piece, then drop material, then an extra block, then an ordinary match block.
        /// New blocks start at the position of the cell above, so a CREATE cell needs a topCell.
        /// </summary>
        void Update_CreateBlock()
        {
            if(enableCreateBlock == false)
            {
                return;
            }

            if(disableDrop == true)
            {
                return;
            }

            if(IsLock() == true)
            {
                return;
            }

            if(cellInfo.type == CellInfo.Type.CREATE)
            {
                if(linkBlock == null)
                {
                    // A global flag. It is switched off right after one spawn, so only the first
                    // CREATE cell to get here that frame produces the piece.
                    if(GameManager.I.enableCreateCharacterPieceBlock == true)
                    {
                        BlockInfo tmpBlockInfo = new BlockInfo();
                        tmpBlockInfo.type = BlockInfo.Type.CHARACTER_PIECE;

                        CreateBlock(tmpBlockInfo, topCell.transform.position);
                        GameManager.I.EnableCreateCharacterPieceBlock(false);
                        return;
                    }

                    // Materials spawn only in DROP missions, from cells marked dropMaterialBlock,
                    // while fewer exist than limitValue. Unless the drop is endless, there must
                    // also be fewer than the remaining count. Example: limit 10, existing 4,
                    // remaining 3 gives no spawn because 4 < 3 fails.
                    if(GameStageManager.I.stageInfo.missionInfo.missioinType == MissionInfo.MissionType.DROP)
                    {
                        if(GameManager.I.enableCreateMaterialBlock == true)
                        {
                            if(cellInfo.dropMaterialBlock == true)
                            {
                                if(BlockMaterial.totalCount < GameStageManager.I.stageInfo.missionInfo.limitValue)
                                {
                                    if(GameStageManager.I.stageInfo.missionInfo.endlessDrop == true ||
                                        BlockMaterial.totalCount < (int)GameManager.I.missionBoard.missionBoardInfo.remainCount)
                                    {

                                        BlockInfo tmpBlockInfo = new BlockInfo();
                                        tmpBlockInfo.type = BlockInfo.Type.MATERIAL;

                                        CreateBlock(tmpBlockInfo, topCell.transform.position);
                                        GameManager.I.EnableCreateDropBlock(false);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // Entries are tried in list order, and each rolls once. The first entry whose
                    // truncated roll is below its prob spawns. Example: prob 30 and a roll of 12.7
                    // gives 12 < 30, so it spawns. If none pass, the ordinary spawn below runs.
                    if(cellInfo.createExtraBlock == true)
                    {
                        if(createExtraBlockList.Count < cellInfo.createExtraBlocklimitCount)
                        {
                            for(int i = 0; i < cellInfo.createExtraBlockInfoList.Count; ++i)
                            {
                                CellInfo.CreateExtraBlockInfo tmpCreateExtraBlockInfo = cellInfo.createExtraBlockInfoList[i];
                                int percent = (int)Util.GetPercent();
                                if(percent < tmpCreateExtraBlockInfo.prob)
                                {
                                    BlockInfo tmpBlockInfo = new BlockInfo();
                                    if(tmpCreateExtraBlockInfo.type == CellInfo.CreateExtraBlockInfo.Type.POISON_MUSHROOM)
                                    {
                                        tmpBlockInfo.type = BlockInfo.Type.POISON_MUSHROOM;
                                    }
                                    else if(tmpCreateExtraBlockInfo.type == CellInfo.CreateExtraBlockInfo.Type.RAINBOW)
                                    {
                                        tmpBlockInfo.type = BlockInfo.Type.RAINBOW;
                                    }
                                    else
                                    {
                                        // Rerolls the type while it would continue a run whose
                                        // counter is already at 2. Independent cells use their own
                                        // type table; other cells use the stage-wide one.
                                        do
                                        {
                                            if(cellInfo.independent == true)
                                            {
                                                tmpBlockInfo.type = cellInfo.createMatchBlockInfo.GetBlockType();
                                            }
                                            else
                                            {
                                                tmpBlockInfo.type = GameStageManager.I.stageInfo.createMatchBlockInfo.GetBlockType();
                                            }

                                        } while(_createBlockType == tmpBlockInfo.type && _createSameBlockTypeCount >= 2);

                                        // Adds the special attribute the entry asks for. LINE
                                        // chooses TEMPORARY_LINE or PERMANENCE_LINE with a single
                                        // roll against 50.
                                        switch(tmpCreateExtraBlockInfo.type)
                                        {
                                            case CellInfo.CreateExtraBlockInfo.Type.LINE:
                                            {
                                                tmpBlockInfo.special = Util.GetPercent() < 50.0f ? BlockInfo.Special.TEMPORARY_LINE : BlockInfo.Special.PERMANENCE_LINE;
                                            }
                                            break;
                                            case CellInfo.CreateExtraBlockInfo.Type.BIG:
                                            {
                                                tmpBlockInfo.special = BlockInfo.Special.BIG;
                                            }
                                            break;
                                            case CellInfo.CreateExtraBlockInfo.Type.BUTTERFLY:
                                            {
                                                tmpBlockInfo.special = BlockInfo.Special.BUTTERFLY;
                                            }
                                            break;
                                            case CellInfo.CreateExtraBlockInfo.Type.BLOCK_ROCKS:
                                            {
                                                tmpBlockInfo.rocksFlag = true;
                                                tmpBlockInfo.rocksCursor = tmpCreateExtraBlockInfo.blockRocksCursor;
                                            }
                                            break;
                                        }

                                        // Only coloured extra blocks update the run tracking.
                                        // POISON_MUSHROOM and RAINBOW spawns leave it unchanged.
                                        if(_createBlockType == tmpBlockInfo.type)
                                        {
                                            _createSameBlockTypeCount += 1;
                                        }
                                        else
                                        {
                                            _createBlockType = tmpBlockInfo.type;
                                            _createSameBlockTypeCount = 0;
                                        }
                                    }

                                    // Recorded so the limit check above counts it, then the portal
                                    // animation plays.
                                    BlockBase tmpBlock = CreateBlock(tmpBlockInfo, topCell.transform.position);
                                    createExtraBlockList.Add(tmpBlock);

                                    createPortal.PlayAnimation();
                                    return;
                                }
                            }
                        }
                    }

                    {
                        // Default spawn: an ordinary match block with no special attribute, under
                        // the same run limit as above.
                        BlockInfo tmpBlockInfo = new BlockInfo();

                        do
                        {
                            if(cellInfo.independent == true)
                            {
                                tmpBlockInfo.type = cellInfo.createMatchBlockInfo.GetBlockType();
                            }
                            else
                            {
                                tmpBlockInfo.type = GameStageManager.I.stageInfo.createMatchBlockInfo.GetBlockType();
                            }

                        } while(_createBlockType == tmpBlockInfo.type && _createSameBlockTypeCount >= 2);

                        CreateBlock(tmpBlockInfo, topCell.transform.position);
                        if(_createBlockType == tmpBlockInfo.type)
                        {
                            _createSameBlockTypeCount += 1;
                        }
                        else
                        {
                            _createBlockType = tmpBlockInfo.type;
                            _createSameBlockTypeCount = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The prefab is chosen by block type, and every type not named here uses Block_Match. The
        /// block is set up, given this cell as its creating cell, and linked before its animation
        /// updates, so the animation sees the final link.
        /// </summary>
        public BlockBase CreateBlock(BlockInfo block_info, Vector3 pos_)
        {
            string blockName = string.Empty;
            if(block_info.type == BlockInfo.Type.RAINBOW)
            {
                blockName = "Block_Rainbow";
            }
            else if(block_info.type == BlockInfo.Type.MATERIAL)
            {
                blockName = "Block_Material";
            }
            else if(block_info.type == BlockInfo.Type.POISON_MUSHROOM)
            {
                blockName = "Block_PoisonMushroom";
            }
            else if(block_info.type == BlockInfo.Type.CHARACTER_PIECE)
            {
                blockName = "Block_CharacterPiece";
            }
            else
            {
                blockName = "Block_Match";
            }

            // Instances come from GameObjectManager under the "Object" category and are placed
            // under the stage's blockRoot.
            GameObject tmpBlockObject = GameObjectManager.I.CreateGameObject("Object", blockName);
            tmpBlockObject.transform.SetParent(GameStageManager.I.blockRoot);
            tmpBlockObject.transform.position = pos_;
            tmpBlockObject.transform.localScale = Vector3.one;
            tmpBlockObject.SetActive(true);

            BlockBase tmpBlock = tmpBlockObject.GetComponent<BlockBase>();
            tmpBlock.SetBlock(block_info);
            tmpBlock.SetAdvent(true);
            tmpBlock.SetCreateCell(this);

            SetLinkBlock(tmpBlock);
            tmpBlock.UpdateAnimation();

            return tmpBlock;
        }

        /// <summary>
        /// Spawns at this cell's own position instead of above it, and drops the returned block.
        /// </summary>
        public void CreateBlock(BlockInfo block_info)
        {
            CreateBlock(block_info, transform.position);
        }

        /// <summary>
        /// Swaps the two cells' blocks, and both must be non-null because Move is called on each.
        /// cell_ is cleared first. Otherwise its later SetLinkBlock would detach tmpBlock_2 after
        /// that block had already been linked to this cell.
        /// </summary>
        public void ChangeLinkBlock(Cell cell_)
        {
            BlockBase tmpBlock_1 = linkBlock;
            BlockBase tmpBlock_2 = cell_.linkBlock;

            cell_.SetLinkBlock(null);
            SetLinkBlock(tmpBlock_2);
            cell_.SetLinkBlock(tmpBlock_1);

            tmpBlock_2.Move(this, false, true);
            tmpBlock_1.Move(cell_, true, false);
        }

        /// <summary>
        /// Offsets are relative to coord. Example: from (0,3), (-1,0) gives x = -1 and returns
        /// null. Inside the bounds it returns whatever cellArray holds, and that can also be null.
        /// </summary>
        public Cell GetNearCell(int x, int y)
        {
            int newX = coord.x + x;
            if(newX < 0 || newX >= StageInfo.xCellCount)
            {
                return null;
            }

            int newY = coord.y + y;
            if(newY < 0 || newY >= StageInfo.yCellCount)
            {
                return null;
            }

            return GameStageManager.I.cellArray[newX, newY];
        }

        #region CellFunction
        /// <summary>
        /// Must run before any other member reads cellInfo or coord. It only switches the create,
        /// out and portal markers on and never back off.
        /// </summary>
        public void SetCell(CellInfo cell_info, Define.Point coordinate_)
        {
            gameObject.SetActive(true);

            cellInfo = cell_info;
            coord = coordinate_;

            {
                // (x+y)%2 is 0 or 1, so neighbouring tiles alternate between indices 1 and 2.
                // Example: (2,3) gives 1+1 = 2.
                int tmpIndex = 1 + (coord.x + coord.y) % 2;
                sprite.SetSprite(tmpIndex);
                if(cellInfo.type == CellInfo.Type.NONE)
                {
                    sprite.gameObject.SetActive(false);
                }
                else
                {
                    sprite.gameObject.SetActive(true);
                }
            }

            // Assumes cellInfo.bgIndex holds at least four entries.
            for(int i = 0; i < 4; ++i)
            {
                bgSprites[i].SetSprite(cellInfo.bgIndex[i]);
                if(cellInfo.bgIndex[i] == 0)
                {
                    bgSprites[i].gameObject.SetActive(false);
                }
                else
                {
                    bgSprites[i].gameObject.SetActive(true);
                }
            }

            cellName = string.Format("Cell({0},{1})", coord.x, coord.y);
            gameObject.name = string.Format(cellName);

            if(cellInfo.type == CellInfo.Type.CREATE)
            {
                if(cellInfo.dropMaterialBlock == true && cellInfo.visibleCreateCell == true)
                {
                    createObject.SetActive(true);
                }
                if(cellInfo.createExtraBlock == true)
                {
                    createPortal.Init(cellInfo);
                }
            }

            if(cellInfo.type == CellInfo.Type.OUT)
            {
                outObject.SetActive(true);
            }

            // A portal marker is shown only when the enum's integer value is above 1.
            if((int)cellInfo.portalInfoIn.type > 1)
            {
                portalInObject.SetActive(true);
            }

            if((int)cellInfo.portalInfoOut.type > 1)
            {
                portalOutObject.SetActive(true);
            }
        }
        #endregion

        #region MatchFunction
        /// <summary>
        /// True only when both cells hold blocks of the same type and cell_ exists and is not NONE.
        /// This cell's own type is not checked.
        /// </summary>
        public bool CheckLinkBlockType(Cell cell_)
        {
            if(linkBlock == null)
            {
                return false;
            }

            if(cell_ == null)
            {
                return false;
            }

            if(cell_.cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(cell_.linkBlock == null)
            {
                return false;
            }

            if(cell_.linkBlock.blockInfo.type == linkBlock.blockInfo.type)
            {
                return true;
            }

            return false;
        }

        public bool CheckLinkBlockType(int x_, int y_)
        {
            Cell tmpCell = GetNearCell(x_, y_);
            return CheckLinkBlockType(tmpCell);
        }

        /// <summary>
        /// Walks in one direction, recursing through each neighbour of the same type. This cell is
        /// not counted. Example: A at this cell, then A, A, B to the right gives 2. Recursion depth
        /// equals the run length.
        /// </summary>
        public void GetMatchCount(int x_, int y_, ref int count_)
        {
            Cell tmpCell = GetNearCell(x_, y_);
            if(CheckLinkBlockType(tmpCell) == true)
            {
                count_ += 1;
                tmpCell.GetMatchCount(x_, y_, ref count_);
            }
        }

        public int GetMatchCount(int x_, int y_)
        {
            int count = 0;
            GetMatchCount(x_, y_, ref count);
            return count;
        }

        /// <summary>
        /// Resets only this cell's fields. Benchmark links this cell set on other cells remain
        /// until those cells reset themselves.
        /// </summary>
        public void InitMatchValue()
        {
            matchType = Define.MatchType.NONE;
            matchBenchmarkCell = null;
            matchCellList.Clear();
        }

        /// <summary>
        /// Ignores block colour and asks only whether the board layout could hold this pattern. At
        /// least one placement must be filled with match blocks not blocked by a front or skin, and
        /// some unlocked neighbour outside it must hold a match block.
        /// </summary>
        public bool CheckEnableShuffle(Define.MatchType match_type)
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(linkBlock == null)
            {
                return false;
            }

            if(linkBlock.blockInfo.IsMatchBlock() == false)
            {
                return false;
            }

            if(linkFront != null)
            {
                if(linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                {
                    return false;
                }
            }

            if(linkSkin != null)
            {
                if(linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                {
                    return false;
                }
            }

            // Each entry is one placement of the pattern: a list of offsets from this cell. The
            // cell itself is counted separately.
            Define.Point[][] tmpPointArray;
            switch(match_type)
            {
                case Define.MatchType.BENEFIT: tmpPointArray = Define.MatchPattern.benefit; break;
                case Define.MatchType.FIVE: tmpPointArray = Define.MatchPattern.five; break;
                case Define.MatchType.CROSS: tmpPointArray = Define.MatchPattern.cross; break;
                case Define.MatchType.COLUMN: tmpPointArray = Define.MatchPattern.column; break;
                case Define.MatchType.ROW: tmpPointArray = Define.MatchPattern.row; break;
                case Define.MatchType.SQUARE: tmpPointArray = Define.MatchPattern.square; break;
                case Define.MatchType.THREE: tmpPointArray = Define.MatchPattern.three; break;
                default:
                {
                    return false;
                }
            }

            List<Cell> tmpMatchList = new List<Cell>();
            for(int i = 0; i < tmpPointArray.Length; ++i)
            {
                tmpMatchList.Clear();

                // A break here abandons only the current placement, and the outer loop tries the
                // next one.
                for(int j = 0; j < tmpPointArray[i].Length; ++j)
                {
                    int x = coord.x + tmpPointArray[i][j].x;
                    if(x < 0 || x >= StageInfo.xCellCount)
                    {
                        break;
                    }

                    int y = coord.y + tmpPointArray[i][j].y;
                    if(y < 0 || y >= StageInfo.yCellCount)
                    {
                        break;
                    }

                    Cell tmpCell = GameStageManager.I.cellArray[x, y];
                    if(tmpCell == null)
                    {
                        break;
                    }

                    if(tmpCell.cellInfo.type == CellInfo.Type.NONE)
                    {
                        break;
                    }

                    if(tmpCell.linkFront != null)
                    {
                        if(tmpCell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                        {
                            break;
                        }
                    }

                    if(tmpCell.linkSkin != null)
                    {
                        if(tmpCell.linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                        {
                            break;
                        }
                    }

                    if(tmpCell.linkBlock == null)
                    {
                        break;
                    }

                    if(tmpCell.linkBlock.blockInfo.IsMatchBlock() == false)
                    {
                        break;
                    }

                    tmpMatchList.Add(tmpCell);
                    if(tmpMatchList.Count == tmpPointArray[i].Length)
                    {
                        // Runs once a whole placement has been collected. The neighbours are
                        // checked in the order top, bottom, left, right.
                        Cell[] tmpNearCellArray =
                        {
                            topCell,
                            bottomCell,
                            leftCell,
                            rightCell,
                        };

                        for(int k = 0; k < tmpNearCellArray.Length; ++k)
                        {
                            if(tmpMatchList.Contains(tmpNearCellArray[k]) == true)
                            {
                                continue;
                            }

                            if(tmpNearCellArray[k] == null)
                            {
                                continue;
                            }

                            if(tmpNearCellArray[k].cellInfo.type == CellInfo.Type.NONE)
                            {
                                continue;
                            }

                            if(tmpNearCellArray[k].IsLock() == true)
                            {
                                continue;
                            }

                            if(tmpNearCellArray[k].linkBlock == null)
                            {
                                continue;
                            }

                            if(tmpNearCellArray[k].linkBlock.blockInfo.IsMatchBlock() == false)
                            {
                                continue;
                            }

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Steps down through the integer values of MatchType from BENEFIT to just above NONE, so
        /// the enum's order decides priority. Values missing from the switch return false.
        /// </summary>
        public bool CheckEnableShuffle()
        {
            for(int i = (int)Define.MatchType.BENEFIT; i > (int)Define.MatchType.NONE; --i)
            {
                Define.MatchType matchType = (Define.MatchType)i;
                if(CheckEnableShuffle(matchType) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether this cell's block completes the pattern with same-type blocks around it.
        /// On success it claims every cell involved, itself included, as belonging to this
        /// benchmark.
        /// </summary>
        public bool CheckMatch(Define.MatchType match_type)
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(linkBlock == null)
            {
                return false;
            }

            if(linkBlock.blockInfo.IsMatchBlock() == false)
            {
                return false;
            }

            if(linkFront != null)
            {
                if(linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                {
                    return false;
                }
            }

            if(linkSkin != null)
            {
                if(linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                {
                    return false;
                }
            }

            Define.Point[][] tmpPointArray;
            switch(match_type)
            {
                case Define.MatchType.BENEFIT: tmpPointArray = Define.MatchPattern.benefit; break;
                case Define.MatchType.FIVE: tmpPointArray = Define.MatchPattern.five; break;
                case Define.MatchType.CROSS: tmpPointArray = Define.MatchPattern.cross; break;
                case Define.MatchType.COLUMN: tmpPointArray = Define.MatchPattern.column; break;
                case Define.MatchType.ROW: tmpPointArray = Define.MatchPattern.row; break;
                case Define.MatchType.SQUARE: tmpPointArray = Define.MatchPattern.square; break;
                case Define.MatchType.THREE: tmpPointArray = Define.MatchPattern.three; break;
                default:
                {
                    return false;
                }
            }

            // Runs only after the guards pass, so an early false leaves the earlier match data in
            // place. It also clears this cell's own claim even if another cell made it.
            InitMatchValue();

            List<Cell> tmpMatchList = new List<Cell>();
            for(int i = 0; i < tmpPointArray.Length; ++i)
            {
                tmpMatchList.Clear();

                for(int j = 0; j < tmpPointArray[i].Length; ++j)
                {
                    int x = coord.x + tmpPointArray[i][j].x;
                    if(x < 0 || x >= StageInfo.xCellCount)
                    {
                        break;
                    }

                    int y = coord.y + tmpPointArray[i][j].y;
                    if(y < 0 || y >= StageInfo.yCellCount)
                    {
                        break;
                    }

                    Cell tmpCell = GameStageManager.I.cellArray[x, y];
                    if(tmpCell == null)
                    {
                        break;
                    }

                    if(tmpCell.cellInfo.type == CellInfo.Type.NONE)
                    {
                        break;
                    }

                    if(tmpCell.linkFront != null)
                    {
                        if(tmpCell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                        {
                            break;
                        }
                    }

                    if(tmpCell.linkSkin != null)
                    {
                        if(tmpCell.linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                        {
                            break;
                        }
                    }

                    if(tmpCell.linkBlock == null)
                    {
                        break;
                    }

                    if(tmpCell.linkBlock.blockInfo.IsMatchBlock() == false)
                    {
                        break;
                    }

                    if(tmpCell.linkBlock.blockInfo.type != linkBlock.blockInfo.type)
                    {
                        break;
                    }

                    // A block in SELECT state, or a cell already claimed by another benchmark,
                    // ends this placement. So the order in which cells run CheckMatch decides who
                    // owns shared cells.
                    if(tmpCell.linkBlock.state == BlockBase.State.SELECT)
                    {
                        break;
                    }

                    if(tmpCell.matchBenchmarkCell != null)
                    {
                        break;
                    }

                    tmpMatchList.Add(tmpCell);
                    if(tmpMatchList.Count == tmpPointArray[i].Length)
                    {
                        matchType = match_type;

                        // This cell is added last and is also given itself as benchmark, so it too
                        // blocks later overlapping matches.
                        tmpMatchList.Add(this);
                        for(int k = 0; k < tmpMatchList.Count; ++k)
                        {
                            tmpMatchList[k].SetBenchmarkCell(this);
                        }

                        matchCellList.AddRange(tmpMatchList);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first type that matches, in descending enum order, so larger shapes win over
        /// THREE. Every failed attempt resets this cell's match data through InitMatchValue.
        /// </summary>
        public Define.MatchType CheckMatch()
        {
            for(int i = (int)Define.MatchType.BENEFIT; i > (int)Define.MatchType.NONE; --i)
            {
                Define.MatchType matchType = (Define.MatchType)i;
                if(CheckMatch(matchType) == true)
                {
                    return matchType;
                }
            }

            return Define.MatchType.NONE;
        }

        /// <summary>
        /// Hint test. Pretend this cell's block moves into change_cell and apply the pattern around
        /// change_cell's coordinate, comparing against this block's type. Both cells must be free
        /// of any front or skin. This block may not be MATERIAL or RAINBOW, the other may not be
        /// RAINBOW, at least one must be a match block, and they may not both be special.
        /// </summary>
        public bool CheckEnableMatch(Cell change_cell, MatchType match_type, HintInfo hint_info)
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(linkFront != null)
            {
                return false;
            }

            if(linkSkin != null)
            {
                return false;
            }

            if(linkBlock == null)
            {
                return false;
            }

            if(linkBlock.blockInfo.type == BlockInfo.Type.MATERIAL)
            {
                return false;
            }

            if(linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
            {
                return false;
            }

            if(change_cell.cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(change_cell.linkFront != null)
            {
                return false;
            }

            if(change_cell.linkSkin != null)
            {
                return false;
            }

            if(change_cell.linkBlock == null)
            {
                return false;
            }

            if(change_cell.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
            {
                return false;
            }

            {
                if(linkBlock.blockInfo.IsMatchBlock() == false &&
                    change_cell.linkBlock.blockInfo.IsMatchBlock() == false)
                {
                    return false;
                }
            }

            if(linkBlock.blockInfo.special != BlockInfo.Special.NONE &&
                change_cell.linkBlock.blockInfo.special != BlockInfo.Special.NONE)
            {
                return false;
            }

            Define.Point[][] tmpPointArray;
            switch(match_type)
            {
                case Define.MatchType.BENEFIT: tmpPointArray = Define.MatchPattern.benefit; break;
                case Define.MatchType.FIVE: tmpPointArray = Define.MatchPattern.five; break;
                case Define.MatchType.CROSS: tmpPointArray = Define.MatchPattern.cross; break;
                case Define.MatchType.COLUMN: tmpPointArray = Define.MatchPattern.column; break;
                case Define.MatchType.ROW: tmpPointArray = Define.MatchPattern.row; break;
                case Define.MatchType.SQUARE: tmpPointArray = Define.MatchPattern.square; break;
                case Define.MatchType.THREE: tmpPointArray = Define.MatchPattern.three; break;
                default:
                {
                    return false;
                }
            }

            // Cleared only after the guards pass, so a rejected pair leaves earlier hint contents
            // untouched.
            hint_info.enableMatchCellList.Clear();

            List<Cell> tmpMatchList = new List<Cell>();
            for(int i = 0; i < tmpPointArray.Length; ++i)
            {
                tmpMatchList.Clear();

                for(int j = 0; j < tmpPointArray[i].Length; ++j)
                {
                    int x = change_cell.coord.x + tmpPointArray[i][j].x;
                    if(x < 0 || x >= StageInfo.xCellCount)
                    {
                        break;
                    }

                    int y = change_cell.coord.y + tmpPointArray[i][j].y;
                    if(y < 0 || y >= StageInfo.yCellCount)
                    {
                        break;
                    }

                    Cell tmpCell = GameStageManager.I.cellArray[x, y];
                    // The vacated square would hold the other block after the swap, so a placement
                    // that covers this cell is rejected.
                    if(tmpCell == this)
                    {
                        break;
                    }

                    if(tmpCell == null)
                    {
                        break;
                    }

                    if(tmpCell.cellInfo.type == CellInfo.Type.NONE)
                    {
                        break;
                    }

                    if(tmpCell.linkSkin != null)
                    {
                        if(tmpCell.linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                        {
                            break;
                        }
                    }

                    if(tmpCell.linkFront != null)
                    {
                        if(tmpCell.linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.DIRECT)
                        {
                            break;
                        }
                    }

                    if(tmpCell.linkBlock == null)
                    {
                        break;
                    }

                    if(tmpCell.linkBlock.blockInfo.IsMatchBlock() == false)
                    {
                        break;
                    }

                    if(tmpCell.linkBlock.blockInfo.type != linkBlock.blockInfo.type)
                    {
                        break;
                    }

                    if(tmpCell.linkBlock.state == BlockBase.State.SELECT)
                    {
                        break;
                    }

                    tmpMatchList.Add(tmpCell);
                    if(tmpMatchList.Count == tmpPointArray[i].Length)
                    {
                        hint_info.benchmarkCell = this;
                        hint_info.enableMatchCellList.Add(this);
                        hint_info.enableMatchCellList.AddRange(tmpMatchList);

                        // Direction of change_cell seen from this cell. If it is not an adjacent
                        // cell, state keeps its previous value.
                        if(change_cell.Equals(topCell) == true)
                        {
                            hint_info.state = HintInfo.State.UP;
                        }
                        else if(change_cell.Equals(bottomCell) == true)
                        {
                            hint_info.state = HintInfo.State.DOWN;
                        }
                        else if(change_cell.Equals(leftCell) == true)
                        {
                            hint_info.state = HintInfo.State.LEFT;
                        }
                        else if(change_cell.Equals(rightCell) == true)
                        {
                            hint_info.state = HintInfo.State.RIGHT;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tries the neighbours in the order top, bottom, left, right and stops at the first swap
        /// that works.
        /// </summary>
        public bool CheckEnableMatch(MatchType match_type, HintInfo hint_info)
        {
            Cell[] tmpNearCellArray =
            {
                topCell,
                bottomCell,
                leftCell,
                rightCell,
            };

            for(int i = 0; i < tmpNearCellArray.Length; ++i)
            {
                if(CheckEnableMatch(tmpNearCellArray[i], match_type, hint_info) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps the swap partner fixed and tries every match type, largest enum value first.
        /// </summary>
        public bool CheckEnableMatch(Cell change_cell, HintInfo hint_info)
        {
            for(int i = (int)MatchType.BENEFIT; i > (int)MatchType.NONE; --i)
            {
                MatchType matchType = (MatchType)i;
                if(CheckEnableMatch(change_cell, matchType, hint_info) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The match type is the outer loop, so a larger shape in any direction beats a smaller one
        /// in an earlier direction.
        /// </summary>
        public bool CheckEnableMatch(HintInfo hint_info)
        {
            for(int i = (int)MatchType.BENEFIT; i > (int)MatchType.NONE; --i)
            {
                MatchType matchType = (MatchType)i;
                if(CheckEnableMatch(matchType, hint_info) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Swap hint for combination moves. Both cells must be unlocked and hold blocks, and the
        /// empty branches list the accepted pairs: two rainbows, a rainbow with a match block in
        /// either order, or two specials.
        /// </summary>
        public bool CheckEnableSpecialMatch(Cell near_cell, HintInfo hint_info)
        {
            if(IsLock() == true)
            {
                return false;
            }

            if(linkBlock == null)
            {
                return false;
            }

            if(near_cell.IsLock() == true)
            {
                return false;
            }

            if(near_cell.linkBlock == null)
            {
                return false;
            }

            if(linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW &&
                near_cell.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
            {
            }
            else if(linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW &&
                near_cell.linkBlock.blockInfo.IsMatchBlock() == true)
            {
            }
            else if(near_cell.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW &&
                linkBlock.blockInfo.IsMatchBlock() == true)
            {
            }
            else if(linkBlock.blockInfo.special != BlockInfo.Special.NONE &&
                near_cell.linkBlock.blockInfo.special != BlockInfo.Special.NONE)
            {
            }
            else
            {
                return false;
            }

            // Appends both cells. Unlike CheckEnableMatch, nothing clears enableMatchCellList
            // here.
            hint_info.benchmarkCell = this;
            hint_info.enableMatchCellList.Add(this);
            hint_info.enableMatchCellList.Add(near_cell);

            if(near_cell.Equals(topCell) == true)
            {
                hint_info.state = HintInfo.State.UP;
            }
            else if(near_cell.Equals(bottomCell) == true)
            {
                hint_info.state = HintInfo.State.DOWN;
            }
            else if(near_cell.Equals(leftCell) == true)
            {
                hint_info.state = HintInfo.State.LEFT;
            }
            else if(near_cell.Equals(rightCell) == true)
            {
                hint_info.state = HintInfo.State.RIGHT;
            }

            return true;
        }

        /// <summary>
        /// Same neighbour order as CheckEnableMatch: top, bottom, left, right.
        /// </summary>
        public bool CheckEnableSpecialMatch(HintInfo hint_info)
        {
            Cell[] tmpNearCellArray =
            {
                topCell,
                bottomCell,
                leftCell,
                rightCell,
            };

            for(int i = 0; i < tmpNearCellArray.Length; ++i)
            {
                if(CheckEnableSpecialMatch(tmpNearCellArray[i], hint_info) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Acts on the list from the last successful CheckMatch, which includes this benchmark
        /// cell. Plain blocks move onto this cell. Special blocks are removed through BlockMatch
        /// instead. Locked cells and empty cells are skipped.
        /// </summary>
        public void MoveMatchBlocks()
        {
            // Computed once before the loop, so every special block gets the same antidote flag.
            bool createAntidotesFlag = CheckAntidotesInMatchList();

            for(int i = 0; i < matchCellList.Count; ++i)
            {
                Cell tmpCell = matchCellList[i];
                if(tmpCell.linkBlock == null)
                {
                    continue;
                }

                if(tmpCell.IsLock() == true)
                {
                    continue;
                }

                {
                    tmpCell.DisableDrop(defaultDisableDropTime);
                }

                if(tmpCell.linkBlock.blockInfo.special == BlockInfo.Special.NONE)
                {
                    tmpCell.linkBlock.Move(this, false, false);
                }
                else
                {
                    BlockMatch tmpBlockMatch = tmpCell.linkBlock.GetComponent<BlockMatch>();
                    if(tmpBlockMatch != null)
                    {
                        tmpBlockMatch.SetCreateAntidotesFlag(createAntidotesFlag);
                        tmpBlockMatch.Remove(ObjectBase.DestroyType.NORMAL, true, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Each matched cell first tries to take one level off its front, skin or dummy. The block
        /// itself is removed only when that returns null.
        /// </summary>
        public void RemoveMatchBlocks()
        {
            int antidotesCount = 0;
            bool createAntidotesFlag = CheckAntidotesInMatchList();

            for(int i = 0; i < matchCellList.Count; ++i)
            {
                Cell tmpCell = matchCellList[i];

                if(tmpCell.linkBlock == null)
                {
                    continue;
                }

                tmpCell.SetProtection(false);
                tmpCell.DisableDrop(defaultDisableDropTime);

                {
                    ObjectBase tmpDirectRemoveLink = tmpCell.DirectRemoveLinkObject(ObjectBase.DestroyType.NORMAL);
                    if(tmpDirectRemoveLink == null)
                    {
                        BlockMatch tmpBlockMatch = tmpCell.linkBlock.GetComponent<BlockMatch>();
                        if(tmpBlockMatch != null)
                        {
                            // Each removed block next to the boss adds 3. The total becomes one
                            // Damage call after the loop. Example: two such blocks deal 6.
                            if(tmpBlockMatch.CheckNearBoss() == true)
                            {
                                antidotesCount += 3;
                            }

                            tmpBlockMatch.SetCreateAntidotesFlag(createAntidotesFlag);

                            // THREE matches pass true as the third Remove argument, and every
                            // other match type passes false.
                            if(matchType == MatchType.THREE)
                            {
                                tmpBlockMatch.Remove(ObjectBase.DestroyType.NORMAL, true, true, true);
                            }
                            else
                            {
                                tmpBlockMatch.Remove(ObjectBase.DestroyType.NORMAL, true, false, true);
                            }
                        }
                    }
                }
            }

            if(GameStageManager.I.boss != null && antidotesCount > 0)
            {
                GameStageManager.I.boss.Damage(antidotesCount, false);
            }
        }

        /// <summary>
        /// Looks at front, skin, dummy and block in that order, and the first non-null layer alone
        /// decides. It returns false if that layer's kind for the given destroy type is NONE,
        /// otherwise true. A cell with no layers returns false.
        /// </summary>
        public bool CheckDirectRemoveLinkObject(ObjectBase.DestroyType destroy_type)
        {
            ObjectBase[] tmpObjectArray =
            {
                linkFront,
                linkSkin,
                linkDummy,
                linkBlock,
            };

            for(int i = 0; i < tmpObjectArray.Length; ++i)
            {
                if(tmpObjectArray[i] == null)
                {
                    continue;
                }

                if(destroy_type == ObjectBase.DestroyType.NORMAL)
                {
                    if(tmpObjectArray[i].GetNormalDestroyKind() == ObjectBase.DestroyKind.NONE)
                    {
                        break;
                    }
                }
                else if(destroy_type == ObjectBase.DestroyType.SPECIAL)
                {
                    if(tmpObjectArray[i].GetSpecialDestroyKind() == ObjectBase.DestroyKind.NONE)
                    {
                        break;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Like CheckDirectRemoveLinkObject but ignores the block. The first non-null layer loses
        /// one level and is returned. It returns null when there is no such layer or when that
        /// layer's kind is NONE.
        /// </summary>
        public ObjectBase DirectRemoveLinkObject(ObjectBase.DestroyType destroy_type)
        {
            ObjectBase[] tmpObjectArray =
            {
                linkFront,
                linkSkin,
                linkDummy,
            };

            for(int i = 0; i < tmpObjectArray.Length; ++i)
            {
                if(tmpObjectArray[i] == null)
                {
                    continue;
                }

                if(destroy_type == ObjectBase.DestroyType.NORMAL)
                {
                    if(tmpObjectArray[i].GetNormalDestroyKind() == ObjectBase.DestroyKind.NONE)
                    {
                        break;
                    }
                }
                else if(destroy_type == ObjectBase.DestroyType.SPECIAL)
                {
                    if(tmpObjectArray[i].GetSpecialDestroyKind() == ObjectBase.DestroyKind.NONE)
                    {
                        break;
                    }
                }

                tmpObjectArray[i].SubLevel(1);
                return tmpObjectArray[i];
            }

            return null;
        }

        /// <summary>
        /// Takes the bounding box of this cell and all matched cells, then returns the world
        /// position of the cell at its integer midpoint. Example: x from 2 to 5 gives 3. That cell
        /// must exist in cellArray.
        /// </summary>
        public Vector3 GetMatchCellCenterPos()
        {
            Define.Point tmpCenterPoint = coord;
            Define.Point tmpMinPoint = coord;
            Define.Point tmpMaxPoint = coord;

            for(int i = 0; i < matchCellList.Count; ++i)
            {
                Cell tmpCell = matchCellList[i];

                if(tmpCell.coord.x < tmpMinPoint.x)
                {
                    tmpMinPoint.x = tmpCell.coord.x;
                }
                else if(tmpCell.coord.x > tmpMaxPoint.x)
                {
                    tmpMaxPoint.x = tmpCell.coord.x;
                }

                if(tmpCell.coord.y < tmpMinPoint.y)
                {
                    tmpMinPoint.y = tmpCell.coord.y;
                }
                else if(tmpCell.coord.y > tmpMaxPoint.y)
                {
                    tmpMaxPoint.y = tmpCell.coord.y;
                }
            }

            tmpCenterPoint.x = (tmpMinPoint.x + tmpMaxPoint.x) / 2;
            tmpCenterPoint.y = (tmpMinPoint.y + tmpMaxPoint.y) / 2;

            return GameStageManager.I.cellArray[tmpCenterPoint.x, tmpCenterPoint.y].transform.position;
        }

        /// <summary>
        /// True when any matched cell has a back layer of type ANTIDOTES.
        /// </summary>
        bool CheckAntidotesInMatchList()
        {
            for(int i = 0; i < matchCellList.Count; ++i)
            {
                if(matchCellList[i].linkBack == null)
                {
                    continue;
                }

                if(matchCellList[i].linkBack.backInfo.type == BackInfo.Type.ANTIDOTES)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Needs a match from CheckMatch and a block on this cell. Rainbow and special blocks score
        /// nothing here.
        /// </summary>
        public void CheckScore()
        {
            if(matchType == MatchType.NONE)
            {
                return;
            }

            if(linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW)
            {
                return;
            }

            if(linkBlock.blockInfo.special != BlockInfo.Special.NONE)
            {
                return;
            }

            int tmpAddScore = 0;
            // Types not listed, such as SQUARE and BENEFIT, leave the score at 0.
            switch(matchType)
            {
                case MatchType.THREE: tmpAddScore = 60; break;
                case MatchType.COLUMN: tmpAddScore = 120; break;
                case MatchType.ROW: tmpAddScore = 120; break;
                case MatchType.CROSS: tmpAddScore = 180; break;
                case MatchType.FIVE: tmpAddScore = 200; break;
            }

            // Scales with the combo. Example: CROSS at comboCount 2 gives 180 * 3 = 540.
            tmpAddScore *= (int)GameManager.I.comboCount + 1;

            GameObject tmpUIScoreTextObject = GameObjectManager.I.CreateGameObject("Object","UIScoreText");
            tmpUIScoreTextObject.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
            tmpUIScoreTextObject.transform.position = transform.position;

            UIScoreText tmpScoreText = tmpUIScoreTextObject.GetComponent<UIScoreText>();
            tmpScoreText.SetScore(linkBlock.blockInfo.type, tmpAddScore);
        }
        #endregion

        #region LinkSetFunction
        /// <summary>
        /// Detaches the old block, attaches the new one, then re-applies the new block's current
        /// state now that it belongs to this cell. Passing null just empties the cell.
        /// </summary>
        public void SetLinkBlock(BlockBase block_)
        {
            if(linkBlock != null)
            {
                linkBlock.SetLinkCell(null);
            }

            linkBlock = block_;
            if(linkBlock != null)
            {
                linkBlock.SetLinkCell(this);
                linkBlock.SetState(linkBlock.state);
            }
        }

        public void SetLinkDummy(DummyBase dummy_)
        {
            if(linkDummy != null)
            {
                linkDummy.SetLinkCell(null);
            }

            linkDummy = dummy_;

            if(linkDummy != null)
            {
                linkDummy.SetLinkCell(this);
            }
        }

        public void SetLinkDevice(DeviceBase device_)
        {
            if(linkDevice != null)
            {
                linkDevice.SetLinkCell(null);
            }

            linkDevice = device_;

            if(linkDevice != null)
            {
                linkDevice.SetLinkCell(this);
            }
        }

        public void SetLinkHiding(HidingBase ground_)
        {
            if(linkHiding != null)
            {
                linkHiding.SetLinkCell(null);
            }

            linkHiding = ground_;
            if(linkHiding != null)
            {
                linkHiding.SetLinkCell(this);
            }
        }

        public void SetLinkBack(BackBase back_)
        {
            if(linkBack != null)
            {
                linkBack.SetLinkCell(null);
            }

            linkBack = back_;
            if(linkBack != null)
            {
                linkBack.SetLinkCell(this);
            }
        }

        /// <summary>
        /// Like the other link setters, but it also re-applies the block's current state, because
        /// the covering layer has changed.
        /// </summary>
        public void SetLinkSkin(SkinBase skin_)
        {
            if(linkSkin != null)
            {
                linkSkin.SetLinkCell(null);
            }

            linkSkin = skin_;
            if(linkSkin != null)
            {
                linkSkin.SetLinkCell(this);
            }

            if(linkBlock != null)
            {
                linkBlock.SetState(linkBlock.state);
            }
        }

        public void SetLinkFront(FrontBase front_)
        {
            if(linkFront != null)
            {
                linkFront.SetLinkCell(null);
            }

            linkFront = front_;
            if(linkFront != null)
            {
                linkFront.SetLinkCell(this);
            }

            if(linkBlock != null)
            {
                linkBlock.SetState(linkBlock.state);
            }
        }

        /// <summary>
        /// With benchmark_ true, this cell is the boss's anchor, and links are set over a square of
        /// (size+2) cells per side, running right and down from here. Example: a size value of 1
        /// covers offsets 0 to 2, which is 3x3. Every cell in that square must exist. With
        /// benchmark_ false, only this cell's link changes.
        /// </summary>
        public void SetLinkBoss(BossBase boss_, bool benchmark_)
        {
            if(benchmark_ == true)
            {
                if(linkBoss != null && linkBoss.linkCell == this)
                {
                    BossBase tmpBoss = linkBoss;
                    for(int i = 0; i < (int)tmpBoss.bossInfo.size + 2; ++i)
                    {
                        for(int j = 0; j < (int)tmpBoss.bossInfo.size + 2; ++j)
                        {
                            Cell tmpCell = GetNearCell(i, j);
                            tmpCell.SetLinkBoss(null, false);
                        }
                    }

                    tmpBoss.SetLinkCell(null);
                }

                if(boss_ != null)
                {
                    // Detaches the boss from its previous anchor first, so the old square is
                    // cleared before the new one is filled.
                    if(boss_.linkCell != null)
                    {
                        boss_.linkCell.SetLinkBoss(null, true);
                    }

                    for(int i = 0; i < (int)boss_.bossInfo.size + 2; ++i)
                    {
                        for(int j = 0; j < (int)boss_.bossInfo.size + 2; ++j)
                        {
                            Cell tmpCell = GetNearCell(i, j);
                            tmpCell.SetLinkBoss(boss_, false);
                        }
                    }
                }
            }
            else
            {
                // Every covered cell also passes itself to the boss's SetLinkCell, so for a square
                // these calls run once per cell.
                linkBoss = boss_;
                if(linkBoss != null)
                {
                    linkBoss.SetLinkCell(this);
                }
            }
        }

        public void SetBenchmarkCell(Cell benchmark_cell)
        {
            matchBenchmarkCell = benchmark_cell;
        }

        /// <summary>
        /// Both turning protection on and turning it off restart the timer from zero.
        /// </summary>
        public void SetProtection(bool is_protection)
        {
            isProtection = is_protection;
            _currentProtectionTime = 0.0f;
        }

        /// <summary>
        /// A later call replaces the remaining time instead of adding to it.
        /// </summary>
        public void DisableDrop(float disable_drop_time)
        {
            disableDrop = true;
            _disableDropTime = disable_drop_time;
        }

        /// <summary>
        /// Walks upward from this cell's own row down to row 1, so row 0 is never examined. A NONE
        /// cell stops the walk. It returns true if a CREATE cell is reached first. Example: y = 3
        /// checks rows 3, 2 and 1.
        /// </summary>
        public bool IsCreateLine()
        {
            for(int i = coord.y; i > 0; --i)
            {
                Cell tmpCell = GameStageManager.I.cellArray[coord.x, i];

                if(tmpCell.cellInfo.type == CellInfo.Type.NONE)
                {
                    break;
                }

                if(tmpCell.cellInfo.type == CellInfo.Type.CREATE)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks upward from this cell down to row 1 and stops at the first locked cell. It returns
        /// true when it finds a CREATE cell, an outgoing portal, or any block, including one on
        /// this cell itself.
        /// </summary>
        public bool IsDropLine()
        {
            for(int i = coord.y; i > 0; --i)
            {
                Cell tmpCell = GameStageManager.I.cellArray[coord.x,i];

                if(tmpCell.IsLock() == true)
                {
                    break;
                }

                if(tmpCell.cellInfo.type == CellInfo.Type.CREATE)
                {
                    return true;
                }

                if(tmpCell.cellInfo.portalInfoOut.type != CellInfo.PortalInfo.Type.NONE)
                {
                    return true;
                }

                if(tmpCell.linkBlock != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// NONE cells always count as empty. Otherwise only front, skin, dummy, block and device
        /// count; back, hiding and boss layers are ignored.
        /// </summary>
        public bool IsEmptyObject()
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return true;
            }

            if(linkFront == null && linkSkin == null && linkDummy == null && linkBlock == null && linkDevice == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A cell is locked when it is NONE or has a boss, front, skin, dummy or device. A block,
        /// back or hiding layer alone does not lock it.
        /// </summary>
        public bool IsLock()
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return true;
            }

            if(linkBoss != null)
            {
                return true;
            }

            if(linkFront != null)
            {
                return true;
            }

            if(linkSkin != null)
            {
                return true;
            }

            if(linkDummy != null)
            {
                return true;
            }

            if(linkDevice != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads all four neighbours directly, so it is meant for cells away from the board edge.
        /// </summary>
        public int CheckNearEmptyCell()
        {
            int emptyCellCount = 0;

            if(topCell.cellInfo.type == CellInfo.Type.NONE)
            {
                emptyCellCount += 1;
            }

            if(bottomCell.cellInfo.type == CellInfo.Type.NONE)
            {
                emptyCellCount += 1;
            }

            if(leftCell.cellInfo.type == CellInfo.Type.NONE)
            {
                emptyCellCount += 1;
            }

            if(rightCell.cellInfo.type == CellInfo.Type.NONE)
            {
                emptyCellCount += 1;
            }

            return emptyCellCount;
        }

        /// <summary>
        /// True when any of boss, front, skin, dummy or block allows normal destruction. NONE cells
        /// return false, and device, back and hiding are not checked.
        /// </summary>
        public bool EnableLinkObjectNormalDestroy()
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(linkBoss != null && linkBoss.GetNormalDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkFront != null && linkFront.GetNormalDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkSkin != null && linkSkin.GetNormalDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkDummy != null && linkDummy.GetNormalDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkBlock != null && linkBlock.GetNormalDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same check as the normal version, using each layer's special destroy kind.
        /// </summary>
        public bool EnableLinkObjectSpecialDestroy()
        {
            if(cellInfo.type == CellInfo.Type.NONE)
            {
                return false;
            }

            if(linkBoss != null && linkBoss.GetSpecialDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkFront != null && linkFront.GetSpecialDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkSkin != null && linkSkin.GetSpecialDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkDummy != null && linkDummy.GetSpecialDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            if(linkBlock != null && linkBlock.GetSpecialDestroyKind() != ObjectBase.DestroyKind.NONE)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
