using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 보물상자 연출 : 상자를 켜고 열기 애니메이션을 재생, 애니메이션이 끝나면 콜백
	public class UITreasureBox : MonoBehaviour
	{
		[SerializeField]
		private Animator animator_;

		[SerializeField]
		private string openStateName_ = "Open";

		public void Open(Action _onOpenEnd)
		{
			gameObject.SetActive(true);
			StartCoroutine(Co_Open(_onOpenEnd));
		}

		IEnumerator Co_Open(Action _onOpenEnd)
		{
			animator_.Play(openStateName_, 0, 0f);
			yield return null;

			while (animator_.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				yield return null;
			}

			if (_onOpenEnd != null)
			{
				_onOpenEnd();
			}
		}
	}
}
