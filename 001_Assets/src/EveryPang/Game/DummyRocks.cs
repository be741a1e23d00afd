/*
 * A rocks dummy that records a quest block for its kind once a hit brings its level to zero or
 * below, and plays a rock particle and break sound when destroyed.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class DummyRocks : DummyBase
    {
        public override bool SubLevel(int sub_)
        {
            if (base.SubLevel(sub_))
            {
                // Hits that leave the level above zero still return true but add nothing.
                if (this.level <= 0)
                {
                    GameManager.I.AddQuestBlock(this.dummyInfo.blockKind);
                }

                return true;
            }

            return false;
        }

        public override void CreateDestroyEffect()
        {
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_RocksEffect");
            obj.transform.SetParent(GameManager.I.root);
            obj.transform.position = this.transform.position;
            obj.GetComponent<ParticleEffectObject>().Play();

            Evdanix.GameSoundManager.I.PlaySound("FX", "game-rock_break");
        }
    }
}
