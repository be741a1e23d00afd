using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 럭키 캡슐 연출 : 캡슐이 흔들리는 트윈을 재생하고 openTime_ 초 뒤 캡슐이 열리면 콜백, GachaStop 으로 처음 상태로
	public class UILuckyCapsuleObject : MonoBehaviour
	{
		[SerializeField]
		private float openTime_ = 1.5f;

		public void GachaStart(Action _onOpenCapsule)
		{
			gameObject.SetActive(true);
			StopAllCoroutines();
			StartCoroutine(Co_GachaStart(_onOpenCapsule));
		}

		IEnumerator Co_GachaStart(Action _onOpenCapsule)
		{
			UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
			}

			yield return new WaitForSeconds(openTime_);

			if (_onOpenCapsule != null)
			{
				_onOpenCapsule();
			}
		}

		public void GachaStop()
		{
			StopAllCoroutines();
			UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].ResetToBeginning();
				tweens[i].enabled = false;
			}
		}
	}
}
