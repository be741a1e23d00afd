/*
 * This effect waits 0.1 seconds, then spawns a UITurnBonusEffect in the UI effect root at this
 * object's UI-space position, heading for the turn label with the skill's value. It deactivates
 * itself once UITurnBonusEffect.totalCount drops to zero. The value is only passed to the effect's
 * Init; no turn count is changed here.
 */
using EveryPang.Game.Define;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterSkillEffect_Repeat_AddTurn : CharacterSkillEffectBase
    {
        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    {
                        if (_stepTime >= 0.1f)
                        {
                            SetStep(1);
                        }
                    }
                    break;

                case 1:
                    {
                        GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UITurnBonusEffect");
                        obj.transform.SetParent(GameUIManager.I.uiEffectRoot);
                        obj.transform.position = GameUIManager.WorldToUI(transform.position);
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<UITurnBonusEffect>().Init(skillData.mstCharacterSkill.value, obj.transform.position, GameUIManager.I.turnInfo.turnLabel.transform.position, false);

                        SetStep(2);
                    }
                    break;

                case 2:
                    {
                        // This waits on every counted turn bonus effect, not just the one created
                        // in step 1.
                        if (UITurnBonusEffect.totalCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
    }
}
