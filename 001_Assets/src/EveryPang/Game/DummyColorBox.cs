/*
 * A colour box dummy whose sprite encodes both its block type and its level. When destroyed it
 * plays a break particle that is given its block type, along with a wood-break sound.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class DummyColorBox : DummyBase
    {
        public override void SetDummy(DummyInfo dummy_info)
        {
            base.SetDummy(dummy_info);

            this.conditionalIndirectBlockType = this.dummyInfo.blockType;
        }

        public override void SetLevel(int level_)
        {
            this.level = level_;

            // The sprite key is type times ten plus level, so type 3 at level 2 gives 32. Levels
            // from 0 to 9 keep the keys of different types apart, and a key with no sprite leaves
            // the current sprite shown.
            int value_ = (int)(this.dummyInfo.blockType) * 10 + this.level;

            if (this.sprite.spriteDic.ContainsKey(value_))
                this.sprite.SetSprite(value_);
        }

        public override void CreateDestroyEffect()
        {
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_ColorBoxEffect");
            obj.transform.SetParent(GameManager.I.root);
            obj.transform.position = this.transform.position;
            obj.GetComponent<ParticleColorBoxEffect>().Play(this.dummyInfo.blockType);

            Evdanix.GameSoundManager.I.PlaySound("FX", "game-wood_break");
        }
    }
}
