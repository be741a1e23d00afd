/*
 * Base for character skill effects. It caches the Animator and counts active instances in a static
 * counter. In Init it stores the skill data, activates the object, plays the Skill animation and
 * spawns a skill text effect. Subclasses run their own Update on _step and _stepTime, moving
 * between steps with SetStep.
 */
using UnityEngine;
using MyData;

namespace EveryPang.Game
{
    /// <summary>
    /// 캐릭터 스킬 효과 오브젝트 기초
    /// </summary>
    public class CharacterSkillEffectBase : MonoBehaviour
    {
        public GameCharacterBase.SkillData skillData { get; protected set; }
        public Animator animator { get; protected set; }

        protected int _step;
        protected float _stepTime;

        public static int totalCount { get; private set; }

        //========================= Event Functions =========================//
        protected virtual void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// An override of the virtual OnEnable or OnDisable must call the base, or totalCount goes
        /// wrong.
        /// </summary>
        protected virtual void OnEnable()
        {
            totalCount++;
        }

        protected virtual void OnDisable()
        {
            totalCount--;
        }

        //========================= Init & Set Functions =========================//
        public virtual void Init(GameCharacterBase.SkillData skill_data)
        {
            skillData = skill_data;
            gameObject.SetActive(true);

            animator.Play("Skill", 0, 0.0f);

            GameObject skill_effect = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterSkillTextEffect");
            skill_effect.transform.SetParent(GameManager.I.root);
            // The text effect is placed 50 units right of and 100 units above this object.
            skill_effect.transform.position = transform.position + new Vector3(50.0f, 100.0f, 0.0f);
            skill_effect.gameObject.SetActive(true);

            // Init always restarts a subclass at step 0 with a zero timer.
            SetStep(0);
        }

        protected void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }

        //========================= Private Functions =========================//
    }
}
