/*
 * One single-key string table row. OnSetData copies the id, ver and ko columns from a SQLite
 * query, and GetInstance returns an empty row to fill.
 */
namespace MyData.Data
{
	public class string_table_KO : ASingleKeyData
	{
		//------- public member
		public string_table_KO() {}
		public string_table_KO( string id, int ver, string ko )
		{
			this.id=id;
			this.ver=ver;
			this.ko=ko;
		}
		public string	id{get;private set;} //문자열 고유 ID
		public int	ver{get;private set;} //사용된 문서 버전
		public string	ko{get;private set;} // 원문 (한글)
		protected override void OnSetData( SQLiteQuery _query )
		{
			id	= _query.GetString( "id" );
			ver	= _query.GetInteger( "ver" );
			ko	= _query.GetString( "ko" );
		}
		public static AData GetInstance()
		{
			return new string_table_KO();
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
