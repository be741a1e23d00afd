/*
 * After a 0.1 second delay, this effect spawns one skill icon under the skill info panel, starting
 * 100 units above this object's world position mapped to UI space and aimed at that panel. It then
 * hides itself after 0.5 seconds of _stepTime in step 2, instead of waiting on any effect count.
 */
using EveryPang.Game.Define;
using MyData.Data;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterSkillEffect_Active_AddBlockScore : CharacterSkillEffectBase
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
                        GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UISkillIcon");
                        obj.transform.SetParent(GameUIManager.I.skillInfo.transform);
                        obj.transform.position = GameUIManager.WorldToUI(transform.position + new Vector3(0f, 100f, 0f));
                        obj.transform.localScale = Vector3.one;
                        // block_kind is cast to its integer value, so UISkillIcon.Init receives a
                        // number rather than the enum.
                        obj.GetComponent<UISkillIcon>().Init((int)skillData.mstCharacterSkill.block_kind, obj.transform.position, GameUIManager.I.skillInfo.transform.position);
                        SetStep(2);
                    }
                    break;

                case 2:
                    {
                        if (_stepTime >= 0.5f)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
    }
}
