/*
 * One single-key string table row. OnSetData copies the id, ver and en columns from a SQLite
 * query, and GetInstance returns an empty row to fill.
 */
namespace MyData.Data
{
	public class string_table_EN : ASingleKeyData
	{
		//------- public member
		public string_table_EN() {}
		public string_table_EN( string id, int ver, string en )
		{
			this.id=id;
			this.ver=ver;
			this.en=en;
		}
		public string	id{get;private set;} //문자열 고유 ID
		public int	ver{get;private set;} //사용된 문서 버전
		public string	en{get;private set;} // 원문 (영어)
		protected override void OnSetData( SQLiteQuery _query )
		{
			id	= _query.GetString( "id" );
			ver	= _query.GetInteger( "ver" );
			en	= _query.GetString( "en" );
		}
		public static AData GetInstance()
		{
			return new string_table_EN();
		}
		/// <summary>
		/// Needs id to be set, because the type comes from the id instance itself.
		/// </summary>
		public override System.Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
