/*
 * An item effect that plays the item animation, then waits until no UITurnBonusEffect remains and
 * every queued item id has been shown. ProcessItem sends a turn bonus of 5 toward the turn label
 * and, 0.2 s later, starts AddItem. AddItem handles one id per call and reschedules itself every
 * 0.1 s until the queue is empty. Init(int[]) must be used instead of the base Init, because it
 * also fills the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace EveryPang.Game {
public class ItemEffect_GameContinue : ItemEffectBase
{
	private List<int>	_addItemIdList = new List<int>();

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
			// Both conditions must hold, so the effect stays alive while turn bonuses are in
			// flight or while AddItem still has ids to show.
			if(UITurnBonusEffect.totalCount == 0 && _addItemIdList.Count == 0)
				gameObject.SetActive(false);
			break;
		}

		
	}

	public void Init(int[] add_item_id_array)
	{
		base.Init();

		_addItemIdList.Clear();
		// Passing a null array leaves the queue empty. The list is then replaced by a fresh copy
		// rather than filled in place.
		if(add_item_id_array != null)
			_addItemIdList = add_item_id_array.ToList();
	}

	private void ProcessItem()
	{
		GameObject ui_effect = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UITurnBonusEffect");
		ui_effect.transform.SetParent(GameUIManager.I.uiEffectRoot);
		ui_effect.transform.position = GameUIManager.WorldToUI(transform.position);
		ui_effect.transform.localScale = Vector3.one;
		ui_effect.GetComponent<UITurnBonusEffect>().Init(5, ui_effect.transform.position, GameUIManager.I.turnInfo.turnLabel.transform.position, false);

		// The first item is added 0.2 s after the turn bonus starts. Invoke finds AddItem by its
		// string name.
		Invoke("AddItem", 0.2f);
	}

	private void AddItem()
	{
		// An empty queue ends the self-rescheduling chain.
		if(_addItemIdList.Count == 0)
			return;

		int item_id = _addItemIdList[0];

		UIItemButton ui_item_button = GameUIManager.I.itemWindow.GetItemButton(item_id);
		ui_item_button.UpdateButton();

		GameObject ui_add_item_text_obj = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UIAddItemText");
		ui_add_item_text_obj.transform.SetParent(GameUIManager.I.itemWindow.transform);
		ui_add_item_text_obj.transform.position = ui_item_button.transform.position;
		ui_add_item_text_obj.transform.localScale = Vector3.one;
		ui_add_item_text_obj.GetComponent<UIAddItemText>().Init(1);

		// The id is removed only after it has been shown, so the count reaches zero only after the
		// last item.
		_addItemIdList.RemoveAt(0);

		Invoke("AddItem", 0.1f);
	}
}
}
