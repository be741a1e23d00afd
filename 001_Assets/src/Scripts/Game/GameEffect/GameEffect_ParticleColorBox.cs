/*
 * Plays the shared particle effect after swapping its renderer material for one chosen by block
 * type.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>파티클 이펙트</summary>
	public class ParticleColorBoxEffect : ParticleEffectObject
    {
        /// <summary>마테리얼</summary>
        public Material[] materialArray;

        /// <summary>시작</summary>
        public void Play(BlockInfo.Type block_type)
        {
            // The index is the type value minus 2, so type value 2 uses the first material.
            particleSystem.GetComponent<ParticleSystemRenderer>().material = materialArray[(int)block_type - 2];
            base.Play();
        }
    }
}
