/*
 * Drives a mission material block that falls through the board and is collected when it reaches an
 * OUT cell. A static count of live material blocks is kept through enable and disable. Outside the
 * user's turn, a waiting block on an unobstructed OUT cell counts itself toward a Drop mission,
 * pauses drops in that cell, and removes itself.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class BlockMaterial : BlockBase
    {
        public Define.MaterialType materialType { get; private set; }
        /// <summary>
        /// Shared by all instances: it goes up by one in OnEnable and down by one in OnDisable, so
        /// it counts the material blocks currently enabled.
        /// </summary>
        public static int totalCount { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            totalCount++;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            totalCount--;
            // Every disable, whatever its cause, calls EnableCreateDropBlock(false).
            GameManager.I.EnableCreateDropBlock(false);
        }

        protected override void Update_Wait()
        {
            if (state != State.WAIT) return;

            // All four conditions must hold: it is not the user's turn, the cell is OUT, the cell
            // has no front or skin overlay, and the cell is not protected. Otherwise normal
            // waiting goes on.
            if (GameManager.I.state != GameManager.State.USER && linkCell != null && linkCell.cellInfo.type == CellInfo.Type.OUT && linkCell.linkFront == null && linkCell.linkSkin == null && linkCell.isProtection == false)
            {
                CheckMission(true);
                // Drops into the cell are paused for 0.5 before the block is removed.
                linkCell.DisableDrop(0.5f);

                Remove();
            }
            else
            {
                base.Update_Wait();
            }
        }

        public override void SetBlock(BlockInfo block_info)
        {
            base.SetBlock(block_info);

            // The material comes from the stage's mission info. For NONE, the sprite is left as
            // the base set it.
            materialType = GameStageManager.I.stageInfo.missionInfo.materialType;
            if (materialType != Define.MaterialType.NONE)
            {
                sprite.SetSprite((int)materialType);
            }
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

            // Only Drop stages with a count above zero collect the block. With the effect enabled,
            // the count is not lowered here; without it, remainCount drops by one directly.
            if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.Drop)
            {
                if (GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
                {
                    if (enable_effect)
                    {
                        GameObject go = GameObjectManager.I.CreateGameObject("Effect", "MaterialMissionEffect");
                        go.transform.SetParent(GameManager.I.root);
                        go.transform.position = transform.position;

                        MaterialMissionEffect effect_ = go.GetComponent<MaterialMissionEffect>();
                        effect_.Init(GameManager.I.missionBoard.missionBoardInfo.stageKind, (int)materialType, transform.position, GameManager.I.missionBoard.missionIcon.iconSprite.transform.position, sprite.transform.localScale);
                    }
                    else
                    {
                        GameManager.I.missionBoard.missionBoardInfo.remainCount--;
                    }

                    return true;
                }
            }

            return false;
        }

        protected override void InitWaitAniTime()
        {
            // Picks a random value from 10 to 100 and scales it by 0.1. Example: 37 gives a wait
            // of 3.7 before the idle animation.
            _waitAniTime = Util.RandomMinMax(10, 100) * 0.1f;
            _currentWaitAniTime = 0.0f;
        }

        /// <summary>
        /// A front or skin overlay stops the block. An OUT cell never stops it, so it can keep
        /// moving and be collected. Any other cell is left to the base check.
        /// </summary>
        public override bool IsStop()
        {
            if (linkCell.linkFront != null)
            {
                return true;
            }
            else if (linkCell.linkSkin != null)
            {
                return true;
            }
            else if (linkCell.cellInfo.type == CellInfo.Type.OUT)
            {
                return false;
            }
            else
            {
                return base.IsStop();
            }
        }

        public override void Destroy(Vector3 dir_)
        {

        }
    }
}
