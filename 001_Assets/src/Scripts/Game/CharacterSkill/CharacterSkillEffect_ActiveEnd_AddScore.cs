/*
 * A skill effect that, 0.1 s after Init, adds the skill's value to the game score and shows it as
 * a floating bonus text. It deactivates once no UIBonusScoreText instance is counted. The steps
 * are 0 wait, 1 award and 2 wait.
 */
using UnityEngine;
using MyData;

namespace EveryPang.Game
{
    /// <summary>
    /// 있으면 스킬 + 점수 효과
    /// </summary>
    public class CharacterSkillEffect_ActiveEnd_AddScore : CharacterSkillEffectBase
    {
        //========================= Event Functions =========================//
        void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    if (_stepTime >= 0.1f)
                    {
                        SetStep(1);
                    }
                    break;

                case 1:
                    // The value is awarded once, because step 1 moves to step 2 in the same frame.
                    int score = skillData.mstCharacterSkill.value;

                    GameManager.I.AddScore(score);

                    GameObject bonus_score = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UIBonusScoreText");
                    bonus_score.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
                    // The effect's world position is converted with GameUIManager.WorldToUI so the
                    // text appears over it.
                    bonus_score.transform.position = GameUIManager.WorldToUI(transform.position);
                    bonus_score.transform.localScale = Vector3.one;
                    bonus_score.GetComponent<UIBonusScoreText>().SetScore(score);
                    
                    SetStep(2);
                    break;

                case 2:
                    // The counter is static, so bonus texts from other sources also keep this
                    // effect alive.
                    if(UIBonusScoreText.totalCount == 0)
                    {
                        gameObject.SetActive(false);
                    }
                    break;

            }
        }
        //========================= Init & Set Functions =========================//

        //========================= Private Functions =========================//
    }
}
