/*
 * Shows a character's details as a sub UI. OnOpened resets the talk bubble, caches the option data
 * and calls InitPopup. InitPopup picks the confirm button's kind from ownership and selection and
 * fills the grade, name, level, experience, bonus and skill text. It also spawns a character
 * object through InstantiateSpin under selectCharRoot and, for a passive skill, starts a
 * countdown. Update hides the talk bubble when its time runs out and refreshes that countdown
 * every frame. OnClickConfirm acts on the kind InitPopup chose.
 */
using UnityEngine;
using System;
using EveryPang.Game;
using EveryPang.Common;

namespace EveryPang.OutGame
{
    public class popCharInfo : uOutGameSubUIBase
    {
        /// <summary>
        /// Option data for this sub UI. _confirmBtnType only requests Puzzle or Character, and
        /// InitPopup falls back to another kind when ownership or selection does not match.
        /// </summary>
        public class popCharInfoData : OutGameUIOptionBase
        {
            public MyData.Data.mst_character _tableData;
            public char_info _charData;
            public ConfirmBtnType _confirmBtnType;
            public System.Action _clickDel;
            public System.Action _onClosedPuzzlePopup;

            public popCharInfoData(
                MyData.Data.mst_character tableData,
                char_info charData,
                System.Action onclick = null,
                ConfirmBtnType confirmBtnType = ConfirmBtnType.Max,
                System.Action onClosedPuzzlePopup = null
                )
            {
                _tableData = tableData;
                _charData = charData;
                _clickDel = onclick;
                _confirmBtnType = confirmBtnType;
                _onClosedPuzzlePopup = onClosedPuzzlePopup;
            }
        }

        /// <summary>
        /// Values 0 to 4 index btnData; Max means no kind has been chosen and is never used as an
        /// index.
        /// </summary>
        public enum ConfirmBtnType
        {
            Gacha,
            Use,
            Ing,
            Puzzle,
            Character,
            Max
        }

        /// <summary>
        /// Serializable so each entry's sprite name, string key and outline colour can be set in
        /// the inspector.
        /// </summary>
        [System.Serializable]
        public class BtnData
        {
            public string spriteName;
            public string btnNameKey;
            public Color outColor;
        }

        private ConfirmBtnType popupType;

        /// <summary>
        /// Five entries, one per button kind from Gacha to Character, in enum order.
        /// </summary>
        public BtnData[] btnData = new BtnData[5];

        private MyData.Data.mst_character cachedTableData;
        private char_info cachedCharData;

        public UIScrollBar descScrollBar;

        public UISprite confirmBG;
        public UILabel confirmLB;

        public uStarControl starControl; // 별
        public UILabel lvLB; // Lv. MaxLevel
        public UIProgressBar exp; // 경험치 바
        public UILabel expLB;
        public UILabel bonusLB;
        public UILabel skillLB; // 스킬 텍스트
        public UILabel nameLB;
        public GameObject talkGO;
        public UILabel talkLB;

        /// <summary>
        /// isShowTalk and talkEndTime drive the talk bubble: ShowTalk sets them, and Update hides
        /// the bubble once Time.time passes talkEndTime.
        /// </summary>
        private bool isShowTalk = false;
        private float talkEndTime = 0f;

        /// <summary>
        /// Turned on by InitPopup only for a passive skill; while it is on, Update rewrites the
        /// skill timer every frame.
        /// </summary>
        public bool IsCalcSkillTime = false;

        public GameObject skillInfoRoot;
        public UISprite skillSP;
        public UILabel skillCountLB;
        public UILabel skillTimerLB;
        DateTime skillEndTime; // 패시브일때

        #region 캐릭터
        public Transform selectCharRoot;
        /// <summary>
        /// The spawned character object; each InitPopup destroys it and spawns a new one, so
        /// reopening does not stack objects.
        /// </summary>
        GameObject instanceChar = null;
        private GameCharacterBase instanceCharBase;
        #endregion

        private popCharInfoData cachedPopupData;

        /// <summary>
        /// Starts as Max, so a confirm press before any InitPopup only closes.
        /// </summary>
        private ConfirmBtnType cachedBtnType = ConfirmBtnType.Max;

        public override eOutGameSubUIType GetUIType()
        {
            return eOutGameSubUIType.SU_CharInfo;
        }
        private void InitPopup(MyData.Data.mst_character tabledata, char_info chardata)
        {
            gameObject.SetActive(true);
            // The scroll position and the skill area are reset so nothing from a previous
            // character remains.
            descScrollBar.value = 0f;
            this.cachedTableData = tabledata;
            this.cachedCharData = chardata;

            skillInfoRoot.SetActive(false);
            IsCalcSkillTime = false;


            ConfirmBtnType ConfirmType;
            // A character that is not owned (null data or a negative char_idx) gives Puzzle when
            // Puzzle was requested, otherwise Gacha. The selected character gives Character when
            // Character was requested, otherwise Ing. Any other owned character gives Use. For
            // example, an owned but unselected character opened with Puzzle requested gets Use.
            if (cachedCharData == null || cachedCharData.char_idx < 0)
            {
                ConfirmType = cachedPopupData._confirmBtnType == ConfirmBtnType.Puzzle ? ConfirmBtnType.Puzzle : ConfirmBtnType.Gacha;
            }
            else if (cachedCharData.char_idx == UserInfoManager.Instance.SelectCharIDX)
            {
                ConfirmType = cachedPopupData._confirmBtnType == ConfirmBtnType.Character ? ConfirmBtnType.Character : ConfirmBtnType.Ing;
            }
            else
            {
                ConfirmType = ConfirmBtnType.Use;
            }

            cachedBtnType = ConfirmType;
            confirmBG.spriteName = btnData[(int)ConfirmType].spriteName;
            confirmLB.text = StringLocalUtil.GetStrTable(btnData[(int)ConfirmType].btnNameKey);
            confirmLB.effectColor = btnData[(int)ConfirmType].outColor;

            starControl.SetGrade(tabledata.grade);
            nameLB.text = StringLocalUtil.MIDXToName(tabledata.id);
            talkLB.text = StringLocalUtil.GetStrTable(tabledata.char_talk_id);
            // The talk bubble appears one second after opening; OnClosed cancels this pending call
            // if the popup closes first.
            Invoke("ShowTalk", 1f);
            

            if (instanceChar != null)
            {
                GameObject.Destroy(instanceChar);
            }
            instanceCharBase = null;

            // Without character data, only the maximum level is shown, with no experience bar and
            // no skill timer.
            if (chardata == null)
            {
                exp.gameObject.SetActive(false);
                lvLB.text = StringLocalUtil.MaxLevelToString(cachedTableData.lv_max);
                instanceChar = ResourceManager.Instance.InstantiateSpin(tabledata.id, 209, "UI");
                if(instanceChar != null)
                {
                    instanceChar.transform.SetParent(selectCharRoot);
                    instanceChar.transform.localPosition = Vector3.zero;
                    instanceChar.transform.localScale = Vector3.one;
                    NGUITools.SetLayer(instanceChar, this.selectCharRoot.gameObject.layer);
                }
            }
            else
            {
                // Viewing an owned character marks it as no longer new.
                if(UserInfoManager.Instance.UserInfo.characterInfo.CheckNewCharInfo(chardata.char_idx))
                {
                    UserInfoManager.Instance.UserInfo.characterInfo.ConfirmNewCharInfo(chardata.char_idx);
                }

                instanceChar = ResourceManager.Instance.InstantiateSpin(tabledata.id, 209, "UI");
                if (instanceChar != null)
                {
                    instanceChar.transform.SetParent(selectCharRoot);
                    instanceChar.transform.localPosition = Vector3.zero;
                    instanceChar.transform.localScale = Vector3.one;
                    NGUITools.SetLayer(instanceChar, this.selectCharRoot.gameObject.layer);
                }

                exp.gameObject.SetActive(true);
                lvLB.text = StringLocalUtil.LevelNMaxToString(chardata.lv, tabledata.lv_max);

                // 레벨인 경우 로직이 조금 다름
                float expVal = chardata.lv == tabledata.lv_max ? 1 : (float)chardata.exp / (float)MyData.Data.DataManager.Getmst_character_exp(tabledata.grade).exp;
                // At max level the bar is full; otherwise exp is divided by the exp in the grade's
                // table row. For example, exp 50 against 200 gives 0.25, and the label is built
                // from 25.
                exp.value = expVal;
                expLB.text = StringLocalUtil.PercentToString((int)(exp.value * 100));

                if (cachedTableData.skill1_id > 0)
                {
                    MyData.Data.mst_character_skill skillTB = MyData.Data.DataManager.Getmst_character_skill(cachedTableData.skill1_id);
                    // Only skill types below 2000 get the production display and the live timer.
                    if(skillTB.skill_type < 2000)
                    {
                        // 패시브 - 서버에서 내려주는 스킬임
                        skillInfoRoot.SetActive(true);

                        IsCalcSkillTime = true;

                        if(skillTB.goods_type == MyData.Data.eGoodsType.Gold)
                        {
                            skillSP.spriteName = "bg_production_gold";
                        }
                        else if(skillTB.goods_type == MyData.Data.eGoodsType.Heart)
                        {
                            skillSP.spriteName = "bg_production_heart";
                        }
                        else if(skillTB.goods_type == MyData.Data.eGoodsType.Item)
                        {
                            skillSP.spriteName = "bg_production_item";
                        }
                        else
                        {
                            // Goods types other than gold, heart or item fall back to the gold
                            // sprite.
                            skillSP.spriteName = "bg_production_gold";
                        }
                        skillCountLB.text = "+" + skillTB.goods_vol;

                        // skill1_endtime is compared with Time.time, the seconds since the game
                        // started. An end time of 3600 at Time.time 600.4 leaves 3000 seconds.
                        int passiveRemainTime = cachedCharData.skill1_endtime - (int)Time.time;
                        skillTimerLB.text = SaveLocalUtil.SecondToTimeStr(passiveRemainTime);
                    }
                }
            }
            instanceCharBase = instanceChar.GetComponent<GameCharacterBase>();
            // The bonus text is a title line followed by the info for this table row and character
            // data.
            bonusLB.text = StringLocalUtil.BouusTitle + "\n" + StringLocalUtil.BonusInfo(tabledata, cachedCharData);
            skillLB.text = StringLocalUtil.SkillInfo(tabledata, chardata);
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            // With no option data, the popup closes itself right after the base open logic.
            if (_optionBase == null)
            {
                Debug.Log("pop char info Popupdata is null");
                OnClickClose();
                return;
            }

            isShowTalk = false;
            talkEndTime = 0f;
            talkGO.SetActive(false);

            // A direct cast, so option data of another type throws here instead of becoming null.
            cachedPopupData = (popCharInfoData)_optionBase;
            InitPopup(cachedPopupData._tableData, cachedPopupData._charData);
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);

            // Cancelling stops the delayed ShowTalk from firing after the popup has closed.
            if (IsInvoking())
            {
                CancelInvoke();
            }
        }

        public void OnClickConfirm()
        {
            // Max means InitPopup has not chosen a kind, so the button only closes the popup.
            if (cachedBtnType == ConfirmBtnType.Max)
            {
                OnClickClose();
                return;
            }

            switch (cachedBtnType)
            {
                case ConfirmBtnType.Gacha:
                    // 닫고 
                    OnClickClose();

                    // 캐릭터 가챠창 열어주자.
                    OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_CharGacha);
                    break;
                case ConfirmBtnType.Ing:
                    OnClickClose();
                    break;
                case ConfirmBtnType.Use:
                    // Use asks the server to change the selected character; the click callback
                    // runs and the popup closes only after the response completes.
                    DelegateSet<cs_char_change_c> changeDelegate = DelegateSet<cs_char_change_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateCharacterChange);
                    changeDelegate.SetCompleteDel(() =>
                    {
                        if (cachedPopupData._clickDel != null)
                        {
                            cachedPopupData._clickDel();
                        }
                        OnClickClose();
                    });
                    WWWRequest.Requestchar_change(changeDelegate, cachedCharData.char_idx);
                    break;
                case ConfirmBtnType.Puzzle:
                    // Puzzle opens the puzzle sub UI and hands it the caller's close callback,
                    // without closing this popup.
                    OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharacterPuzzle, new CharacterPuzzleUIData(cachedPopupData._tableData.id))
                        .onClosed_ = cachedPopupData._onClosedPuzzlePopup;
                    break;
                case ConfirmBtnType.Character:
                    // Character opens the character main UI and runs the click callback without
                    // calling OnClickClose.
                    OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_Character);

                    if (cachedPopupData._clickDel != null)
                    {
                        cachedPopupData._clickDel();
                    }
                    break;
            }
        }

        public override void OnClickClose()
        {
            base.OnClickClose();
            // Besides the base close, the sub UI is also closed through the manager.
            OutGameUIManager.Instance.CloseSubUI();
        }

        public void OnClickChar()
        {
            // A click shows the bubble only if it is hidden, then plays a random sound and
            // animation when the spawned object has a GameCharacterBase.
            ShowTalk();

            if (instanceCharBase != null)
            {
                Util.SpineRandomSoundPlay(instanceCharBase);
                Util.SpineRandomAnimationPlay(instanceCharBase);
            }
        }
  
        private void ShowTalk()
        {
            // Calls made while the bubble is showing are ignored, so repeated clicks do not extend
            // its two seconds.
            if (!isShowTalk)
            {
                isShowTalk = true;
                talkGO.SetActive(true);
                talkEndTime = Time.time + 2f;
            }
        }

        void Update()
        {
            if (isShowTalk)
            {
                if (talkEndTime < Time.time)
                {
                    talkGO.SetActive(false);
                    isShowTalk = false;
                }
            }

            if (IsCalcSkillTime)
            {
                // Clamped so the timer stops at zero once the end time has passed, and never shows
                // more than skill1_endtime.
                int passiveRemainTime = Mathf.Clamp(cachedCharData.skill1_endtime - (int)Time.time, 0, cachedCharData.skill1_endtime);
                skillTimerLB.text = SaveLocalUtil.SecondToTimeStr(passiveRemainTime);
            }
        }
    }
}
