/*
 * Gives skunk stun skins their destroy effect: it spawns one of two particle prefabs depending on
 * whether the skin is SKUNK_STUN1, places it at the skin under the game root, plays it, and plays
 * the same break sound as hypnosis skins.
 */
using UnityEngine;

using Evdanix;

using DG.Tweening;

namespace EveryPang.Game
{
    public class SkinSkunkStun : SkinBase
    {
        //--------------------------------------------------------------------------------------------------
        public override void CreateDestroyEffect()
        {
            GameObject effect_obj;
            if (skinInfo.type == SkinInfo.Type.SKUNK_STUN1)
            {
                effect_obj = GameObjectManager.I.CreateGameObject("Particle", "Particle_SkunkStun1Effect");
            }
            else
            {
                effect_obj = GameObjectManager.I.CreateGameObject("Particle", "Particle_SkunkStun2Effect");
            }
            effect_obj.transform.SetParent(GameManager.I.root);
            effect_obj.transform.position = this.transform.position;
            effect_obj.GetComponent<ParticleEffectObject>().Play();

            GameSoundManager.I.PlaySound("FX", "game-hypnosis_break");
        }
    }
}
