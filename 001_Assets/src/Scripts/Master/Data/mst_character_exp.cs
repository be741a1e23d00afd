/*
 * Maps one character experience row from a SQLite master table to read-only id, ver, grade and exp
 * values. These are set by the full constructor or OnSetData, with id as the single key.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class mst_character_exp : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_character_exp() { }

        public mst_character_exp(
              int _id
            , int _ver
            , int _grade
            , int _exp
        )
        {
              id = _id;
              ver = _ver;
              grade = _grade;
              exp = _exp;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          grade                                  { get; private set; }
        /// <summary>
        /// exp is an int as read, so it holds at most 2,147,483,647.
        /// </summary>
        public int          exp                                    { get; private set; }

        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              grade = _query.GetInteger("grade");
              exp = _query.GetInteger("exp");
        }

    public static AData GetInstance()
		{
			return new mst_character_exp();
		}				

    public override Type GetKey1Type()
		{
			// Reports typeof(int) on any instance.
			return id.GetType();
		}
    
	}
}
