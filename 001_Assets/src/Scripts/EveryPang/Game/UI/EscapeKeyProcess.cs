/*
 * Provides small UI behaviours: an Escape-key dispatcher that lets one component react to each key
 * press, an out-game variant that closes the popup or sub UI it sits on, and several
 * self-deactivating effects for experience pickups, item and turn gains, bonus scores and boss HP
 * changes. Escape handling depends on a static slot that is written in Update and read in
 * LateUpdate of the same frame. Each effect follows one pattern: an Init or Set call activates the
 * object and resets its timer, Update advances a step counter, and the object disables itself when
 * finished. The number-text effects also create child UINumberText objects and release them at the
 * end.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EveryPang;
using Evdanix;
using Util = Evdanix.Util;
using EveryPang.OutGame;

namespace EveryPang.Game
{
    public class EscapeKeyProcess : MonoBehaviour
    {
        /// <summary>
        /// Shared by every EscapeKeyProcess instance and subclass; holds the object chosen to
        /// handle the current Escape press, or null when no press is pending.
        /// </summary>
        protected static GameObject _gameObject;

        /// <summary>
        /// Every active instance that sees the press overwrites the slot, so the instance whose
        /// Update runs last in the frame is the one that handles it.
        /// </summary>
        protected virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                _gameObject = gameObject;
            }
        }

        /// <summary>
        /// LateUpdate runs after all Update calls, so the slot already holds the final winner. The
        /// slot is cleared even when enableEscapeKey is false, so a suppressed press is dropped
        /// instead of being kept for a later frame.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (_gameObject == null) return;
            if (_gameObject == gameObject)
            {
                if (enableEscapeKey)
                {
                    OnEscapeClick();
                }

                _gameObject = null;
            }
        }
        protected virtual void OnEscapeClick()
        {
        }

        /// <summary>
        /// Static, so setting it to false suppresses Escape handling for every instance at once.
        /// </summary>
        static public bool enableEscapeKey = true;
    }
    /// <summary>
    /// Acts only when its own GameObject is the manager's current popup or current sub UI; any
    /// other press is ignored.
    /// </summary>
    public class OutGameUIEscapeKeyProcess : EscapeKeyProcess
    {
        protected override void OnEscapeClick()
        {
            // The popup is checked first, so if the same object is both the current popup and the
            // current sub UI, only the popup closes.
            if (OutGameUIManager.Instance.CurPopUpUI_ != null &&
                OutGameUIManager.Instance.CurPopUpUI_.gameObject == gameObject)
            {
                // Buy-item popups close through their own popReadyItemBuy.OnClickClose, and every
                // other popup type uses the manager's ClosePopUpUI.
                if (OutGameUIManager.Instance.CurPopUpUI_.GetUIType() == eOutGamePopUpUIType.POP_BuyItem)
                {
                    popReadyItemBuy popBtn = OutGameUIManager.Instance.CurPopUpUI_.GetComponent<popReadyItemBuy>();
                    popBtn.OnClickClose();
                }
                else
                {
                    OutGameUIManager.Instance.ClosePopUpUI();
                }
            }
            else if (OutGameUIManager.Instance.CurSubUI_ != null &&
                     OutGameUIManager.Instance.CurSubUI_.gameObject == gameObject)
            {
                OutGameUIManager.Instance.CloseSubUI(null, null);
            }
        }
    }
    /// <summary>
    /// Moves an icon from startPos to endPos along a spline while it spins, fades its effect sprite
    /// and then shrinks, and waits 0.5 s before deactivating itself.
    /// </summary>
    public class UIAddExpEffect : MonoBehaviour
    {
        public UI2DSprite ui2DSprite;
        public UI2DSprite effect;

        protected Vector3 _point1;
        protected Vector3 _point2;

        protected int _step;
        protected float _stepTime;

        public Vector3 startPos
        {
            get;
            private set;
        }
        public Vector3 endPos
        {
            get;
            private set;
        }
        /// <summary>
        /// Counts enabled instances of the class: OnEnable adds one and OnDisable subtracts one.
        /// </summary>
        public static int totalCount
        {
            get;
            private set;
        }

        public const float activeTime = 0.75f;

        void OnEnable()
        {
            totalCount++;
        }
        void OnDisable()
        {
            totalCount--;
        }
        void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    {
                        // t is the fraction of the 0.75 s flight that has elapsed, and value = t*t
                        // eases motion, spin and fade in; at t = 0.5, value is 0.25.
                        float t = _stepTime / activeTime;
                        if (t < 1.0f)
                        {
                            float value = t * t;
                            transform.position = Util.GetSplineCurve(_point1, startPos, endPos, _point2, value);
                            ui2DSprite.transform.localRotation = Quaternion.Euler(0, 0, -360 * 2 * value);
                            effect.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), value);

                            // Shrinking takes only the last 20% of t: at t = 0.9, (0.9 - 0.8) /
                            // 0.2 = 0.5 gives half scale, and before t = 0.8 the scale stays at
                            // the 1 set by Init.
                            if (t >= 0.8f)
                            {
                                ui2DSprite.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, (t - 0.8f) / 0.2f);
                            }
                        }
                        else
                        {
                            // Sets every property to its final value, because the last frame's t
                            // overshoots 1 and the eased branch never runs at exactly 1.
                            transform.position = endPos;
                            ui2DSprite.transform.localRotation = Quaternion.identity;
                            ui2DSprite.transform.localScale = Vector3.zero;
                            effect.color = new Color(1, 1, 1, 0);

                            SetStep(1);
                        }
                    }
                    break;
                case 1:
                    if (_stepTime >= 0.5f)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Visuals are reset before SetActive, so the first rendered frame starts at startPos at
        /// full scale. If the object is already active, OnEnable does not fire again and totalCount
        /// stays the same.
        /// </summary>
        public void Init(Vector3 start_pos, Vector3 end_pos)
        {
            const float xRange = 1000;
            const float yRange = 1000;

            startPos = start_pos;
            endPos = end_pos;

            // Control points are offset by 1000 UI units scaled by uiRoot's local scale, so the
            // curve keeps the same on-screen shape at any scale: point1 lies right of and below
            // startPos, point2 left of and below endPos. At a scale of 0.002, each offset is 2
            // world units per axis.
            _point1 = startPos + new Vector3(xRange * GameUIManager.I.uiRoot.transform.localScale.x, -yRange * GameUIManager.I.uiRoot.transform.localScale.y, 0);
            _point2 = endPos + new Vector3(-xRange * GameUIManager.I.uiRoot.transform.localScale.x, -yRange * GameUIManager.I.uiRoot.transform.localScale.y, 0);

            SetStep(0);

            transform.position = startPos;
            ui2DSprite.transform.localScale = Vector3.one;
            ui2DSprite.transform.localRotation = Quaternion.identity;
            effect.color = Color.white;

            gameObject.SetActive(true);

            GameSoundManager.I.PlaySound("FX", "xp-collect");
        }

        /// <summary>
        /// Each step change restarts _stepTime at zero, so every step measures only its own elapsed
        /// time.
        /// </summary>
        void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0f;
        }
    }
    public class UIAddItemText : MonoBehaviour
    {
        public MultipleNGUISprite sprite;
        float _activeTime = 0f;
        Vector3 _startPos = Vector3.zero;

        void Update()
        {
            const float activeTime = 1.0f;

            _activeTime += Time.deltaTime;

            // Position moves linearly in t while the fade uses t*t, so the sprite stays mostly
            // opaque early on: at t = 0.5 the alpha is 0.75.
            float t = _activeTime / activeTime;
            if (t < 1.0f)
            {
                float value = t * t;
                transform.position = Vector3.Lerp(_startPos, _startPos + new Vector3(0, 0.07f, 0), t);
                sprite.uiSprite.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), value);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The object is activated first and its current position is then taken as the start of the
        /// rise, so callers must position it before calling. Resetting the timer restarts the
        /// animation even if the object was already active.
        /// </summary>
        public void Init(int add_item_count)
        {
            gameObject.SetActive(true);

            _startPos = transform.position;
            _activeTime = 0f;

            sprite.uiSprite.color = Color.white;
            sprite.SetSprite(add_item_count);
        }
    }

    /// <summary>
    /// Behaves like UIAddItemText: it rises 0.07 world units over one second while fading, using
    /// the value passed to bonusSprite.
    /// </summary>
    public class UIAddTurnText : MonoBehaviour
    {
        public MultipleNGUISprite bonusSprite;
        float _activeTime = 0f;
        Vector3 _startPos = Vector3.zero;

        void Update()
        {
            const float activeTime = 1.0f;

            _activeTime += Time.deltaTime;

            float t = _activeTime / activeTime;
            if (t < 1.0f)
            {
                float value = t * t;
                transform.position = Vector3.Lerp(_startPos, _startPos + new Vector3(0, 0.07f, 0), t);
                bonusSprite.uiSprite.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), value);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void Init(int bonus_turn)
        {
            gameObject.SetActive(true);

            _startPos = transform.position;
            _activeTime = 0f;

            bonusSprite.uiSprite.color = Color.white;
            bonusSprite.SetSprite(bonus_turn);
        }
    }

    /// <summary>
    /// Shows a score as a row of UINumberText glyphs that appear one at a time with a punch. It
    /// then plays the "ScoreText" animator state, and when that state ends it releases the glyphs
    /// and deactivates itself.
    /// </summary>
    public class UIBonusScoreText : MonoBehaviour
    {
        public Transform pivot;

        public const float xGap = 40f;

        int _listIndex;

        int _step;
        float _stepTime;

        /// <summary>
        /// Glyphs owned by this effect from SetScore until the end of step 1; the list is emptied
        /// only when the animation finishes.
        /// </summary>
        [HideInInspector]
        public List<UINumberText> numberTextList = new List<UINumberText>();

        public Animator animator
        {
            get;
            private set;
        }

        public static int totalCount
        {
            get;
            private set;
        }



        void Awake()
        {
            animator = GetComponent<Animator>();
        }
        void OnEnable()
        {
            animator.enabled = true;
            totalCount++;
        }
        void OnDisable()
        {
            totalCount--;
        }

        void Update()
        {
            _stepTime += Time.deltaTime;

            switch(_step)
            {
                // Reveals one glyph every 0.06 s in list order, starting with the glyph created
                // first at the largest x. With three digits plus the trailing glyph there are four
                // reveals, which take about 0.24 s before the animator state starts.
                case 0:
                    if(_stepTime >= 0.06f)
                    {
                        UINumberText numberText = numberTextList[_listIndex];
                        numberText.ngui2DSprite.ui2DSprite.color = Color.white;
                        // A DOTween punch of 0.5 on y, lasting 0.3 s with vibrato 6 and elasticity
                        // 0.3, bounces each glyph vertically as it appears.
                        numberText.transform.DOPunchScale(new Vector3(0, 0.5f, 0), 0.3f, 6, 0.3f);

                        _listIndex++;
                        if (_listIndex < numberTextList.Count)
                        {
                            SetStep(0);
                        }
                        else
                        {
                            animator.Play("ScoreText", 0, 0);

                            SetStep(1);
                        }
                    }
                    break;
                case 1:
                    // Waits until layer 0's current state is 99% complete, then moves the glyphs
                    // back under uiNumberTextRoot and deactivates them before this object
                    // deactivates.
                    if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        for(int i=0;i< numberTextList.Count; i++)
                        {
                            numberTextList[i].transform.SetParent(GameUIManager.I.uiNumberTextRoot);
                            numberTextList[i].gameObject.SetActive(false);
                        }
                        numberTextList.Clear();

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The row is centred on pivot. With three digits, xPos starts at 3 * 40 * 0.5 = 60 and
        /// steps by -40, which places glyphs at 60, 20 and -20 and the trailing glyph at -60.
        /// </summary>
        public void SetScore(int score_)
        {
            gameObject.SetActive(true);

            int cipher = Util.GetCipher(score_);
            float xPos = cipher * xGap * 0.5f;

            for (int i = 0; i < cipher; i++)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UINumberText");
                obj.transform.SetParent(pivot);
                obj.transform.localPosition = new Vector3(xPos, 0, 0);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);

                // i + 1 is the position passed to Util.GetCipherNum, so the first glyph created,
                // at the largest x, gets position 1.
                int num = Util.GetCipherNum(score_, i + 1);
                UINumberText numberText = obj.GetComponent<UINumberText>();
                numberText.SetNumber(UINumberText.Type.BONUS, num);
                numberText.ngui2DSprite.ui2DSprite.color = new Color(1, 1, 1, 0);

                numberTextList.Add(numberText);

                xPos -= xGap;
            }
            // while문 돌리기 귀찮아서 "적(Score)" 도 UINumberText 쓰기로...
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UINumberText");
                obj.transform.SetParent(pivot);
                obj.transform.localPosition = new Vector3(xPos, 0, 0);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);

                UINumberText numberText = obj.GetComponent<UINumberText>();
                // The trailing glyph reuses the digit prefab with value 10 and sits just past the
                // last digit.
                numberText.SetNumber(UINumberText.Type.BONUS, 10);
                numberText.ngui2DSprite.ui2DSprite.color = new Color(1, 1, 1, 0);

                numberTextList.Add(numberText);
            }

            _listIndex = 0;

            GameSoundManager.I.PlaySound("FX", "congratulation");

            SetStep(0);
        }

        void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0f;
        }
    }

    /// <summary>
    /// Shows an HP change as digits plus a sign glyph that are all visible at once, and removes
    /// them when layer 0 of its animator finishes its current state.
    /// </summary>
    public class UIBossHpEffectText : MonoBehaviour
    {
        public Transform pivot;

        public const float xGap = 30f;

        int _step;
        float _stepTime;

        [HideInInspector]
        public List<UINumberText> numberTextList = new List<UINumberText>();

        public Animator animator
        {
            get;
            private set;
        }

        public static int totalCount
        {
            get;
            private set;
        }



        void Awake()
        {
            animator = GetComponent<Animator>();
        }
        void OnEnable()
        {
            animator.enabled = true;
            totalCount++;
        }
        void OnDisable()
        {
            totalCount--;
        }

        void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    // There is no Play call, so this check reads whatever state layer 0 is in
                    // after the object is enabled.
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        for (int i = 0; i < numberTextList.Count; i++)
                        {
                            numberTextList[i].transform.SetParent(GameUIManager.I.uiNumberTextRoot);
                            numberTextList[i].gameObject.SetActive(false);
                        }
                        numberTextList.Clear();

                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// For hp_ = 25 where Util.GetCipher returns 2, xPos starts at 2 * 30 * 0.5 = 30, which
        /// puts the digits at 30 and 0 and the sign at -30. damage_ selects one glyph type for the
        /// whole row.
        /// </summary>
        public void SetHpEffect(int hp_, bool damage_)
        {
            gameObject.SetActive(true);

            int cipher = Util.GetCipher(hp_);
            float xPos = cipher * xGap * 0.5f;

            UINumberText.Type pivotTextType = damage_ ? UINumberText.Type.BOSS_HP_MINUS : UINumberText.Type.BOSS_HP_PLUS;
            int pivotNumber = (damage_ ? 11 : 10); // 11:"-", 10:"+"

            for (int i = 0; i < cipher; i++)
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UINumberText");
                obj.transform.SetParent(pivot);
                obj.transform.localPosition = new Vector3(xPos, 0, 0);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);

                int num = Util.GetCipherNum(hp_, i + 1);
                UINumberText numberText = obj.GetComponent<UINumberText>();
                numberText.SetNumber(pivotTextType, num);

                numberTextList.Add(numberText);

                xPos -= xGap;
            }
            // while문 돌리기 귀찮아서 "적(Hp)" 도 UINumberText 쓰기로...
            {
                GameObject obj = GameObjectManager.I.CreateGameObject("UI", "UINumberText");
                obj.transform.SetParent(pivot);
                obj.transform.localPosition = new Vector3(xPos, 0, 0);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);

                UINumberText numberText = obj.GetComponent<UINumberText>();
                numberText.SetNumber(pivotTextType, pivotNumber);

                numberTextList.Add(numberText);
            }

            SetStep(0);
        }

        void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0f;
        }
    }
}
