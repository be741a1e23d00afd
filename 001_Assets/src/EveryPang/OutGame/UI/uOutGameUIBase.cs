/*
 * Base for out-game UI. Its overridable close handler does nothing by default.
 */
using UnityEngine;

namespace EveryPang.OutGame {
	public class uOutGameUIBase : MonoBehaviour {
		public virtual void OnClickClose() {

		}
	}
}
