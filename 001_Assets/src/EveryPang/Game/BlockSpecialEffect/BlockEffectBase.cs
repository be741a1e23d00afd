using UnityEngine;

namespace EveryPang.Game
{
	// 블럭 이펙트(매치, 섞기) 기본: 켜져 있는 이펙트 수를 센다 (GameManager 가 0 이 될 때까지 기다린다)
	public class BlockEffectBase : MonoBehaviour
	{
		public static int totalCount { get; private set; }

		protected virtual void OnEnable()
		{
			++totalCount;
		}

		protected virtual void OnDisable()
		{
			--totalCount;
		}

		public virtual void Init()
		{
			gameObject.SetActive(true);
		}
	}
}
