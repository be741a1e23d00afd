/*
 * Drives the rainbow special block. On removal it picks a match-block type and starts a
 * Rainbow_Normal effect for it. _removeFlag is set once the effect starts; it blocks repeat
 * removal and stops further base updates.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class BlockRainbow : BlockBase
    {
        private bool _removeFlag;

        protected override void OnEnable()
        {
            base.OnEnable();
            this._removeFlag = false;

        }

        protected override void Update()
        {
            // Once the effect has started, base Update no longer runs for this block.
            if (_removeFlag) return;
            base.Update();
        }

        public override void Remove()
        {
            if (linkCell != null && linkCell.isProtection) return;

            BlockInfo.Type block_type = BlockInfo.Type.NONE;

            // The search starts at a random cell and wraps around. Example: with 10 cells and a
            // start of 7, it visits 7, 8, 9, 0 and on up to 6.
            int start_index = UnityEngine.Random.Range(0, GameStageManager.I.cellList.list.Count);
            for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
            {
                int index = (start_index + i) % GameStageManager.I.cellList.list.Count;

                Cell cell = GameStageManager.I.cellList.list[index];
                if (cell == null) continue;
                if (cell.cellInfo.type == CellInfo.Type.NONE) continue;
                if (cell.linkFront != null) continue;
                if (cell.linkSkin != null) continue;
                if (cell.linkBlock == null) continue;
                // A cell is skipped when it is missing or NONE, has an overlay, has no block, or
                // its block is selected or is not a match block.
                if (cell.linkBlock.state == State.SELECT) continue;
                if (!cell.linkBlock.blockInfo.IsMatchBlock()) continue;

                // Types already in the rainbow effect's static target list are skipped, so two
                // running rainbow effects do not pick the same color.
                if (BlockSpecialEffect_Rainbow_Normal.targetBlockTypetList.Contains(cell.linkBlock.blockInfo.type)) continue;

                block_type = cell.linkBlock.blockInfo.type;
                break;
            }

            // When no cell qualifies, the type is still NONE when it is passed on.
            Remove(block_type, null);
        }

        public void Remove(BlockInfo.Type match_block_type, Cell partner_cell)
        {
            if (linkCell != null && linkCell.isProtection) return;
            if (_removeFlag) return;

            GameObject go = GameObjectManager.I.CreateGameObject("Effect", "BlockSpecialEffect-Rainbow_Normal");
            BlockInfo block_info = new BlockInfo();
            block_info.type = match_block_type;
            go.transform.SetParent(GameManager.I.root);
            go.transform.position = transform.position;

            BlockSpecialEffect_Rainbow_Normal effect_ = go.GetComponent<BlockSpecialEffect_Rainbow_Normal>();
            effect_.Init(linkCell, partner_cell, block_info);

            // The effect's antidote flag is copied onto this block.
            createAntidotesFlag = effect_.createAntidotesFlag;

            _removeFlag = true;
        }

        public override void DirectRemove()
        {
            // Clears antidotes, back objects and neighbouring objects with NORMAL destroy type
            // before the base direct removal; none of this runs on a protected cell.
            if (linkCell != null && linkCell.isProtection) return;

            CreateAntidotesObject();
            RemoveBackObject(DestroyType.NORMAL);
            RemoveNearObject(DestroyType.NORMAL);

            base.DirectRemove();
        }

        public override void Destroy(Vector3 dir_)
        {
            GameObject go = GameObjectManager.I.CreateGameObject("Effect", "BlockDestroyByBossEffect");
            go.transform.SetParent(GameManager.I.root);
            go.transform.position = transform.position;

            BlockDestroyByBossEffect effect = go.GetComponent<BlockDestroyByBossEffect>();
            effect.Init(blockInfo, dir_);

            base.Destroy();
        }

    }
}
