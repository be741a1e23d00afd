/*
 * Maps one language row from a SQLite master table to read-only properties. It is keyed first by
 * the int id and second by the string system_language_code, and filled by the full constructor or
 * OnSetData.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class language : ADoubleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public language() { }

        public language(
              int _id
            , int _ver
            , string _language_code
            , string _system_language_code
        )
        {
              id = _id;
              ver = _ver;
              language_code = _language_code;
              system_language_code = _system_language_code;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public string       language_code                          { get; private set; }
        public string       system_language_code                   { get; private set; }

        /// <summary>
        /// Reads the two ints and two strings by column name.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              language_code = _query.GetString("language_code");
              system_language_code = _query.GetString("system_language_code");
        }
    public static AData GetInstance()
		{
			return new language();
		}				
    public override Type GetKey1Type()
		{
			return id.GetType();
		}
    /// <summary>
    /// Unlike the int keys, this calls GetType on a string, so system_language_code must be
    /// non-null when it runs. On an instance from the parameterless constructor it is still null
    /// and the call throws NullReferenceException. Once OnSetData or the full constructor has set a
    /// non-null value, it returns typeof(string).
    /// </summary>
    public override Type GetKey2Type()
		{
			return system_language_code.GetType();
		}
	}
}
