/*
 * Holds one build grade row from a SQLite master table, with id and grade as its two keys, both
 * reported as int. Properties are read-only outside this class and are filled by the full
 * constructor or OnSetData.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class build_grade : ADoubleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public build_grade() { }

        public build_grade(
              int _id
            , int _ver
            , int _grade
            , int _grade_img
        )
        {
              id = _id;
              ver = _ver;
              grade = _grade;
              grade_img = _grade_img;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          grade                                  { get; private set; }
        public int          grade_img                              { get; private set; }

        /// <summary>
        /// Reads the four columns by name, matching the constructor's order.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              grade = _query.GetInteger("grade");
              grade_img = _query.GetInteger("grade_img");
        }
    public static AData GetInstance()
		{
			return new build_grade();
		}				
    public override Type GetKey1Type()
		{
			return id.GetType();
		}
    /// <summary>
    /// grade serves both as a stored value and as the second key. Its reported type is int on any
    /// instance, filled or not.
    /// </summary>
    public override Type GetKey2Type()
		{
			return grade.GetType();
		}
	}
}
