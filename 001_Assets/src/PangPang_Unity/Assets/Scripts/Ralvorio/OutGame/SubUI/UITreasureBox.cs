using System;
using System.Collections;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 보물상자 : 나타나서 openTime_ 초 동안 열리고, 다 열리면 콜백
	public class UITreasureBox : MonoBehaviour
	{
		[SerializeField]
		private float openTime_ = 1.0f;

		public void Open(Action _onOpened)
		{
			gameObject.SetActive(true);
			StartCoroutine(Co_Open(_onOpened));
		}

		IEnumerator Co_Open(Action _onOpened)
		{
			yield return new WaitForSeconds(openTime_);

			if (_onOpened != null)
			{
				_onOpened();
			}
		}
	}
}
