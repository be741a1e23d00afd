/*
 * Holds one character record from a SQLite master table as read-only properties. Values enter
 * either through the full constructor or, row by row, through OnSetData. GetInstance returns an
 * empty instance for a query to fill, and GetKey1Type reports the type of id, the single key of
 * this ASingleKeyData subclass. Every setter is private, so after the constructor or OnSetData has
 * run, no code outside this class can change a value.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class mst_character : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_character() { }

        /// <summary>
        /// Builds a complete record in memory without a query. Each argument is copied to the
        /// property of the same name, in declared order, with no checks, so a negative lv_max or a
        /// null char_name_id is stored exactly as given.
        /// </summary>
        public mst_character(
              int _id
            , int _ver
            , int _kind
            , int _grade
            , string _char_name_id
            , string _char_talk_id
            , float _bonus_percent
            , int _skill1_id
            , int _skill2_id
            , int _skill3_id
            , float _lv_up_add_percent
            , int _lv_up_add_skilltime
            , float _lv_up_add_skill_percent
            , int _lv_max
            , int _open
            , int _piece_kind
            , int _piece_vol
        )
        {
              id = _id;
              ver = _ver;
              kind = _kind;
              grade = _grade;
              char_name_id = _char_name_id;
              char_talk_id = _char_talk_id;
              bonus_percent = _bonus_percent;
              skill1_id = _skill1_id;
              skill2_id = _skill2_id;
              skill3_id = _skill3_id;
              lv_up_add_percent = _lv_up_add_percent;
              lv_up_add_skilltime = _lv_up_add_skilltime;
              lv_up_add_skill_percent = _lv_up_add_skill_percent;
              lv_max = _lv_max;
              open = _open;
              piece_kind = _piece_kind;
              piece_vol = _piece_vol;
        }

        /// <summary>
        /// Private setters mean only the constructors and OnSetData in this class can assign these.
        /// On an instance from the parameterless constructor, the ints stay 0 and the strings stay
        /// null until one of them runs.
        /// </summary>
        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          kind                                   { get; private set; }
        public int          grade                                  { get; private set; }
        public string       char_name_id                           { get; private set; }
        public string       char_talk_id                           { get; private set; }
        /// <summary>
        /// The float properties here and below come from double columns and are narrowed in
        /// OnSetData.
        /// </summary>
        public float        bonus_percent                          { get; private set; }
        public int          skill1_id                              { get; private set; }
        public int          skill2_id                              { get; private set; }
        public int          skill3_id                              { get; private set; }
        public float        lv_up_add_percent                      { get; private set; }
        public int          lv_up_add_skilltime                    { get; private set; }
        public float        lv_up_add_skill_percent                { get; private set; }
        public int          lv_max                                 { get; private set; }
        public int          open                                   { get; private set; }
        public int          piece_kind                             { get; private set; }
        public int          piece_vol                              { get; private set; }

        /// <summary>
        /// Copies one query row into the properties by column name, so each string must match a
        /// column of the queried table as spelled here. The assignments follow the constructor's
        /// order, so both paths fill the same set of properties.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              kind = _query.GetInteger("kind");
              grade = _query.GetInteger("grade");
              char_name_id = _query.GetString("char_name_id");
              char_talk_id = _query.GetString("char_talk_id");
              // Narrowing double to float keeps about seven significant digits. A stored
              // 12345678.9 becomes 12345679, while a value such as 1.5 converts exactly.
              bonus_percent = (float)_query.GetDouble("bonus_percent");
              skill1_id = _query.GetInteger("skill1_id");
              skill2_id = _query.GetInteger("skill2_id");
              skill3_id = _query.GetInteger("skill3_id");
              lv_up_add_percent = (float)_query.GetDouble("lv_up_add_percent");
              lv_up_add_skilltime = _query.GetInteger("lv_up_add_skilltime");
              lv_up_add_skill_percent = (float)_query.GetDouble("lv_up_add_skill_percent");
              lv_max = _query.GetInteger("lv_max");
              open = _query.GetInteger("open");
              piece_kind = _query.GetInteger("piece_kind");
              piece_vol = _query.GetInteger("piece_vol");
        }

    /// <summary>
    /// Factory that hands back an empty record typed as AData, so a caller can create one without
    /// naming this class and then fill it through OnSetData.
    /// </summary>
    public static AData GetInstance()
		{
			return new mst_character();
		}				

    /// <summary>
    /// Returns typeof(int) on any instance, even an unfilled one. An int property always has a
    /// value, so GetType does not depend on whether id is 0 or set.
    /// </summary>
    public override Type GetKey1Type()
		{
			return id.GetType();
		}
    
	}
}
