/*
 * Turns two inspector flags into one-shot commands. Ticking playForward_ or playReverse_ plays
 * uiTween_ in that direction on the next Update and clears the flag.
 */
using UnityEngine;

namespace EveryPang.OutGame {
	public class uTweenTester : MonoBehaviour {
		[SerializeField] private UITweener uiTween_;
		[SerializeField] private bool      playForward_;
		[SerializeField] private bool      playReverse_;

		private void Update() {
			if(this.playForward_) {
				this.playForward_ = false;
				this.uiTween_.PlayForward();
			}
			if(this.playReverse_) {
				this.playReverse_ = false;
				this.uiTween_.PlayReverse();
			}
		}
	}
}
