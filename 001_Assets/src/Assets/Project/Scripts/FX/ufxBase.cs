using UnityEngine;

namespace EveryPang.OutGame
{
	// UI 이펙트의 기본 : PlayFx 로 이펙트 오브젝트를 켠다
	public class ufxBase : MonoBehaviour
	{
		public virtual void PlayFx()
		{
			gameObject.SetActive(true);
		}
	}
}
