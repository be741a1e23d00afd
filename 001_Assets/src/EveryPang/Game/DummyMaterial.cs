/*
 * A material dummy that sits under a front or skin. Each frame it checks whether it has been
 * uncovered, and if so it sends a mission effect on FindIce stages and calls Destroy. Its sprite
 * comes from the stage's mission material type.
 */
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class DummyMaterial : DummyBase
    {
        public MaterialType materialType { get; private set; }

        protected override void Update()
        {
            // Having no linked cell also counts as uncovered, so a piece with no cell is handled
            // the same way.
            if (null == this.linkCell || (null == this.linkCell.linkFront && null == this.linkCell.linkSkin))
            {
                if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.FindIce &&
                    GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
                {
                    GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "MaterialMissionEffect");
                    obj.transform.SetParent(GameManager.I.root);
                    obj.transform.position = this.transform.position;

                    obj.GetComponent<MaterialMissionEffect>().Init(GameManager.I.missionBoard.missionBoardInfo.stageKind, (int)this.materialType, this.transform.position, GameManager.I.missionBoard.missionIcon.iconSprite.transform.position, this.sprite.transform.localScale);
                }

                this.Destroy();
            }
        }

        public override void SetDummy(DummyInfo dummy_info)
        {
            base.SetDummy(dummy_info);

            this.materialType = GameStageManager.I.stageInfo.missionInfo.materialType;
            // NORMAL leaves the prefab's current sprite in place; any other type selects the
            // sprite keyed by its numeric value.
            if (MaterialType.NORMAL != this.materialType)
                this.sprite.SetSprite((int)this.materialType);
        }

        public override void Destroy(bool effect_)
        {
        }
    }
}
