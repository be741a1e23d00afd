/*
 * A hay dummy that, once a hit brings its level to zero or below, counts down a RemoveHay mission
 * and records a quest block for its kind. When destroyed it plays a hay particle with a wood-break
 * sound.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class DummyHay : DummyBase
    {
        public override bool SubLevel(int sub_)
        {
            if (base.SubLevel(sub_))
            {
                if (this.level <= 0)
                {
                    // The remaining-count check keeps the mission count from going below zero; the
                    // quest block is added whatever the stage kind is.
                    if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.RemoveHay &&
                        GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
                    {
                        --GameManager.I.missionBoard.missionBoardInfo.remainCount;
                    }

                    GameManager.I.AddQuestBlock(this.dummyInfo.blockKind);
                }

                return true;
            }

            return false;
        }

        public override void CreateDestroyEffect()
        {
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_HayEffect");
            obj.transform.SetParent(GameManager.I.root);
            obj.transform.position = this.transform.position;
            obj.GetComponent<ParticleEffectObject>().Play();

            Evdanix.GameSoundManager.I.PlaySound("FX", "game-wood_break");
        }
    }
}
