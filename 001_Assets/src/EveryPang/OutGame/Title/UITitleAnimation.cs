using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 타이틀 연출 : 자식 트윈들을 처음부터 재생하고, 가장 늦게 끝나는 트윈(최소 duration_)이 끝나면 콜백
	public class UITitleAnimation : MonoBehaviour
	{
		[SerializeField]
		private float duration_ = 1.0f;

		public void StartAnimation(Action _onEnd)
		{
			gameObject.SetActive(true);
			StartCoroutine(Co_StartAnimation(_onEnd));
		}

		IEnumerator Co_StartAnimation(Action _onEnd)
		{
			float length = duration_;
			UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
				length = Mathf.Max(length, tweens[i].delay + tweens[i].duration);
			}

			yield return new WaitForSeconds(length);

			Debug.Log("TitleAnimation End");
			if (_onEnd != null)
			{
				_onEnd();
			}
		}
	}
}
