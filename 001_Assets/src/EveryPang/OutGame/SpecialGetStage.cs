/*
 * Keeps a list of stage ids marked as special gets, without duplicates; re-adding an id only logs
 * a message, and IsStageGetStage tests membership.
 */
using UnityEngine;
using System.Collections.Generic;



namespace EveryPang.OutGame
{
	public class SpecialGetStage
	{
	 
		public List<int>					SpecialGetStageIdList { get; private set; }

		public SpecialGetStage()
		{
			SpecialGetStageIdList = new List<int>();
		}

		public void AddSpecialStage( int stageidx )
		{
			if (SpecialGetStageIdList.Contains( stageidx ) == false)
			{
				SpecialGetStageIdList.Add( stageidx );
			}
			else
			{
				Debug.Log( "Alerady Special Get : " + stageidx );
			}
		}
		public bool IsStageGetStage( int stageidx )
		{
			return SpecialGetStageIdList.Contains( stageidx );
		}
	}
	
}
