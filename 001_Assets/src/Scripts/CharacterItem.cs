/*
 * Draws one character card in a scrolling list, in one of four modes: a catalogue entry from the
 * master table, an owned character, an owned character without the harvest gauge, or a set of
 * collected pieces shown as a puzzle. Each SetData overload first calls ResetItem to clear the
 * data and hide the optional widgets, then fills in the background, image tint, stars and labels.
 * For owned characters whose first skill has a skill_type below 2000, it starts a harvest gauge.
 * Update turns SkillEndTime and SkillMaxTime into a 0..1 SkillFactor every frame, and Harvest
 * restarts the timer once the factor reaches 1, writing the new times back into the shared user
 * character info. Clicks go out through clickDel.
 */
using System;
using MyData.Data;

using UnityEngine;

namespace EveryPang.OutGame
{
    public class CharacterItem : MonoBehaviour, IListItem
    {
        #region Front Variable
        /// <summary>
        /// OnClickItem invokes this with the item itself, and a null value means clicks do nothing;
        /// CharacterItemSet assigns the same delegate to every cell in a row.
        /// </summary>
        public System.Action<IListItem> clickDel { get; set; }

        public mst_character TableData { get; private set; }
        public char_info CharData { get; private set; }
        public mst_character_skill TableSkillData { get; private set; }
        public char_piece PieceData { get; private set; }
        /// <summary>
        /// ResetItem does not clear this, so after an early return for null table data it still
        /// holds the previous card's master id.
        /// </summary>
        public int CharacterMIDX { get; private set; }
        /// <summary>
        /// ResetItem sets this to -1; only the owned-character overloads set a real index.
        /// </summary>
        public int CharacterIDX { get; private set; }

        /// <summary>
        /// This is true only after Update has clamped the remaining time to zero, which gives a
        /// factor of exactly 1. ResetItem sets SkillFactor to 0, so a card with no gauge never
        /// reports completion.
        /// </summary>
        public bool SkillComplete
        {
            get
            {
                return SkillFactor == 1;
            }
        }

        public UILabel nameLB;  //미보유 카드의 제목
        public UILabel lvLB;
        public GameObject newGO;
        public GameObject selectGO;
        public GameObject specialGO;
        public uStarControl starControl;    //등급표시
        public UITexture charImg;
        public UISprite bgSP;

        public UIProgressBar skill;
        public GameObject skillEndAnimator;
        public uSpriteAnimationDelay fxSkillEnd;

        /// <summary>
        /// 조각일때 조립하는 UI관련
        /// </summary>
        public uPuzzleSet puzzleSet;
        public GameObject puzzleComple;

        public UIDragScrollView dragview;
        public UIDragScrollView DragScrollView { get { return dragview; } }

        private GameObject mGameObject;
        /// <summary>
        /// The getter reads gameObject once, on first access, and returns the cached reference
        /// after that.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (mGameObject == null)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }

        #endregion

        /// <summary>
        /// Reevaluates the new badge for an owned card; it returns early for catalogue and piece
        /// cards, where CharData is null.
        /// </summary>
        public void UpdateNewMark()
        {
            if (CharData == null)
                return;
            newGO.SetActive(UserInfoManager.Instance.UserInfo.characterInfo.CheckNewCharInfo(CharData.char_idx));
        }

        /// <summary>
        /// Catalogue mode: ownership is looked up by master id. A card that is not owned gets the
        /// card2 background and an image tinted to about 0.145 per channel (37/255). An owned card
        /// gets card1 and a white tint. The level label stays hidden from ResetItem.
        /// </summary>
        public void SetData(mst_character tabledata)
        {
            ResetItem();

            this.TableData = tabledata;

            // With no table row, the card stays in its reset state with the image hidden.
            if (this.TableData == null)
            {
                Debug.Log("Not MSTTable Info is Null");
                return;
            }

            this.CharacterMIDX = TableData.id;

            charImg.gameObject.SetActive(true);
            charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(tabledata.id);

            if (UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromMIdx(TableData.id) == null)
            {
                bgSP.spriteName = "bg_character_card2";
                charImg.color = new Color(37f / 255f, 37f / 255f, 37f / 255f);
            }
            else
            {
                bgSP.spriteName = "bg_character_card1";
                charImg.color = Color.white;
            }

            starControl.SetGrade(TableData.grade);
            nameLB.gameObject.SetActive(true);
            nameLB.text = StringLocalUtil.MIDXToName(tabledata.id);
        }

        /// <summary>
        /// 보유하고있는 캐릭터 목록을 세팅해준다.
        /// </summary>
        /// <param name="tabledata">캐릭터테이블 데이터</param>
        /// <param name="chardata">보유하고있는 캐릭터 데이터</param>
        public void SetData(mst_character tabledata, char_info chardata)
        {
            ResetItem();

            this.TableData = tabledata;
            this.CharData = chardata;

            // When no table row is passed, TableData falls back to the row for master id 201101.
            // The later branches test the tabledata parameter, not TableData, so they still take
            // the no-row path: stars hidden and the "new_character" name.
            if (this.TableData == null)
            {
                this.TableData = DataManager.Getmst_character(201101);  //기본값
                if (this.TableData == null)
                {
                    Debug.Log("Not MSTTable Info is Null");
                    return;
                }
            }

            this.CharacterMIDX = TableData.id;
            // chardata is dereferenced here with no check, so this overload needs a non-null
            // char_info.
            this.CharacterIDX = chardata.char_idx;


            charImg.gameObject.SetActive(true);

            // This branches on whether the user's character list holds this char_idx. Only listed
            // characters get the new badge, the selection marker and the harvest gauge; characters
            // that are not listed show only the level and the image.
            if (UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(chardata.char_idx) != null)
            {
                newGO.SetActive(UserInfoManager.Instance.UserInfo.characterInfo.CheckNewCharInfo(chardata.char_idx));

                bgSP.spriteName = "bg_character_card1";

                CharacterIDX = CharData.char_idx;
                lvLB.gameObject.SetActive(true);
                lvLB.text = StringLocalUtil.LevelToString(CharData.lv);

                // The selection marker shows only on the card whose index equals the user's
                // currently selected character index.
                selectGO.SetActive(CharData.char_idx == UserInfoManager.Instance.SelectCharIDX);

                // The gauge is armed only when a table row was passed, skill1_id is positive and
                // the skill's type is below 2000. Any other case leaves SkillEndTime at -1, so
                // Update ignores the card.
                if (tabledata != null && tabledata.skill1_id > 0)
                {
                    TableSkillData = DataManager.Getmst_character_skill(tabledata.skill1_id);
                    if (TableSkillData.skill_type < 2000)
                    {
                        if (TableSkillData.goods_type == eGoodsType.Heart)
                        {
                            ((UISprite)skill.foregroundWidget).spriteName = "bar_gauge_harvesting_heart";
                            ((UISprite)skill.backgroundWidget).spriteName = "bg_gauge_harvesting_heart";
                            fxSkillEnd.namePrefix = "heart";

                            skill.gameObject.SetActive(true);
                            // Setting SkillEndTime to something other than -1 is what turns on the
                            // per-frame gauge update.
                            SkillEndTime = chardata.skill1_endtime;
                            // The skill's item_time is scaled by 60 into seconds, so an item_time
                            // of 30 gives a gauge length of 1800.
                            SkillMaxTime = DataManager.Getmst_character_skill(TableData.skill1_id).item_time * 60f;
                        }
                        else if (TableSkillData.goods_type == eGoodsType.Gold)
                        {
                            ((UISprite)skill.foregroundWidget).spriteName = "bar_gauge_harvesting";
                            ((UISprite)skill.backgroundWidget).spriteName = "bg_gauge_harvesting";
                            fxSkillEnd.namePrefix = "coin";

                            skill.gameObject.SetActive(true);
                            SkillEndTime = chardata.skill1_endtime;
                            SkillMaxTime = DataManager.Getmst_character_skill(TableData.skill1_id).item_time * 60f;
                        }
                        else if (TableSkillData.goods_type == eGoodsType.Item)
                        {
                            ((UISprite)skill.foregroundWidget).spriteName = "bar_gauge_harvesting_item";
                            ((UISprite)skill.backgroundWidget).spriteName = "bg_gauge_harvesting_item";
                            fxSkillEnd.namePrefix = "item";

                            skill.gameObject.SetActive(true);
                            SkillEndTime = chardata.skill1_endtime;
                            SkillMaxTime = DataManager.Getmst_character_skill(TableData.skill1_id).item_time * 60f;
                        }
                        else
                        {
                            ((UISprite)skill.foregroundWidget).spriteName = "bar_gauge_harvesting";
                            ((UISprite)skill.backgroundWidget).spriteName = "bg_gauge_harvesting";
                            fxSkillEnd.namePrefix = "coin";

                            skill.gameObject.SetActive(true);
                            SkillEndTime = chardata.skill1_endtime;
                            SkillMaxTime = DataManager.Getmst_character_skill(TableData.skill1_id).item_time * 60f;
                        }

                    }
                }
                charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(TableData.id);
                charImg.color = Color.white;
            }
            else
            {
                // For a character missing from the user's list, the level still shows, but there
                // is no badge, no selection marker and no gauge. The image uses the table id when
                // a row was passed and master id 201101 otherwise.
                bgSP.spriteName = "bg_character_card1";

                lvLB.gameObject.SetActive(true);
                lvLB.text = StringLocalUtil.LevelToString(CharData.lv);

                if (tabledata != null)
                {
                    charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(tabledata.id);
                }
                else
                {
                    charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(201101);
                }
                charImg.color = Color.white;
            }

            // Stars and the localized name appear only when a table row was passed. Without one,
            // the stars are hidden and the generic "new_character" string is used.
            if (tabledata != null)
            {
                starControl.gameObject.SetActive(true);
                starControl.SetGrade(TableData.grade);
                nameLB.text = StringLocalUtil.MIDXToName(tabledata.id);
            }
            else
            {
                starControl.gameObject.SetActive(false);
                nameLB.text = StringLocalUtil.GetStrTable("new_character");
            }
            nameLB.gameObject.SetActive(true);
        }

        /// <summary>
        /// 프로듀스가 안되버린 캐릭터가 액자로 나가야될때
        /// </summary>
        /// <param name="tabledata"></param>
        /// <param name="chardata"></param>
        public void SetDataNoProduce(mst_character tabledata, char_info chardata)
        {
            // Follows the owned-character overload step by step but never sets up the gauge.
            // SkillEndTime therefore stays at -1 from ResetItem, and the gauge stays hidden.
            ResetItem();

            this.TableData = tabledata;
            this.CharData = chardata;

            if (this.TableData == null)
            {
                this.TableData = DataManager.Getmst_character(201101);  //기본값
                if (this.TableData == null)
                {
                    Debug.Log("Not MSTTable Info is Null");
                    return;
                }
            }

            this.CharacterMIDX = TableData.id;
            this.CharacterIDX = chardata.char_idx;


            charImg.gameObject.SetActive(true);

            if (UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx(chardata.char_idx) != null)
            {
                newGO.SetActive(UserInfoManager.Instance.UserInfo.characterInfo.CheckNewCharInfo(chardata.char_idx));

                bgSP.spriteName = "bg_character_card1";

                CharacterIDX = CharData.char_idx;
                lvLB.gameObject.SetActive(true);
                lvLB.text = StringLocalUtil.LevelToString(CharData.lv);
                selectGO.SetActive(CharData.char_idx == UserInfoManager.Instance.SelectCharIDX);

                charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(TableData.id);
                charImg.color = Color.white;
            }
            else
            {
                bgSP.spriteName = "bg_character_card1";

                lvLB.gameObject.SetActive(true);
                lvLB.text = StringLocalUtil.LevelToString(CharData.lv);

                if (tabledata != null)
                {
                    charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(tabledata.id);
                }
                else
                {
                    charImg.mainTexture = ResourceManager.Instance.LoadCharacterCard(201101);
                }
                charImg.color = Color.white;
            }

            if (tabledata != null)
            {
                starControl.gameObject.SetActive(true);
                starControl.SetGrade(TableData.grade);
                nameLB.text = StringLocalUtil.MIDXToName(tabledata.id);
            }
            else
            {
                starControl.gameObject.SetActive(false);
                nameLB.text = StringLocalUtil.GetStrTable("new_character");
            }
            nameLB.gameObject.SetActive(true);
        }



        /// <summary>
        /// 미보유 캐릭터의 조각을 보여준다.
        /// </summary>
        /// <param name="tabledata"></param>
        /// <param name="piecedata"></param>
        public void SetData(mst_character tabledata, char_piece piecedata)
        {
            // Piece mode: the card3 background and the puzzle set are loaded by master id, then
            // filled from the piece data. The special marker shows only when piece_kind is 2.
            ResetItem();

            this.TableData = tabledata;
            this.PieceData = piecedata;

            if (this.TableData == null)
            {
                Debug.Log("Not MSTTable Info is Null");
                return;
            }

            this.CharacterMIDX = TableData.id;

            bgSP.spriteName = "bg_character_card3";

            puzzleSet.gameObject.SetActive(true);
            puzzleSet.LoadPuzzle(this.CharacterMIDX);
            puzzleSet.UpdateIndexer(PieceData);

            starControl.SetGrade(TableData.grade);
            nameLB.gameObject.SetActive(true);
            nameLB.text = StringLocalUtil.MIDXToName(tabledata.id);

            specialGO.SetActive(tabledata.piece_kind == 2);

            int pieceCount = 0;
            // A null piece record or an empty piece string counts as zero pieces.
            if (piecedata != null && !string.IsNullOrEmpty(piecedata.piece))
            {
                // Counts every character other than '0', so "10110" becomes "111" and gives 3
                // pieces.
                pieceCount = piecedata.piece.Replace("0", string.Empty).Length;
            }

            // A full set shows the completion marker. Otherwise the level label is reused for the
            // count out of piece_vol, for example 3 of 5.
            if (pieceCount == tabledata.piece_vol)
            {
                puzzleComple.SetActive(true);

            }
            else
            {
                lvLB.gameObject.SetActive(true);
                lvLB.text = StringLocalUtil.CountNMaxToString(pieceCount, tabledata.piece_vol);

            }
        }



        /// <summary>
        /// Returns the cell to a blank state between uses, since list cells are reused. A
        /// SkillEndTime of -1 stops Update from driving the gauge. The null checks let prefabs
        /// leave out the special, effect, puzzle and completion objects; every other widget
        /// reference is required.
        /// </summary>
        private void ResetItem()
        {
            TableData = null;
            CharData = null;
            PieceData = null;

            SkillFactor = 0;
            SkillEndTime = -1;
            CharacterIDX = -1;

            lvLB.gameObject.SetActive(false);
            selectGO.SetActive(false);
            newGO.SetActive(false);
            if (specialGO != null) specialGO.SetActive(false);

            if (fxSkillEnd != null) fxSkillEnd.gameObject.SetActive(false);
            skill.gameObject.SetActive(false);
            charImg.gameObject.SetActive(false);
            if (puzzleSet != null)
                puzzleSet.gameObject.SetActive(false);

            skillEndAnimator.SetActive(false);
            if (puzzleComple != null)
                puzzleComple.SetActive(false);
        }


        /// <summary>
        /// 클릭 시 데이터와 별개로 넘어오는 귀찮다 그냥 클릭하면 얘가 넘어옴.
        /// </summary>
        public void OnClickItem()
        {
            if (clickDel != null)
                clickDel(this);
        }



        #region Game Money 수확 Logic, 시간 흐름에 따른 모습을 보여준다.

        /// <summary>
        /// SkillMaxTime is the gauge length in seconds and SkillFactor is the fill from 0 to 1.
        /// </summary>
        [SerializeField]
        private float SkillMaxTime, SkillFactor;
        /// <summary>
        /// SkillEndTime is the Time.time value at which the gauge becomes full; -1 means no gauge
        /// is running.
        /// </summary>
        [SerializeField]
        private float SkillEndTime = -1;


        /// <summary>
        /// Does nothing unless the gauge is full. Otherwise it restarts the timer from now, stores
        /// the new end and length in CharData as integers, and pushes CharData into the user's
        /// character info. It then brings the name label back and hides the end animation and
        /// effect.
        /// </summary>
        public void Harvest()
        {
            if (SkillComplete)
            {
                SkillFactor = 0f;
                SkillEndTime = Time.time + SkillMaxTime;
                CharData.skill1_endtime = (int)SkillEndTime;
                CharData.skill1_time = (int)SkillMaxTime;

                UserInfoManager.Instance.UserInfo.characterInfo.AddOrUpdateCharacterInfo(new char_info[] { CharData });

                nameLB.gameObject.SetActive(true);
                skillEndAnimator.SetActive(false);

                fxSkillEnd.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Example: with SkillMaxTime 1800 and SkillEndTime at now plus 600, the remaining time is
        /// 600 and the elapsed time is 1200, so the gauge shows 1200/1800, about 0.67. Once the
        /// remaining time is zero or below, the factor is exactly 1.
        /// </summary>
        void Update()
        {

            if (SkillEndTime != -1)
            {
                float leftTime = SkillEndTime - Time.time;
                if (leftTime < 0)
                    leftTime = 0f;

                leftTime = SkillMaxTime - leftTime; //남은시간의 반전

                float tempSkillFactor = leftTime / SkillMaxTime;

                // Only the frame on which the factor first changes to 1 swaps the name label for
                // the end animation, so Harvest's restore holds until the gauge fills again.
                if (tempSkillFactor != SkillFactor && tempSkillFactor == 1f)
                {
                    nameLB.gameObject.SetActive(false);
                    skillEndAnimator.SetActive(true);
                    fxSkillEnd.gameObject.SetActive(true);
                }

                SkillFactor = tempSkillFactor;

                // The effect is recomputed every frame, so it stays visible exactly while the
                // gauge is full.
                if (fxSkillEnd != null)
                    fxSkillEnd.gameObject.SetActive(SkillFactor == 1f);

                skill.value = SkillFactor;
            }
        }
        #endregion
    }
}
