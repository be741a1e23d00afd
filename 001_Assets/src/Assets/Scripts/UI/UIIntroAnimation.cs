using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 첫 오프닝 연출 : 컷을 차례로 cutTime_ 초씩 보여 주고, 끝나면 콜백
	public class UIIntroAnimation : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] cuts_ = new GameObject[0];
		[SerializeField]
		private float cutTime_ = 2.0f;

		public void Init()
		{
			StopAllCoroutines();
			for (int i = 0; i < cuts_.Length; ++i)
			{
				cuts_[i].SetActive(false);
			}
		}

		public void IntroStart(Action _onEnd)
		{
			gameObject.SetActive(true);
			StartCoroutine(Co_IntroStart(_onEnd));
		}

		IEnumerator Co_IntroStart(Action _onEnd)
		{
			for (int i = 0; i < cuts_.Length; ++i)
			{
				if (i > 0)
				{
					cuts_[i - 1].SetActive(false);
				}
				cuts_[i].SetActive(true);
				yield return new WaitForSeconds(cutTime_);
			}
			if (cuts_.Length == 0)
			{
				yield return new WaitForSeconds(cutTime_);
			}

			if (_onEnd != null)
			{
				_onEnd();
			}
		}
	}
}
