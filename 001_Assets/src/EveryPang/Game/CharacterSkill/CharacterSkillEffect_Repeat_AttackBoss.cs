/*
 * This effect waits 0.1 seconds, then creates one BossAttackEffect under the game root at this
 * object's world position, aimed at the boss pivot and given the skill's value. It deactivates
 * itself when BossAttackEffect.totalCount returns to zero. Positions stay in world space here.
 */
using EveryPang.Game.Define;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterSkillEffect_Repeat_AttackBoss : CharacterSkillEffectBase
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
                        // Step 1 creates exactly one attack per activation before moving to step
                        // 2.
                        GameObject obj = GameObjectManager.I.CreateGameObject("Effect", "BossAttackEffect");
                        obj.transform.SetParent(GameManager.I.root);
                        obj.transform.position = transform.position;
                        obj.transform.localScale = Vector3.one;

                        // Util.RandomMinMax(0, 2) supplies the first Init argument, chosen anew
                        // each time.
                        obj.GetComponent<BossAttackEffect>().Init(Util.RandomMinMax(0, 2), obj.transform.position, GameStageManager.I.boss.pivot.transform.position, skillData.mstCharacterSkill.value);

                        SetStep(2);
                    }
                    break;

                case 2:
                    {
                        if (BossAttackEffect.totalCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
    }
}
