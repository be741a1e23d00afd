/*
 * Counts the currently enabled instances in one static total: enabling adds one, disabling
 * subtracts one.
 */
using UnityEngine;

namespace EveryPang.Game 
{
	public class BossWeaponEffect : MonoBehaviour 
    {
		public static int totalCount { get; private set; }
		
		protected virtual void OnEnable()
        {
			totalCount++;
		}
		
		protected virtual void OnDisable()
        {
			totalCount--;
		}
	}
}
