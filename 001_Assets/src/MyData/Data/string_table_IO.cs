/*
 * One single-key string table row. OnSetData copies the id, ver and io columns from a SQLite
 * query, and GetInstance returns an empty row to fill.
 */
namespace MyData.Data
{
	public class string_table_IO : ASingleKeyData
	{
		//------- public member
		public string_table_IO() {}
		public string_table_IO( string id, int ver, string io )
		{
			this.id=id;
			this.ver=ver;
			this.io=io;
		}
		public string	id{get;private set;} //문자열 고유 ID
		public int	ver{get;private set;} //사용된 문서 버전
		public string	io{get;private set;} // 원문 (인도네시아)
		protected override void OnSetData( SQLiteQuery _query )
		{
			id	= _query.GetString( "id" );
			ver	= _query.GetInteger( "ver" );
			io	= _query.GetString( "io" );
		}
		public static AData GetInstance()
		{
			return new string_table_IO();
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
