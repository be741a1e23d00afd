/*
 * Shows this marker at the given decoration object's position, or hides the marker when it is
 * passed null, so one marker follows the current selection.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uMapToolDecorObjectSelectMark : MonoBehaviour {
		public uMapToolDecorObjectSelectMark ()
		{

		}

		public void SetSelectedDecorObject( uMapDecorObjectRoot _decorObj )
		{
			if( _decorObj == null )
			{
				gameObject.SetActive( false );
				return;
			}
			
			gameObject.SetActive( true );
			gameObject.transform.position = _decorObj.transform.position;
		}
	}
}
