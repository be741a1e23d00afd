/*
 * A dummy whose only specialised behaviour is its destroy effect: a small boss-egg particle and a
 * crack sound at its position, with the particle parented under the game root.
 */
using UnityEngine;
using PlayableBlock;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class DummyPhoenixEgg : DummyBase
    {
        public override void CreateDestroyEffect()
        {
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_BossEggEffect-S");
            obj.transform.SetParent(GameManager.I.root);
            obj.transform.position = this.transform.position;
            obj.GetComponent<ParticleEffectObject>().Play();

            Evdanix.GameSoundManager.I.PlaySound("FX", "penguin-crack");
        }
    }
}
