/*
 * Tracks one-time in-app items by table id: an id stays in OnceInapTable only while its latest
 * state is not 1, and IsBuyOnceInapp tests presence. SetStartPack feeds five fixed ids, and the
 * bool overload maps bought to 0 and not bought to 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
	public class OnceInappItemInfo {
		public OnceInappItemInfo() {
			OnceInapTable = new Dictionary<int, int>();
		}
		public Dictionary<int, int> OnceInapTable
		{
			get;
			private set;
		}
		public void SetStartPack( int sp1, int sp2, int sp3, int sp4, int sp5 )
		{
			Add( 500201, sp1 );
			Add( 500202, sp2 );
			Add( 500203, sp3 );
			Add( 500204, sp4 );
			Add( 500205, sp5 );
		}
		public void AddInappItem( int tableid, int state )
		{
			Add( tableid, state );
		}
		public void AddInappItem( int tableid, bool isbuy )
		{
			Add( tableid, isbuy == true ? 0 : 1 );
		}
		/// <summary>
		/// New keys are added only with state 0; existing keys are removed on 1 and otherwise
		/// overwritten, e.g. a first call with state 2 adds nothing.
		/// </summary>
		private void Add( int key, int value )
		{
			if (OnceInapTable.ContainsKey( key ) == true)
			{
				if ( value == 1 )
				{
					OnceInapTable.Remove( key );
				}
				else
				{
					OnceInapTable[ key ] = value;
				}
					
			}
			else if (value == 0)
			{
				OnceInapTable.Add( key, value );
			}
		}
		public bool IsBuyOnceInapp( int tableid )
		{
			return OnceInapTable.ContainsKey( tableid );
		}
	}
}
