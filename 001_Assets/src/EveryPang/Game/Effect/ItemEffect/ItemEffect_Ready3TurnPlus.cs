/*
 * An item effect that plays the item animation, then stays active until no UITurnBonusEffect
 * remains. ProcessItem sends a turn bonus of 3 from the item's position toward the turn label.
 */
using UnityEngine;

namespace EveryPang.Game {
public class ItemEffect_Ready3TurnPlus : ItemEffectBase
{
	private void Update()
	{
		_stepTime += Time.deltaTime;
		switch(_step)
		{
		case 0:
			if(_stepTime >= 0.1f)
			{
				SetStep(1);
			}
			break;

		case 1:
			if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
			{
				SetStep(2);
			}
			break;

		case 2:
			// This counts every active turn bonus, including ones this item did not create.
			if(UITurnBonusEffect.totalCount == 0)
				gameObject.SetActive(false);
			break;
		}

		
	}

	private void ProcessItem()
	{
		GameObject ui_effect = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UITurnBonusEffect");
		ui_effect.transform.SetParent(GameUIManager.I.uiEffectRoot);
		ui_effect.transform.position = GameUIManager.WorldToUI(transform.position);
		ui_effect.transform.localScale = Vector3.one;
		ui_effect.GetComponent<UITurnBonusEffect>().Init(3, ui_effect.transform.position, GameUIManager.I.turnInfo.turnLabel.transform.position, false);
	}
}
}
