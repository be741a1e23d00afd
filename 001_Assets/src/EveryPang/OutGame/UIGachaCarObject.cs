using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 뽑기 연출(자동차) : 자식 트윈을 처음부터 재생하고 openDoorTime_ 초 뒤 문이 열리면 콜백, GachaStop 으로 처음 상태로
	public class UIGachaCarObject : MonoBehaviour
	{
		[SerializeField]
		private float openDoorTime_ = 1.5f;

		public void GachaStart(Action _onOpenDoor)
		{
			gameObject.SetActive(true);
			StopAllCoroutines();
			StartCoroutine(Co_GachaStart(_onOpenDoor));
		}

		IEnumerator Co_GachaStart(Action _onOpenDoor)
		{
			UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
			}

			yield return new WaitForSeconds(openDoorTime_);

			if (_onOpenDoor != null)
			{
				_onOpenDoor();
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
