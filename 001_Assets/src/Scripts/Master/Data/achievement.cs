/*
 * Represents one achievement row from a SQLite master table as read-only properties, filled
 * through the full constructor or OnSetData. id is the single key whose type GetKey1Type reports;
 * achieve_id and google_ID are separate string columns, not keys.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class achievement : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public achievement() { }

        public achievement(
              int _id
            , int _ver
            , int _kind
            , string _achieve_id
            , int _goal_val1
            , int _goal_val2
            , string _google_ID
        )
        {
              id = _id;
              ver = _ver;
              kind = _kind;
              achieve_id = _achieve_id;
              goal_val1 = _goal_val1;
              goal_val2 = _goal_val2;
              google_ID = _google_ID;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          kind                                   { get; private set; }
        public string       achieve_id                             { get; private set; }
        /// <summary>
        /// goal_val1 and goal_val2 are stored as read. This class neither compares them nor
        /// requires either to be nonzero.
        /// </summary>
        public int          goal_val1                              { get; private set; }
        public int          goal_val2                              { get; private set; }
        /// <summary>
        /// google_ID keeps its capital letters because OnSetData uses the same spelling as the
        /// column name.
        /// </summary>
        public string       google_ID                              { get; private set; }

        /// <summary>
        /// Reads each column by name; the two string columns use GetString and the rest GetInteger.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              kind = _query.GetInteger("kind");
              achieve_id = _query.GetString("achieve_id");
              goal_val1 = _query.GetInteger("goal_val1");
              goal_val2 = _query.GetInteger("goal_val2");
              google_ID = _query.GetString("google_ID");
        }

    public static AData GetInstance()
		{
			return new achievement();
		}				

    public override Type GetKey1Type()
		{
			// Reports typeof(int) on every instance, since id is an int.
			return id.GetType();
		}
    
	}
}
