using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 뽑기 연출(멧돼지) : 뽑기 동안 나타나 자식 트윈을 재생하고, ActionStop 으로 사라짐
	public class UIGachaWildPigObject : MonoBehaviour
	{
		public void ActionStart()
		{
			gameObject.SetActive(true);
			UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
			}
		}

		public void ActionStop()
		{
			gameObject.SetActive(false);
		}
	}
}
