/*
 * One single-key string table row. OnSetData copies the id, ver and jp columns from a SQLite
 * query, and GetInstance returns an empty row to fill.
 */
namespace MyData.Data
{
	public class string_table_JP : ASingleKeyData
	{
		//------- public member
		public string_table_JP() {}
		public string_table_JP( string id, int ver, string jp )
		{
			this.id=id;
			this.ver=ver;
			this.jp=jp;
		}
		public string	id{get;private set;} //문자열 고유 ID
		public int	ver{get;private set;} //사용된 문서 버전
		public string	jp{get;private set;} // 원문 (일본)
		protected override void OnSetData( SQLiteQuery _query )
		{
			id	= _query.GetString( "id" );
			ver	= _query.GetInteger( "ver" );
			jp	= _query.GetString( "jp" );
		}
		public static AData GetInstance()
		{
			return new string_table_JP();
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
