/*
 * Drives a colored match block: which special marker it shows, its draw order, an optional rocks
 * countdown, mission collection, and its removal and destroy effects. SetBlock applies the
 * special, rocks flag and rocks count from blockInfo. ProcessRocks lowers the count by one per
 * call, and at zero swaps the block for a BlockRocks in the same cell. Remove first checks cell
 * protection, then mission collection, then clears neighbouring objects, and only then plays an
 * effect and calls base.Remove. CheckMission and UpdateAnimation both read the overlays linked to
 * linkCell, so they depend on the block being linked to a cell.
 */
using System.Collections.Generic;
using Evdanix;
using UnityEngine;
using EveryPang.Game;

namespace EveryPang.Game
{
    public class BlockMatch : BlockBase
    {
        /// <summary>
        /// One overlay object for each special kind; SetSpecial keeps at most one of the four
        /// active.
        /// </summary>
        public GameObject specialButterfly;
        public GameObject specialHorizontal;
        public GameObject specialVertical;
        public GameObject specialBig;

        /// <summary>
        /// Its sorting order is always kept one above the block sprite's: 2 over 1 for plain
        /// blocks, 12 over 11 for special ones.
        /// </summary>
        public SpriteRenderer hintEffect;

        /// <summary>
        /// Which frame it shows is picked from the block type's integer value, so the rocks overlay
        /// matches the block's color.
        /// </summary>
        public MultipleSprite rocksSprite;

        /// <summary>
        /// Shows blockInfo.rocksCursor, the number of ProcessRocks calls left before the block
        /// turns to stone.
        /// </summary>
        public TextMesh rocksCursorText;

        // 블럭 설정
        public override void SetBlock(BlockInfo block_info)
        {
            base.SetBlock(block_info);

            // These three setters read the blockInfo field rather than the block_info argument, so
            // they must run after the base call.
            SetSpecial(blockInfo.special);
            SetRocks(blockInfo.rocksFlag);
            SetRocksCursor(blockInfo.rocksCursor);
        }

        public void SetSpecial(BlockInfo.Special special_)
        {
            // The value is stored before the switch so that the switch and the sorting check below
            // both see the new special.
            blockInfo.special = special_;

            // Every overlay is hidden first, so NONE, or a kind without a case, leaves all four
            // hidden.
            specialButterfly.SetActive(false);
            specialHorizontal.SetActive(false);
            specialVertical.SetActive(false);
            specialBig.SetActive(false);

            switch (blockInfo.special)
            {
                case BlockInfo.Special.BUTTERFLY:
                    specialButterfly.SetActive(true);
                    break;
                case BlockInfo.Special.HORIZONTAL:
                    specialHorizontal.SetActive(true);
                    break;
                case BlockInfo.Special.VERTICAL:
                    specialVertical.SetActive(true);
                    break;
                case BlockInfo.Special.BIG:
                    specialBig.SetActive(true);
                    break;
            }

            // Special blocks draw at order 11 so they sit above plain blocks at 1. Each hint
            // effect stays exactly one step above its block.
            if (blockInfo.special == BlockInfo.Special.NONE)
            {
                sprite.spriteRenderer.sortingOrder = 1;
                this.hintEffect.sortingOrder = 2;
            }
            else
            {
                sprite.spriteRenderer.sortingOrder = 11;
                this.hintEffect.sortingOrder = 12;
            }

            // The unchanged state is passed back in, so whatever SetState does runs again with the
            // new special in place.
            SetState(state);
        }

        public void SetRocks(bool rocks_flag)
        {
            rocksSprite.gameObject.SetActive(rocks_flag);
            // The frame is set even when rocks_flag is false and the overlay is hidden.
            rocksSprite.SetSprite((int)blockInfo.type);
        }

        public void SetRocksCursor(int cursor_)
        {
            blockInfo.rocksCursor = cursor_;
            // The label is rewritten on every change, so the shown number always matches the
            // stored count, including zero or negative values.
            rocksCursorText.text = blockInfo.rocksCursor.ToString();
        }

        /// <summary>
        /// Does nothing for blocks without the rocks flag. Example: with a count of 2, one call
        /// shows 1; the next call reaches 0 and turns the block to stone. Because the test is &lt;=
        /// 0, a count that starts at 0 or below converts on the first call.
        /// </summary>
        public void ProcessRocks()
        {
            if (!blockInfo.rocksFlag) return;

            SetRocksCursor(blockInfo.rocksCursor - 1);

            if (blockInfo.rocksCursor <= 0)
            {
                // The cell is kept in a local before Destroy so the replacement can be linked to
                // the same cell afterwards.
                Cell cell = linkCell;

                Destroy();

                GameObject go = GameObjectManager.I.CreateGameObject("Object", "Block_Rocks");
                go.transform.SetParent(GameStageManager.I.blockRoot);
                go.transform.position = transform.position;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);

                // The new block's info is of type ROCKS, while SetSprite below uses this block's
                // old type, so the stone keeps the color frame of the block it replaced.
                BlockInfo block_info = new BlockInfo();
                block_info.type = BlockInfo.Type.ROCKS;

                BlockRocks block_rocks = go.GetComponent<BlockRocks>();
                block_rocks.SetBlock(block_info);
                block_rocks.SetSprite(blockInfo.type);
                block_rocks.SetAdvent(false);
                block_rocks.SetCreateCell(cell);
                block_rocks.UpdateAnimation();

                // The cell now points at the rocks block instead of the destroyed match block.
                cell.SetLinkBlock(block_rocks);

                // The particle and the sound are both placed at this block's position, which is
                // still valid after Destroy.
                go = GameObjectManager.I.CreateGameObject("Particle", "Particle_TurretFireEffect");
                go.transform.SetParent(GameManager.I.root);
                go.transform.position = transform.position;
                go.gameObject.SetActive(true);

                GameSoundManager.I.PlaySound("FX", "turn-to-stone");
            }
        }

        /// <summary>
        /// Does nothing on a protected cell. Neighbouring objects are cleared only when
        /// remove_near_object is true. For a plain block, enable_effect controls the destroy
        /// effect. For a special block, the special effect is always created, whatever
        /// enable_effect says.
        /// </summary>
        public void Remove(DestroyType destroy_type, bool remove_near_object, bool enable_effect, bool enable_mission_effect)
        {
            if (linkCell != null && linkCell.isProtection) return;

            // This runs first because a collected block shows the collection effect instead of the
            // normal destroy effect.
            bool mission_flag = CheckMission(enable_mission_effect);

            CreateAntidotesObject();
            RemoveBackObject(destroy_type);

            if (remove_near_object)
                RemoveNearObject(destroy_type);

            if (blockInfo.special == BlockInfo.Special.NONE)
            {
                // Example: with enable_effect true and the block collected for a mission,
                // mission_flag is true and no destroy effect is made.
                if (enable_effect && !mission_flag)
                    CreateDestroyEffect();
            }
            else
            {
                // The effect prefab is chosen by the special kind and is started from this block's
                // cell, with null as its second argument.
                GameObject go = null;
                switch (blockInfo.special)
                {
                    case BlockInfo.Special.BUTTERFLY:
                        go = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Butterfly");
                        break;
                    case BlockInfo.Special.HORIZONTAL:
                        go = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Horizontal");
                        break;
                    case BlockInfo.Special.VERTICAL:
                        go = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Vertical");
                        break;
                    case BlockInfo.Special.BIG:
                        go = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Big");
                        break;
                }

                go.transform.SetParent(GameManager.I.root);
                go.transform.position = transform.position;

                BlockSpecialEffectBase effect_ = go.GetComponent<BlockSpecialEffectBase>();
                effect_.Init(linkCell, null);
            }

            // The base removal runs last, after all effects are spawned at this block's position.
            base.Remove();
        }

        public override void Remove()
        {
            // Default removal: NORMAL destroy type, neighbours left alone, no destroy effect,
            // mission effect on.
            Remove(DestroyType.NORMAL, false, false, true);
        }

        public override void CreateDestroyEffect()
        {
            // The generic remove effect is activated here. The second effect is set up with this
            // block's info and is not activated in this method.
            GameObject go = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Remove");
            go.transform.SetParent(GameManager.I.root);
            go.transform.position = transform.position;
            go.SetActive(true);

            go = GameObjectManager.I.CreateGameObject("Effect", "MatchBlockRemoveEffect");
            go.transform.SetParent(GameManager.I.root);
            go.transform.position = transform.position;

            MatchBlockRemoveEffect effect = go.GetComponent<MatchBlockRemoveEffect>();
            effect.Init(blockInfo);
        }

        /// <summary>
        /// Destroys the block with a boss-destroy effect aimed along dir_. It skips the mission,
        /// antidote and neighbour steps that Remove performs.
        /// </summary>
        public override void Destroy(Vector3 dir_)
        {
            GameObject go = GameObjectManager.I.CreateGameObject("Effect", "BlockDestroyByBossEffect");
            go.transform.SetParent(GameManager.I.root);
            go.transform.position = transform.position;

            BlockDestroyByBossEffect effect = go.GetComponent<BlockDestroyByBossEffect>();
            effect.Init(blockInfo, dir_);

            base.Destroy();
        }

        // 보스 주변 체크
        public bool CheckNearBoss()
        {
            if (linkCell == null) return false;

            Cell[] cells = new Cell[4] { linkCell.topCell, linkCell.bottomCell, linkCell.leftCell, linkCell.rightCell };

            foreach (Cell cell in cells)
            {
                if (cell == null) continue;
                if (cell.cellInfo.type == CellInfo.Type.NONE) continue;

                if (cell.linkBoss != null && cell.linkBoss.bossInfo.type != BossInfo.Type.NONE)
                    return true;
            }

            return false;
        }

        // 미션 처리
        public override bool CheckMission(bool enable_effect)
        {
            // 주변 타일에 젤리가 붙어 있으면 패스
            if (linkCell != null)
            {
                if (linkCell.linkFront != null || linkCell.linkSkin != null)
                    return false;
            }

            if (GameStageManager.I.animalBoxDic.ContainsKey(blockInfo.type))
            {
                DeviceAnimalBox animal_ = GameStageManager.I.animalBoxDic[blockInfo.type];

                if (animal_.remainCount > 0)
                {
                    // With the effect enabled, the count is not lowered here; the collection
                    // effect flies toward the device instead. Without the effect, the count drops
                    // by one at once.
                    if (enable_effect)
                    {
                        GameObject go = GameObjectManager.I.CreateGameObject("Effect", "CollectionMissionEffect");
                        go.transform.SetParent(GameManager.I.root);
                        go.transform.position = transform.position;

                        CollectionMissionEffect effect_ = go.GetComponent<CollectionMissionEffect>();
                        effect_.Init(blockInfo.type, transform.position, animal_.transform.position, Vector3.one);
                    }
                    else
                    {
                        animal_.AddRemainCount(-1);
                    }

                    return true;
                }
            }
            else if (GameStageManager.I.animalLockDic.ContainsKey(blockInfo.type))
            {
                DeviceAnimalLock animal_ = GameStageManager.I.animalLockDic[blockInfo.type];

                if (animal_.remainCount > 0)
                {
                    if (enable_effect)
                    {
                        GameObject go = GameObjectManager.I.CreateGameObject("Effect", "CollectionMissionEffect");
                        go.transform.SetParent(GameManager.I.root);
                        go.transform.position = transform.position;

                        CollectionMissionEffect effect_ = go.GetComponent<CollectionMissionEffect>();
                        effect_.Init(blockInfo.type, transform.position, animal_.transform.position, Vector3.one);
                    }
                    else
                    {
                        animal_.AddRemainCount(-1);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Chooses a clip from the state and the special kind. States with no case here leave the
        /// current animation as it is.
        /// </summary>
        public override void UpdateAnimation()
        {
            switch (this.state)
            {
                case State.WAIT:
                case State.MOVE:
                case State.SELECT:
                    if (blockInfo.special == BlockInfo.Special.HORIZONTAL)
                    {
                        PlayAnimation("Horizontal");
                    }
                    else if (blockInfo.special == BlockInfo.Special.VERTICAL)
                    {
                        PlayAnimation("Vertical");
                    }
                    else if (blockInfo.special != BlockInfo.Special.NONE)
                    {
                        PlayAnimation("Wait_Special");
                    }
                    else
                    {
                        // Only for plain blocks. Skin overlays are checked before front overlays:
                        // hypnosis plays Hypnosis, both skunk stuns and ice play Ice, and locked
                        // and spider web play Drop.
                        if (linkCell != null && linkCell.linkSkin != null && linkCell.linkSkin.skinInfo.type == SkinInfo.Type.HYPNOSIS)
                            PlayAnimation("Hypnosis");
                        else if (linkCell != null && linkCell.linkSkin != null && linkCell.linkSkin.skinInfo.type == SkinInfo.Type.SKUNK_STUN1)
                            PlayAnimation("Ice");
                        else if (linkCell != null && linkCell.linkSkin != null && linkCell.linkSkin.skinInfo.type == SkinInfo.Type.SKUNK_STUN2)
                            PlayAnimation("Ice");
                        else if (linkCell != null && linkCell.linkFront != null && linkCell.linkFront.frontInfo.type == FrontInfo.Type.ICE)
                            PlayAnimation("Ice");
                        else if (linkCell != null && linkCell.linkFront != null && linkCell.linkFront.frontInfo.type == FrontInfo.Type.LOCKED)
                            PlayAnimation("Drop");
                        else if (linkCell != null && linkCell.linkFront != null && linkCell.linkFront.frontInfo.type == FrontInfo.Type.SPIDER_WEB)
                            PlayAnimation("Drop");
                        else
                            PlayAnimation("Wait");
                    }
                    break;
                case State.DROP:
                    if (blockInfo.special != BlockInfo.Special.NONE)
                        PlayAnimation("Drop_Special");
                    else
                        PlayAnimation("Drop");
                    break;
                case State.DROP_END:
                    if (blockInfo.special != BlockInfo.Special.NONE)
                        PlayAnimation("DropEnd_Special");
                    else
                        PlayAnimation("DropEnd");
                    break;
                case State.HINT:
                    PlayAnimation("Hint");
                    break;
            }
        }
    }
}
