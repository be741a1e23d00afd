/*
 * Shows the smart balance dialog and waits for it to close. After 0.2 s it spawns up to three
 * ready-item effects, chosen by the stage fail count and by flags in the stage data. It spreads
 * them in a row centred on its own position, then deactivates once no CreateBlockEffect remains.
 * Init(int) sets the fail count and starts the steps; the parameterless Init passes 30.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.Game {
public class ItemEffect_SmartBalanceEffect : ItemEffectBase
{
    protected int stageFailCount = 0;

	private void Update()
	{
		_stepTime += Time.deltaTime;
		switch(_step)
		{
		case 0:
            // Step 0 runs once, in the first Update after Init, and moves on in that same frame.
            GameUIManager.I.smartBalanceDialog.Enable(true);

			SetStep(1);
			break;

		case 1:
            if(GameUIManager.I.smartBalanceDialog.isEnable == false)
            {
                SetStep(2);
            }
			break;

		case 2:
			if(_stepTime >= 0.2f)
			{
				CreateItemEffect();

				SetStep(3);
			}
			break;

		case 3:
			// Only CreateBlockEffect instances are counted, so a turn bonus from the 3-turn item
			// does not keep this effect alive.
			if(CreateBlockEffect.totalCount == 0)
				gameObject.SetActive(false);
			break;
		}

		
	}

	private void CreateItemEffect()
	{
		List<GameObject> list_item = new List<GameObject>();

        bool animal_lion = false;
        bool animal_hedgehog = false;
        // Any exception while looking up or indexing the stage row leaves both flags false, so
        // only the 3-turn item can appear.
        try
        {
            MyData.Data.mst_stage data = MyData.Data.DataManager.Getmst_stage_stage_index(GameManager.I.stageId)[0];
            // A Lion_Item value of 0 allows the rainbow item, and a Bomb_Item value of 0 allows
            // the mystery item.
            animal_lion = data.Lion_Item == 0;
            animal_hedgehog = data.Bomb_Item == 0;
        }
        catch(System.Exception)
        {
            animal_lion = false;
            animal_hedgehog = false;
        }

		// The thresholds add up: 10 or more gives the 3-turn item, 20 or more adds rainbow if
		// allowed, and 30 or more adds mystery if allowed. For example, 25 with the lion flag set
		// gives two effects.
		if(stageFailCount >= 10)
		{
			GameObject item_effect = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_Ready3TurnPlus");
			item_effect.transform.SetParent(GameManager.I.root);
			item_effect.GetComponent<ItemEffect_Ready3TurnPlus>().Init();
			list_item.Add(item_effect);
		}

        if(stageFailCount >= 20 && animal_lion)
		{
			GameObject item_effect = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_ReadyRainbowEffect");
			item_effect.transform.SetParent(GameManager.I.root);
			item_effect.GetComponent<ItemEffect_ReadyRainbowEffect>().Init();
			list_item.Add(item_effect);
		}

        if(stageFailCount >= 30 && animal_hedgehog)
		{
			GameObject item_effect = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_ReadyMysteryEffect");
			item_effect.transform.SetParent(GameManager.I.root);
			item_effect.GetComponent<ItemEffect_ReadyMysteryEffect>().Init();
			list_item.Add(item_effect);
		}

		float offset_x = 200;
		// Centres the row on this object. With 3 items and an offset of 200, start_x = x - 200,
		// giving positions x - 200, x and x + 200; a single item sits at x.
		float start_x = transform.position.x - ((list_item.Count - 1) * offset_x * .5f);
		for(int i = 0; i < list_item.Count; ++i)
		{
			list_item[i].transform.position = new Vector3(start_x, transform.position.y, 0);
			start_x += offset_x;
		}
	}

    public void Init(int stage_fail_count)
    {
		gameObject.SetActive(true);

        stageFailCount = stage_fail_count;

        SetStep(0);
    }

    /// <summary>
    /// Passes 30, the highest threshold, so all three items can appear, subject to the stage flags.
    /// Neither Init overload calls base.Init, so the base animation, sound and targetCell reset are
    /// not run.
    /// </summary>
    public override void Init()
    {
        Init(30);
    }
}
}
