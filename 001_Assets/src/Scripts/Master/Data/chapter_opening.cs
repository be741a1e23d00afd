/*
 * Exposes one chapter opening row from a SQLite master table as read-only properties, filled by
 * the full constructor or OnSetData. It is an ADoubleKeyData with id as the first key and chapter
 * as the second, both int, so GetKey1Type and GetKey2Type return typeof(int). GetInstance provides
 * an empty instance for a query to fill, with ints at 0 and strings null until then.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class chapter_opening : ADoubleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public chapter_opening() { }

        public chapter_opening(
              int _id
            , int _ver
            , int _chapter
            , int _char_num
            , int _char1
            , string _char1_face
            , int _char2
            , string _char2_face
            , int _dialogue_char
            , string _dialogue_string
        )
        {
              id = _id;
              ver = _ver;
              chapter = _chapter;
              char_num = _char_num;
              char1 = _char1;
              char1_face = _char1_face;
              char2 = _char2;
              char2_face = _char2_face;
              dialogue_char = _dialogue_char;
              dialogue_string = _dialogue_string;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          chapter                                { get; private set; }
        /// <summary>
        /// char_num is stored independently of char1 and char2. Nothing here checks that it agrees
        /// with how many character columns hold values.
        /// </summary>
        public int          char_num                               { get; private set; }
        public int          char1                                  { get; private set; }
        /// <summary>
        /// The face columns are strings read with GetString, paired by position with char1 and
        /// char2.
        /// </summary>
        public string       char1_face                             { get; private set; }
        public int          char2                                  { get; private set; }
        public string       char2_face                             { get; private set; }
        /// <summary>
        /// dialogue_char is a plain int. This class does not require it to equal char1 or char2.
        /// </summary>
        public int          dialogue_char                          { get; private set; }
        public string       dialogue_string                        { get; private set; }

        /// <summary>
        /// Reads every column by name in the same order as the constructor. Three of the columns
        /// are strings and the rest are ints.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              chapter = _query.GetInteger("chapter");
              char_num = _query.GetInteger("char_num");
              char1 = _query.GetInteger("char1");
              char1_face = _query.GetString("char1_face");
              char2 = _query.GetInteger("char2");
              char2_face = _query.GetString("char2_face");
              dialogue_char = _query.GetInteger("dialogue_char");
              dialogue_string = _query.GetString("dialogue_string");
        }

    public static AData GetInstance()
		{
			return new chapter_opening();
		}				

    public override Type GetKey1Type()
		{
			return id.GetType();
		}

    public override Type GetKey2Type()
		{
			return chapter.GetType();
		}
    
	}
}
