/*
 * Holds one mail message description: a message index, a version and four parameter kinds. It is
 * built whole through the constructor, or created empty by GetInstance and then filled from a
 * SQLite query row through OnSetData.
 */
using UnityEngine;

namespace MyData.Data
{
	public class Description_Mail : ASingleKeyData
	{
		public Description_Mail()
		{
		}
		public Description_Mail(int msg_index, int ver, eMailMsgParameter parameter1, eMailMsgParameter parameter2, eMailMsgParameter parameter3, eMailMsgParameter parameter4)
		{
			this.msg_index = msg_index;
			this.ver = ver;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
			this.parameter3 = parameter3;
			this.parameter4 = parameter4;
		}
		public int msg_index { get; private  set; }
		public int ver { get; private  set; }
		public eMailMsgParameter parameter1 { get; private  set; }
		public eMailMsgParameter parameter2 { get; private  set; }
		public eMailMsgParameter parameter3 { get; private  set; }
		public eMailMsgParameter parameter4 { get; private  set; }

		/// <summary>
		/// Reads each column by name from the current query row, overwriting all six properties.
		/// </summary>
		protected override void OnSetData(SQLiteQuery _query)
		{
			msg_index = _query.GetInteger ("msg_index");
			ver = _query.GetInteger ("ver");
			// The stored integer is cast straight to eMailMsgParameter, so a value with no named
			// member still passes through as that number.
			parameter1 = (eMailMsgParameter)_query.GetInteger ("parameter1");
			parameter2 = (eMailMsgParameter)_query.GetInteger ("parameter2");
			parameter3 = (eMailMsgParameter)_query.GetInteger ("parameter3");
			parameter4 = (eMailMsgParameter)_query.GetInteger ("parameter4");
		}	
		/// <summary>
		/// Returns an empty instance whose properties keep their defaults, such as zero, until
		/// OnSetData runs.
		/// </summary>
		public static AData GetInstance()
		{
			return new Description_Mail();
		}

		/// <summary>
		/// msg_index is an int, so this returns System.Int32 whatever the row holds.
		/// </summary>
		public override System.Type GetKey1Type()
		{
			return msg_index.GetType();
		}
	}
}
