using UnityEngine;

namespace EveryPang.OutGame
{
	// 연출(FX) 오브젝트의 바탕 : PlayFx 로 켜고 재생한다
	public class ufxBase : MonoBehaviour
	{
		public virtual void PlayFx()
		{
			gameObject.SetActive(true);
		}
	}
}
