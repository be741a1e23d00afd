/*
 * Drives the stone block that BlockMatch.ProcessRocks puts in place of a match block. Its sprite
 * frame is the replaced block's type. One hit switches it to REMOVE with a pre-break sound.
 * Update_Remove waits for the remove animation, then spawns a particle, plays the break sound and
 * calls Destroy().
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class BlockRocks : BlockBase
    {
        private bool _removeFlag;

        protected override void OnEnable()
        {
            base.OnEnable();
            this._removeFlag = false;
        }

        public void SetSprite(BlockInfo.Type block_type)
        {
            // The frame is the block type's integer value, so the stone shows the color of the
            // block it replaced.
            sprite.SetSprite((int)block_type);
        }

        protected override void Update_Remove()
        {
            if (state != State.REMOVE) return;

            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    if (_stepTime >= 0.2f)
                    {
                        AnimatorStateInfo state_info = animator.GetCurrentAnimatorStateInfo(0);
                        // The break effects and Destroy() run only once "BlockRocks-Remove" is
                        // playing and has reached 99 percent, at least 0.2 after entering REMOVE.
                        if (state_info.IsName("BlockRocks-Remove") && state_info.normalizedTime >= 0.99f)
                        {
                            GameObject go = GameObjectManager.I.CreateGameObject("Particle", "Particle_RocksEffect");
                            go.transform.SetParent(GameManager.I.root);
                            go.transform.position = transform.position;

                            go.GetComponent<ParticleEffectObject>().Play();

                            GameSoundManager.I.PlaySound("FX", "game-rock_break");

                            Destroy();
                        }
                    }
                    break;
            }
        }

        // 블럭 차감
        public override bool SubLevel(int sub_)
        {
            if (linkCell != null && linkCell.isProtection) return false;
            if (_removeFlag) return false;

            // sub_ is ignored: any hit breaks the stone and counts one quest block of its kind.
            Destroy(true);

            GameManager.I.AddQuestBlock(blockInfo.blockKind);
            return true;
        }

        public override void Remove()
        {
            SubLevel(level);
        }

        public override void Destroy(bool effect_)
        {
            // Repeated calls during removal return early, so the pre-break sound plays once.
            if (state == State.REMOVE) return;

            SetState(State.REMOVE);

            GameSoundManager.I.PlaySound("FX", "game-rock_break_pre");

        }
    }
}
