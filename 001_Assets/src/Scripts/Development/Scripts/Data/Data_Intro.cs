/*
 * One row of the intro string table, whose id, ver and str are filled by OnSetData from the query
 * columns of the same names. GetInstance supplies empty rows for loading, and GetKey1Type reads
 * the key type from id, so id must be set first.
 */
namespace MyData.Data
{
	using MyData.Data;
	using System;

	public  class string_table_Intro : ASingleKeyData
	{
		public string_table_Intro()
		{
		}
			
		public string_table_Intro(string id,int ver,string str)
		{
			this.id = id;
			this.ver = ver;
			this.str = str;
		}
		
		public string id { get; private set; }
		public int ver { get; private set; }
		public string str { get; private set; }

		protected override void OnSetData(SQLiteQuery _query)
		{
			id = _query.GetString("id");
			ver = _query.GetInteger("ver");
			str = _query.GetString("str");
		}
		
		public static AData GetInstance()
		{
			return new string_table_Intro();
		}
		
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
