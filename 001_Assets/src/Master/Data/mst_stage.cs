/*
 * Carries one stage row from a SQLite master table as read-only properties, filled by the full
 * constructor or by OnSetData. As an ADoubleKeyData subclass it reports two key types: stage_index
 * first and chapter_index second, both int. The remaining columns are plain ints, except
 * stage_kind, which is cast from an integer to eStageKind. GetInstance returns an empty instance
 * whose properties stay at zero until assigned.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class mst_stage : ADoubleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_stage() { }

        /// <summary>
        /// Copies the arguments one-to-one with no checks. Mixed casing such as Special_check
        /// follows the column names read in OnSetData.
        /// </summary>
        public mst_stage(
              int _stage_index
            , int _ver
            , int _chapter_index
            , eStageKind _stage_kind
            , int _tutorial_id
            , int _hard_check
            , int _smart_balance
            , int _sweet_spot
            , int _Special_check
            , int _Special_Probability
            , int _Lion_Item
            , int _Bomb_Item
            , int _Special_character
        )
        {
              stage_index = _stage_index;
              ver = _ver;
              chapter_index = _chapter_index;
              stage_kind = _stage_kind;
              tutorial_id = _tutorial_id;
              hard_check = _hard_check;
              smart_balance = _smart_balance;
              sweet_spot = _sweet_spot;
              Special_check = _Special_check;
              Special_Probability = _Special_Probability;
              Lion_Item = _Lion_Item;
              Bomb_Item = _Bomb_Item;
              Special_character = _Special_character;
        }

        public int          stage_index                       { get; private set; }
        public int          ver                               { get; private set; }
        public int          chapter_index                     { get; private set; }
        public eStageKind   stage_kind                        { get; private set; }
        public int          tutorial_id                       { get; private set; }
        public int          hard_check                        { get; private set; }
        public int          smart_balance                     { get; private set; }
        public int          sweet_spot                        { get; private set; }
        /// <summary>
        /// These capitalised names only look like the column strings. OnSetData reads by the string
        /// literal, so renaming a property here keeps the mapping, but editing the literal changes
        /// which column is read.
        /// </summary>
        public int          Special_check                     { get; private set; }
        public int          Special_Probability               { get; private set; }
        public int          Lion_Item                         { get; private set; }
        public int          Bomb_Item                         { get; private set; }
        public int          Special_character                 { get; private set; }

        /// <summary>
        /// Fills every property from the current row by column name, in the same order as the
        /// constructor.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              stage_index = _query.GetInteger("stage_index");
              ver = _query.GetInteger("ver");
              chapter_index = _query.GetInteger("chapter_index");
              // stage_kind arrives as an integer. The enum cast keeps a number with no named
              // member instead of rejecting it.
              stage_kind = (eStageKind)_query.GetInteger("stage_kind");
              tutorial_id = _query.GetInteger("tutorial_id");
              hard_check = _query.GetInteger("hard_check");
              smart_balance = _query.GetInteger("smart_balance");
              sweet_spot = _query.GetInteger("sweet_spot");
              Special_check = _query.GetInteger("Special_check");
              Special_Probability = _query.GetInteger("Special_Probability");
              Lion_Item = _query.GetInteger("Lion_Item");
              Bomb_Item = _query.GetInteger("Bomb_Item");
              Special_character = _query.GetInteger("Special_character");
        }

    public static AData GetInstance()
		{
			return new mst_stage();
		}				

    /// <summary>
    /// First key is stage_index. Being an int, it makes this return typeof(int) on any instance.
    /// </summary>
    public override Type GetKey1Type()
		{
			return stage_index.GetType();
		}

    /// <summary>
    /// Second key is chapter_index, also an int, which the constructor and OnSetData fill like any
    /// other column.
    /// </summary>
    public override Type GetKey2Type()
		{
			return chapter_index.GetType();
		}
    
	}
}
