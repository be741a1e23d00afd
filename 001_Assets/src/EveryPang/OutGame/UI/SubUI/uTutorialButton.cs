/*
 * Holds a serialized tutorial button type, readable through ButtonType_ and replaceable at runtime
 * with SetButtonType.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
	public class uTutorialButton : MonoBehaviour {

		[SerializeField]
		private eTutoBTNInfo buttonType_;

		public eTutoBTNInfo ButtonType_ {
			get {
				return buttonType_;
			}
		}

		public void SetButtonType(eTutoBTNInfo _type)
		{
			buttonType_ = _type;
		}
	}
}
