/*
 * This base class for enemy effects counts active instances in a static totalCount shared by every
 * subclass and gives them two board actions. CreateObstockObject puts an obstacle of the given
 * kind on a cell: a poison mushroom block, a dummy (hay, rocks or egg), a front (ice or locked) or
 * a hypnosis skin. The RemoveObject overloads destroy a cell's block after a series of guards,
 * first flagging the cell's special effect region and pausing its drops for the given time.
 */
using EveryPang.Game.Define;
using Evdanix;
using MyData.Data;
using UnityEngine;

namespace EveryPang.Game
{
    public class EnemyEffectBase : MonoBehaviour
    {
        /// <summary>
        /// The counter is static on the base type, so all subclasses add to and read the same
        /// count.
        /// </summary>
        public static int totalCount { get; private set; }

        /// <summary>
        /// An override that skips the base call leaves totalCount unbalanced.
        /// </summary>
        protected virtual void OnEnable()
        {
            ++totalCount;
        }

        protected virtual void OnDisable()
        {
            --totalCount;
        }

        /// <summary>
        /// Kinds not handled below do nothing. obstock_block_level defaults to 1; only an explicit
        /// 0 selects each branch's built-in level, and any other value is used as is.
        /// </summary>
        protected virtual void CreateObstockObject(eBlockKind block_kind, Cell target_cell, int obstock_block_level = 1)
        {
            if (block_kind == eBlockKind.PoisonMushroom)
            {
                // The info is built from the kind, then its type is forced to POISON_MUSHROOM.
                BlockInfo blockInfo = new BlockInfo(block_kind);
                blockInfo.type = BlockInfo.Type.POISON_MUSHROOM;

                // Both the block and any dummy are removed before the mushroom block is created in
                // their place.
                if (target_cell.linkBlock != null)
                {
                    target_cell.linkBlock.Destroy();
                }

                if (target_cell.linkDummy != null)
                {
                    target_cell.linkDummy.Destroy();
                }

                target_cell.CreateBlock(blockInfo);
                // SetAdvent(false) is applied right after creation, as in CreateBlockEffect's
                // rainbow case.
                target_cell.linkBlock.SetAdvent(false);
            }
            else if (block_kind == eBlockKind.Hay)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Dummy_Hay");
                // Dummies are placed under the block root and replace the cell's block.
                obj.transform.SetParent(GameStageManager.I.blockRoot);
                obj.transform.position = target_cell.transform.position;

                DummyInfo info = new DummyInfo();
                info.type = DummyInfo.Type.HAY;
                // For example, level 0 gives hay level 3, while level 2 gives level 2.
                if (obstock_block_level == 0)
                {
                    info.level = 3;
                }
                else
                {
                    info.level = obstock_block_level;
                }

                DummyBase dummy = obj.GetComponent<DummyBase>();

                // The existing block is destroyed before the dummy is linked to the cell.
                if (target_cell.linkBlock != null)
                {
                    target_cell.linkBlock.Destroy();
                }

                dummy.SetDummy(info);
                target_cell.SetLinkDummy(dummy);
            }
            else if (block_kind == eBlockKind.Rocks)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Dummy_Rocks");
                obj.transform.SetParent(GameStageManager.I.blockRoot);
                obj.transform.position = target_cell.transform.position;

                DummyInfo info = new DummyInfo();
                info.type = DummyInfo.Type.ROCKS;
                if (obstock_block_level == 0)
                {
                    info.level = 3;
                }
                else
                {
                    info.level = obstock_block_level;
                }

                DummyBase dummy = obj.GetComponent<DummyBase>();

                if (target_cell.linkBlock != null)
                {
                    target_cell.linkBlock.Destroy();
                }

                dummy.SetDummy(info);
                target_cell.SetLinkDummy(dummy);
            }
            else if(block_kind == eBlockKind.AttackEgg)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Dummy_PhoenixEgg");
                obj.transform.SetParent(GameStageManager.I.blockRoot);
                obj.transform.position = target_cell.transform.position;

                DummyInfo info = new DummyInfo();
                info.type = DummyInfo.Type.PHOENIX_EGG;
                // The egg's built-in level is 2, not 3.
                if (obstock_block_level == 0)
                {
                    info.level = 2;
                }
                else
                {
                    info.level = obstock_block_level;
                }

                DummyBase dummy = obj.GetComponent<DummyBase>();

                if (target_cell.linkBlock != null)
                {
                    target_cell.linkBlock.Destroy();
                }

                dummy.SetDummy(info);
                target_cell.SetLinkDummy(dummy);
            }
            else if (block_kind == eBlockKind.Ice)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Front_Ice");
                // Fronts are placed under the front root and linked without destroying the block
                // beneath.
                obj.transform.SetParent(GameStageManager.I.frontRoot);
                obj.transform.position = target_cell.transform.position;

                FrontInfo info = new FrontInfo();
                info.type = FrontInfo.Type.ICE;
                if (obstock_block_level == 0)
                {
                    info.level = 3;
                }
                else
                {
                    info.level = obstock_block_level;
                }

                FrontBase front = obj.GetComponent<FrontBase>();
                front.SetFront(info);
                target_cell.SetLinkFront(front);
            }
            else if (block_kind == eBlockKind.Locked)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Front_Locked");
                obj.transform.SetParent(GameStageManager.I.frontRoot);
                obj.transform.position = target_cell.transform.position;

                FrontInfo info = new FrontInfo();
                info.type = FrontInfo.Type.LOCKED;
                if (obstock_block_level == 0)
                {
                    // Locked defaults to level 2 when 0 is passed.
                    info.level = 2;
                }
                else
                {
                    info.level = obstock_block_level;
                }

                FrontBase front = obj.GetComponent<FrontBase>();
                front.SetFront(info);
                target_cell.SetLinkFront(front);
            }
            else if(block_kind == eBlockKind.Hypnosis)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("Object", "Skin_Hypnosis");
                obj.transform.SetParent(GameStageManager.I.skinRoot);
                obj.transform.position = target_cell.transform.position;

                // A skin gets no level, so obstock_block_level is ignored here.
                SkinInfo info = new SkinInfo();
                info.type = SkinInfo.Type.HYPNOSIS;

                SkinBase skin = obj.GetComponent<SkinBase>();
                skin.SetSkin(info);
                target_cell.SetLinkSkin(skin);
            }
        }

        protected virtual void RemoveObject(Cell cell_, float disable_drop_time)
        {
            // The method returns without change for a missing or NONE-typed cell, a locked cell,
            // an empty cell, a block that is neither a match block nor a rainbow, or a block in
            // SELECT state.
            if (cell_ == null)
            {
                return;
            }

            if (cell_.cellInfo.type == CellInfo.Type.NONE)
            {
                return;
            }

            if (cell_.IsLock())
            {
                return;
            }

            if (cell_.linkBlock == null)
            {
                return;
            }

            if (cell_.linkBlock.blockInfo.IsMatchBlock() == false && cell_.linkBlock.blockInfo.type != BlockInfo.Type.RAINBOW)
            {
                return;
            }

            if (cell_.linkBlock.state == BlockBase.State.SELECT)
            {
                return;
            }

            // The cell is flagged and its drops are paused for disable_drop_time before the block
            // is destroyed.
            cell_.SetSpecialEffectRegion(true);
            cell_.DisableDrop(disable_drop_time);
            cell_.linkBlock.Destroy();
        }

        /// <summary>
        /// This overload uses the same guards and steps as the one above, but passes dir_ on to
        /// Destroy.
        /// </summary>
        protected virtual void RemoveObject(Cell cell_, float disable_drop_time, Vector3 dir_)
        {
            if (cell_ == null)
            {
                return;
            }

            if (cell_.cellInfo.type == CellInfo.Type.NONE)
            {
                return;
            }

            if (cell_.IsLock())
            {
                return;
            }

            if (cell_.linkBlock == null)
            {
                return;
            }

            if (cell_.linkBlock.blockInfo.IsMatchBlock() == false && cell_.linkBlock.blockInfo.type != BlockInfo.Type.RAINBOW)
            {
                return;
            }

            if (cell_.linkBlock.state == BlockBase.State.SELECT)
            {
                return;
            }

            cell_.SetSpecialEffectRegion(true);
            cell_.DisableDrop(disable_drop_time);
            cell_.linkBlock.Destroy(dir_);
        }
    }
}
