/*
 * Plays a sliding combo message. When its animation finishes, it pays out any stored bonus score
 * with a floating number and a sound, then hides itself. SetMessage must run first, because it
 * activates the object, stores the bonus and restarts the animation that Update watches.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class UIComboMessage : MonoBehaviour
    {
        public MultipleNGUISprite sprite;  // 콤보 문구 이미지

        public Animator animator { get; private set; }   // 에니메이터

        private int _bonusScore = 0;

        //
        // [ MonoBehaviour Functions ]
        //
        void Awake()
        {
            animator = GetComponent<Animator>();
        }


        void Update()
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            // A zero length means no state is ready yet. The 0.99 threshold treats the clip as
            // finished just before its end, so the payout runs once before the object disables
            // itself.
            if(stateInfo.length != 0 && stateInfo.normalizedTime >= 0.99f)
            {
                // A bonus of zero or less only hides the message.
                if(_bonusScore > 0)
                {
                    GameManager.I.AddScore(_bonusScore);
                    GameUIManager.I.comboBonusMessage.SetActive(true);

                    GameObject go = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UIBonusScoreText");
                    go.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
                    go.transform.position = sprite.transform.position;
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<UIBonusScoreText>().SetScore(_bonusScore);

                    Evdanix.GameSoundManager.I.PlaySound("FX-Combo", "ComboEnd5_en");
                }

                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 메시지를 세팅한다.
        /// </summary>        
        public void SetMessage(int id_, int bonus_score)
        {
            gameObject.SetActive(true);

            _bonusScore = bonus_score;
            sprite.SetSprite(id_);
            animator.Play("Message-Slide", 0, 0.0f);
        }
    }
}
