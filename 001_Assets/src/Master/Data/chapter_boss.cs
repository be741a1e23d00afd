/*
 * Maps one chapter row of a SQLite master table to three read-only properties, filled by the full
 * constructor or by OnSetData. chapter, not an id column, is the single key whose type GetKey1Type
 * reports.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class chapter_boss : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public chapter_boss() { }

        public chapter_boss(
              int _chapter
            , int _ver
            , string _boss_resource_name
        )
        {
              chapter = _chapter;
              ver = _ver;
              boss_resource_name = _boss_resource_name;
        }

        public int		    chapter							       { get; private set; }
        public int		    ver								       { get; private set; }
        public string       boss_resource_name                     { get; private set; }

        /// <summary>
        /// Reads the row by column name; each literal must match the table's column spelling.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              chapter = _query.GetInteger("chapter");
              ver = _query.GetInteger("ver");
              boss_resource_name = _query.GetString("boss_resource_name");
        }

    public static AData GetInstance()
		{
			return new chapter_boss();
		}				

    /// <summary>
    /// Reports int whatever value chapter holds, including 0 on an unfilled instance.
    /// </summary>
    public override Type GetKey1Type()
		{
			return chapter.GetType();
		}
    
	}
}
