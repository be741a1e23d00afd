using UnityEngine;

namespace EveryPang.Game
{
	// 스킬 연출 중 배경을 가리는 마스크
	public class BGMask : MonoBehaviour
	{
		public void SetEnable(bool enable_)
		{
			gameObject.SetActive(enable_);
		}
	}
}
