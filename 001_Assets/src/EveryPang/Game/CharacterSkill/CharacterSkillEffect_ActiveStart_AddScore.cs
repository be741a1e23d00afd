/*
 * After a 0.1 second delay, this effect adds the skill's configured value to the game score once.
 * It shows that value as a bonus score label at this effect's position converted to UI space, and
 * hides this object when UIBonusScoreText.totalCount reaches zero. Update walks _step through
 * three stages: wait, act once, then wait for the labels.
 */
using EveryPang.Game.Define;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterSkillEffect_ActiveStart_AddScore : CharacterSkillEffectBase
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
                        int value = skillData.mstCharacterSkill.value;
                        GameManager.I.AddScore(value);

                        GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UIBonusScoreText");
                        obj.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
                        obj.transform.position = GameUIManager.WorldToUI(transform.position);
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<UIBonusScoreText>().SetScore(value);

                        SetStep(2);
                    }
                    break;

                case 2:
                    {
                        // The count is read on the type, not on the label spawned above, so any
                        // other bonus label still counted also keeps this effect active.
                        if (UIBonusScoreText.totalCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
    }
}
