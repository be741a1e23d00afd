/*
 * Runs the character screen: a scrolling list with three tabs (owned characters, the open
 * catalogue, and puzzle characters) beside a panel showing the selected character's spine model
 * and stats. OnOpened updates the badge counts, rebuilds the catalogue and puzzle lists from the
 * master table, loads the selected character and opens the owned tab. Each list item calls
 * OnClickItem, which opens a puzzle view, collects a finished skill reward from the server, or
 * opens the info popup, whose confirm refreshes the list and the selection. Update plays a random
 * idle animation on the model every three seconds.
 */
namespace EveryPang.OutGame
{
    using EveryPang.Game;
    using MyData.Data;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class muCharacter : uOutGameMainUIBase
    {
        private int CalcTotalCount;
        /// <summary>
        /// Full master character array from the last RefreshTabData.
        /// </summary>
        private MyData.Data.mst_character[] cachedBookDatas;
        /// <summary>
        /// Idx of the character last shown; it stays 0 until the first load, so the first
        /// LoadSelectInfo plays no joy animation.
        /// </summary>
        private int cachedSelectCharIdx;
        public UnityEngine.GameObject charNewTag;
        public CharacterScrollView characterScrollViewControl;
        [SerializeField]
        private UIToggle bookTab_;
        /// <summary>
        /// Spawned model of the selected character, destroyed and replaced on each LoadSelectInfo.
        /// </summary>
        private GameCharacterBase instanceChar;
        [SerializeField]
        private UIToggle myTab_;
        /// <summary>
        /// Time.time at or after which Update plays the next random animation.
        /// </summary>
        private float nextAnimationTime;
        /// <summary>
        /// Open characters with a nonzero piece_kind, sorted for the puzzle tab.
        /// </summary>
        private List<mst_character> puzzleDatas = new List<mst_character>();
        [SerializeField]
        private UIToggle puzzleTab_;
        public UnityEngine.GameObject inviteCharacterCouponCountIcon;
        public UILabel inviteCharacterCouponCountLabel;
        public UILabel selectBonusLB;
        public UnityEngine.Transform selectCharRoot;
        public UIProgressBar selectExp;
        public UILabel selectExpLB;
        public UILabel selectLVLB;
        public UILabel selectNameLB;
        public UILabel selectSkillLB;
        public uStarControl selectStar;
        public UIScrollBar descScrollBar;
        /// <summary>
        /// Open characters sorted for the catalogue tab.
        /// </summary>
        private List<mst_character> sortBookDatas = new List<mst_character>();
        private int TotalCount;
        /// <summary>
        /// Current tab; it decides where ItemInit reads a row from and which branch OnClickItem
        /// takes.
        /// </summary>
        private TabType uiState = TabType.MY;

        public override eOutGameMainUIType GetUIType()
        {
            return eOutGameMainUIType.MU_Character;
        }

        /// <summary>
        /// Fills one list row; on the MY tab index points into the user's characterInfos list, and
        /// otherwise into sortBookDatas with no char_info.
        /// </summary>
        private void ItemInit(IListItem item, int index)
        {
            CharacterItem item2 = (CharacterItem) item;
            MyData.Data.mst_character mst = null;
            char_info _info = null;
            if (this.uiState == TabType.MY)
            {
                _info = UserInfoManager.Instance.UserInfo.characterInfo.characterInfos[index];
                // Falls back to table id 201101 when the resource manager reports no spine for the
                // owned character's midx.
                mst = ResourceManager.Instance.IsExitsCharacterSpine(_info.char_midx) ? MyData.Data.DataManager.Getmst_character(_info.char_midx) : MyData.Data.DataManager.Getmst_character(201101);
            }
            else
            {
                mst = this.sortBookDatas[index];
            }
            item2.SetData(mst, _info);
            item2.clickDel = new Action<IListItem>(this.OnClickItem);
        }

        /// <summary>
        /// Rebuilds the selection panel: falls back to 201101 when no spine exists, respawns the
        /// model under selectCharRoot, fills the name, grade, level, exp, bonus and skill labels,
        /// and resets the idle timer.
        /// </summary>
        private void LoadSelectInfo()
        {
            MyData.Data.mst_character character = ResourceManager.Instance.IsExitsCharacterSpine(UserInfoManager.Instance.SelectCharMIDX) ? MyData.Data.DataManager.Getmst_character(UserInfoManager.Instance.SelectCharMIDX) : MyData.Data.DataManager.Getmst_character(201101);
            // _info is dereferenced below without a null check, so the selected idx must be found
            // among the user's characters.
            char_info _info = UserInfoManager.Instance.SearchCharInfoFromIDX(UserInfoManager.Instance.SelectCharIDX);
            if (this.instanceChar != null)
            {
                // The old model is destroyed before the new one is spawned, so only one stays
                // under selectCharRoot.
                UnityEngine.Object.Destroy(this.instanceChar.gameObject);
            }
            GameObject obj2 = ResourceManager.Instance.InstantiateSpin(character.id, 0, "UI");
            obj2.transform.SetParent(this.selectCharRoot);
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            // Puts the spawned model and its children on selectCharRoot's layer.
            NGUITools.SetLayer(obj2, this.selectCharRoot.gameObject.layer);
            this.instanceChar = obj2.GetComponent<GameCharacterBase>();
            this.selectNameLB.text = StringLocalUtil.MIDXToName(UserInfoManager.Instance.SelectCharMIDX);
            this.selectStar.SetGrade(character.grade);
            this.selectLVLB.text = StringLocalUtil.LevelNMaxToString(_info.lv, character.lv_max);
            // At max level the bar is full; otherwise exp is divided by the grade's exp
            // requirement. Example: exp 30 with a requirement of 120 gives 0.25.
            float num = ((_info.lv == character.lv_max) ? 1f : (((float) _info.exp) / (float) MyData.Data.DataManager.Getmst_character_exp(character.grade).exp));
            this.selectExp.value = num;

            // Truncates, so 0.256 shows as 25.
            this.selectExpLB.text = StringLocalUtil.PercentToString((int) (this.selectExp.value * 100f));
            this.selectBonusLB.text = StringLocalUtil.BouusTitle + "\n" + StringLocalUtil.BonusInfo(character, _info);
            this.selectSkillLB.text = StringLocalUtil.SkillInfo(character, _info);
            // Joy plays only when the selection changed after an earlier load.
            if ((this.cachedSelectCharIdx > 0) && (this.cachedSelectCharIdx != UserInfoManager.Instance.SelectCharIDX))
            {
                this.instanceChar.PlayAnimation("joy", false);
            }
            this.cachedSelectCharIdx = UserInfoManager.Instance.SelectCharIDX;
            this.descScrollBar.value = 0f;
            // Delays the first random idle animation by three seconds after a reload.
            this.nextAnimationTime = Time.time + 3f;
        }

        /// <summary>
        /// Three cases: the puzzle tab opens the puzzle view; an owned character whose skill timer
        /// is active and complete collects its reward; anything else opens the info popup.
        /// </summary>
        private void OnClickItem(IListItem item)
        {
            CharacterItem citem = (CharacterItem) item;
            if (this.uiState == TabType.PUZZLE)
            {
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharacterPuzzle, new CharacterPuzzleUIData(citem.CharacterMIDX));
            }
            else if ((citem.CharData != null) && ((citem.CharData.skill1_time > -1) && citem.SkillComplete))
            {
                // On the reply, the row is harvested; when mail entries are returned, the reward
                // went to the mailbox and only a notice is shown, and otherwise goods and
                // characters are updated directly.
                DelegateSet<cs_char_skill_get_c> set = DelegateSet<cs_char_skill_get_c>.ErrorNDataDel(delegate (cs_char_skill_get_c data) {
                    citem.Harvest();
                    if ((data.mail_box_info != null) && (data.mail_box_info.Length > 0))
                    {
                        UserInfoManager.Instance.UserInfo.mailInfo.AddOrUpdateMailInfo(data.mail_box_info);
                        OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("reward_max_mail"));
                    }
                    else
                    {
                        if ((data.final_goods_info != null) && (data.final_goods_info.Length > 0))
                        {
                            UserInfoManager.Instance.UpdateGoods(data.final_goods_info);
                            OutGameUIManager.Instance.ItemGetPopUp(citem.TableSkillData, null, string.Empty, null);
                            // Next end time in whole seconds of Time.time: item_time is shortened
                            // by lv_up_add_skilltime per level above 1, then converted from
                            // minutes. Example: item_time 30, lv 3, add 5 gives (30 - 10) * 60 =
                            // 1200 seconds from now.
                            citem.CharData.skill1_endtime = ((int) Time.time) + ((citem.TableSkillData.item_time - ((citem.CharData.lv - 1) * citem.TableData.lv_up_add_skilltime)) * 60);
                        }
                        if ((data.char_info != null) && (data.char_info.Length > 0))
                        {
                            UserInfoManager.Instance.UpdateCharacterInfos(data.char_info);
                        }
                    }
                });
                WWWRequest.Requestchar_skill_get(set, citem.CharData.char_idx, null);
            }
            else
            {
                // Confirm refreshes the current tab and the selection panel and plays a random
                // voice; closing the popup updates the row's new mark.
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharInfo, new popCharInfo.popCharInfoData(citem.TableData, citem.CharData, delegate {
                    this.OnClickTab();
                    this.LoadSelectInfo();
                    if (this.instanceChar != null)
                    {
                        Util.SpineRandomSoundPlay(this.instanceChar);
                    }
                }, popCharInfo.ConfirmBtnType.Max, null)).onClosed_ = delegate {
                    citem.UpdateNewMark();
                };
            }
        }

        /// <summary>
        /// Acts only when the toggle reports true; it sets all three tabs explicitly and shows the
        /// catalogue list.
        /// </summary>
        public void OnClickBookList(bool state)
        {
            if (state)
            {
                this.myTab_.value = false;
                this.puzzleTab_.value = false;
                this.bookTab_.value = true;
                this.uiState = TabType.BOOK;
                this.characterScrollViewControl.SetCharacterData(this.sortBookDatas, new Action<IListItem>(this.OnClickItem));
            }
        }

        public void OnClickCharacterGacha()
        {
            OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_CharGacha, null);
        }

        public void OnClickMyList(bool state)
        {
            if (state)
            {
                this.myTab_.value = true;
                this.puzzleTab_.value = false;
                this.bookTab_.value = false;
                this.uiState = TabType.MY;
                // Sorts the user's list in place; ItemInit indexes that same list, so the sort
                // must finish before the scroll view is filled.
                if ((UserInfoManager.Instance != null) && (UserInfoManager.Instance.UserInfo.characterInfo.characterInfos != null))
                {
                    // Order is grade descending, then char_midx ascending, then lv ascending.
                    // Example: grade 5 before grade 3; two copies of one midx at lv 2 and lv 7
                    // keep that order.
                    UserInfoManager.Instance.UserInfo.characterInfo.characterInfos.Sort(new Comparison<char_info>((lhs, rhs) => {
                        int grade = DataManager.Getmst_character(lhs.char_midx).grade;
                        int num2 = DataManager.Getmst_character(rhs.char_midx).grade;
                        return (grade != num2) ? num2.CompareTo(grade) : (!(lhs.char_midx == rhs.char_midx) ? lhs.char_midx.CompareTo(rhs.char_midx) : lhs.lv.CompareTo(rhs.lv));
                    }));
                    this.characterScrollViewControl.SetCharacterData(UserInfoManager.Instance.UserInfo.characterInfo.characterInfos, new Action<IListItem>(this.OnClickItem));
                }
            }
        }

        /// <summary>
        /// Shows puzzleDatas, the open characters that have a piece kind.
        /// </summary>
        public void OnClickPuzzleList(bool state)
        {
            if (state)
            {
                this.myTab_.value = false;
                this.puzzleTab_.value = true;
                this.bookTab_.value = false;
                this.uiState = TabType.PUZZLE;
                this.characterScrollViewControl.SetCharacterPuzzleData(this.puzzleDatas, new Action<IListItem>(this.OnClickItem));
            }
        }

        /// <summary>
        /// Opens the info popup for the selected character with no confirm callback, using the same
        /// 201101 fallback as LoadSelectInfo.
        /// </summary>
        public void OnClickSelectedCharacter()
        {
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharInfo, new popCharInfo.popCharInfoData(ResourceManager.Instance.IsExitsCharacterSpine(UserInfoManager.Instance.SelectCharMIDX) ? MyData.Data.DataManager.Getmst_character(UserInfoManager.Instance.SelectCharMIDX) : MyData.Data.DataManager.Getmst_character(201101), UserInfoManager.Instance.SearchCharInfoFromIDX(UserInfoManager.Instance.SelectCharIDX), null, popCharInfo.ConfirmBtnType.Max, null));
        }

        /// <summary>
        /// Reloads the list for the current tab; any tab other than MY reloads the catalogue list.
        /// </summary>
        private void OnClickTab()
        {
            if (this.uiState == TabType.MY)
            {
                this.OnClickMyList(true);
            }
            else
            {
                this.OnClickBookList(true);
            }
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            // RefreshTabData runs before the tab opens because the catalogue list reads
            // sortBookDatas; uiState is forced to MY so the screen always opens on owned
            // characters.
            this.UpdateNewCharInfo();
            this.RefreshTabData();
            this.LoadSelectInfo();
            this.uiState = TabType.MY;
            this.OnClickTab();
        }

        /// <summary>
        /// Rebuilds both lists from the master table: only entries with nonzero open are kept, and
        /// those with nonzero piece_kind also enter the puzzle list.
        /// </summary>
        private void RefreshTabData()
        {
            this.cachedBookDatas = MyData.Data.DataManager.Getmst_characters();
            this.sortBookDatas.Clear();
            this.puzzleDatas.Clear();
            int index = 0;
            int num2 = this.cachedBookDatas.Length;
            while (index < num2)
            {
                if (this.cachedBookDatas[index].open != 0)
                {
                    this.sortBookDatas.Add(this.cachedBookDatas[index]);
                    if (this.cachedBookDatas[index].piece_kind != 0)
                    {
                        this.puzzleDatas.Add(this.cachedBookDatas[index]);
                    }
                }
                index++;
            }
            // Catalogue order is grade descending, then id ascending.
            this.sortBookDatas.Sort(new Comparison<mst_character>((lhs, rhs) => {
                int grade = lhs.grade;
                int num3 = rhs.grade;
                return (grade != num3) ? num3.CompareTo(grade) : lhs.id.CompareTo(rhs.id);
            }));
            // Puzzle order is piece_kind ascending, then grade descending, then id ascending.
            this.puzzleDatas.Sort(new Comparison<mst_character>((lhs, rhs) => {
                if (lhs.piece_kind != rhs.piece_kind)
                {
                    return lhs.piece_kind.CompareTo(rhs.piece_kind);
                }
                int grade = lhs.grade;
                int num3 = rhs.grade;
                return (grade != num3) ? num3.CompareTo(grade) : lhs.id.CompareTo(rhs.id);
            }));
            Debug.Log(this.puzzleDatas.Count);
        }

        /// <summary>
        /// Every three seconds, plays a random animation on the spawned model, once it exists.
        /// </summary>
        private void Update()
        {
            if ((this.nextAnimationTime <= Time.time) && (this.instanceChar != null))
            {
                this.nextAnimationTime = Time.time + 3f;
                Util.SpineRandomAnimationPlay(this.instanceChar);
            }
        }

        /// <summary>
        /// Shows the new-character tag and a badge with the combined normal and premium coupon
        /// count, hiding the badge at zero.
        /// </summary>
        public void UpdateNewCharInfo()
        {
            this.charNewTag.SetActive(UserInfoManager.Instance.UserInfo.characterInfo.IsNewCharInfo);
            int goodsCount = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.CouponNormal);
            int num2 = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.CouponPremium);
            // The sum is capped at 0x3e7 for display; for example, 5 plus 3 shows 8.
            int a = Mathf.Min(0x3e7, goodsCount + num2);
            if (a > 0)
            {
                this.inviteCharacterCouponCountIcon.SetActive(true);
                this.inviteCharacterCouponCountLabel.text = a.ToString();
            }
            else
            {
                this.inviteCharacterCouponCountIcon.SetActive(false);
            }
        }

        public TabType UiState
        {
            get
            {
                return this.uiState;
            }
        }

        /// <summary>
        /// Tab ids held in uiState.
        /// </summary>
        public enum TabType
        {
            MY = 1,
            BOOK = 2,
            PUZZLE = 3,
            Max = 4
        }
    }
}
