/*
 * Shows this marker at the given quest NPC position object's world position, or hides it when
 * passed null, so a single marker tracks the current selection.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uMapToolStageQuestNPCPosSelectMark : MonoBehaviour
	{
		public uMapToolStageQuestNPCPosSelectMark ()
		{
		}

		public void SetSelectedStageQuestNPCPos( uStageQuestNPCPosition _stageTutorialNPCPos )
		{
			if( _stageTutorialNPCPos == null )
			{
				gameObject.SetActive( false );
				return;
			}
			
			gameObject.SetActive( true );
			gameObject.transform.position = _stageTutorialNPCPos.transform.position;
		}
	}
}
