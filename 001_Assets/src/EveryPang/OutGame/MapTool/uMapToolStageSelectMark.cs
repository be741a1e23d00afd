/*
 * Moves this marker onto the given stage's position and shows it, or hides the marker when passed
 * null.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uMapToolStageSelectMark : MonoBehaviour {
		public uMapToolStageSelectMark ()
		{
		}

		public void SetSelectedStage( MapStageInfo _stage )
		{
			if( _stage == null )
			{
				gameObject.SetActive( false );
				return;
			}
			
			gameObject.SetActive( true );
			gameObject.transform.position = _stage.transform.position;
		}
	}
}
