/*
 * A short message banner that slides in, stays for ShowDuration seconds and slides out.
 * ShowAlertMessage plays the open animation, and a coroutine waits for it to finish; the end
 * callback then sets the hide time. Update plays the close animation once that time passes, and
 * the close callback re-arms readyToShow. Messages that arrive while a banner is open or closing
 * are dropped. InitPos and OnDisable snap the banner back to the closed, ready state.
 */
namespace EveryPang.OutGame {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Midavex.SDK;

	public class popFriendObnenixAlert : MonoBehaviour {
		
		public Animator anim;
		public UILabel messageLB;

		public float ShowDuration = 2f;
		/// <summary>
		/// Time.time at which Update hides the banner; 0 means no hide is scheduled yet. For
		/// example, if the open animation ends at 10s with ShowDuration 2, the banner hides after
		/// 12s.
		/// </summary>
		float endShowTime = 0f;

		[SerializeField]
		bool isShow = false;
		[SerializeField]
		bool readyToShow = false;

		private string _openAnimationName  = "UI-Dialog-Enable-UpDown";
		private string _closeAnimationName = "UI-Dialog-Disable-DownUp";

		/// <summary>
		/// Maps each animation name to its end-callback data; PlayAnimation only tracks names found
		/// here.
		/// </summary>
		protected Dictionary<string, uOutGamePopUpUIAnimationBase.AnimEndCallBackData> _animCallBackTable = new Dictionary<string, uOutGamePopUpUIAnimationBase.AnimEndCallBackData>();

		void Awake() {
			_animCallBackTable.Clear();

			if(string.IsNullOrEmpty(_openAnimationName) == false)
				_animCallBackTable.Add(_openAnimationName, new uOutGamePopUpUIAnimationBase.AnimEndCallBackData("Base Layer.", _openAnimationName, AnimationEndCallback));

			if(string.IsNullOrEmpty(_closeAnimationName) == false)
				_animCallBackTable.Add(_closeAnimationName, new uOutGamePopUpUIAnimationBase.AnimEndCallBackData("Base Layer.", _closeAnimationName, AnimationEndCallback));
		}

		void OnDisable() {
			this.StopAllCoroutines();

			this.InitPos();
		}

		protected virtual void AnimationEndCallback(string animationname) {
			if(animationname == _closeAnimationName) {
				readyToShow = true;
			}

			if(animationname == _openAnimationName) {
				endShowTime = Time.time + ShowDuration;
			}
		}

		protected virtual IEnumerator CheckCurrentState(uOutGamePopUpUIAnimationBase.AnimEndCallBackData data) {
			yield return new WaitForEndOfFrame();

			AnimatorStateInfo stateinfo = anim.GetCurrentAnimatorStateInfo(0);
			
			if(stateinfo.fullPathHash == data._stateID) {
				// Waits out the rest of the clip: a 0.5s clip at normalizedTime 0.2 gives a 0.4s
				// wait.
				yield return new WaitForSeconds((1f - anim.GetCurrentAnimatorStateInfo(0).normalizedTime) * anim.GetCurrentAnimatorStateInfo(0).length);
			}
			else {
				// If the state hasn't switched yet, the coroutine polls for up to five more frames
				// and waits out the clip whenever the state matches.
				var checkcount = 0;
				
				while(true) {
					if(++checkcount > 5) break;
					
					yield return new WaitForEndOfFrame();
					
					stateinfo = anim.GetCurrentAnimatorStateInfo(0);
					
					if(stateinfo.fullPathHash == data._stateID) {
						yield return new WaitForSeconds((1f - anim.GetCurrentAnimatorStateInfo(0).normalizedTime) * anim.GetCurrentAnimatorStateInfo(0).length);
						
					}
				}
			}
			
			// The end callback fires after the wait even if the state never matched.
			if(data.CheckEndcall != null) {
				data.CheckEndcall(data._animationName);
			}
		}

		void PlayAnimation(string animationname) {
			anim.Play(animationname, 0, 0f);

			if(_animCallBackTable.ContainsKey(animationname)) {
				// Coroutines can't start on an inactive object, so the animation still plays but
				// no end callback follows.
				if(gameObject.activeSelf == false)
					return;
				StartCoroutine(CheckCurrentState(_animCallBackTable[animationname]));
			}
		}

		public void ShowAlertStringKey(string stringkey) {
			ShowAlertMessage(StringLocalUtil.GetStrTable(stringkey));
		}

		public void ShowAlertMessage(string msg) {
			if(gameObject.activeSelf == false) return;
			if(readyToShow == false) return;
			// Cleared here and set again only by the close animation's end callback or by InitPos.
			readyToShow = false;

			isShow = true;
			messageLB.text = msg;
			PlayAnimation(_openAnimationName);
		}

		void Hide() {
			PlayAnimation(_closeAnimationName);
			isShow = false;
			endShowTime = 0f;
		}

		public void InitPos() {
			// Jumps to the end of the close clip (normalized time 1) so the banner is hidden
			// without playing the clip, and re-arms showing.
			anim.Play(_closeAnimationName, 0, 1f);
			readyToShow = true;
		}

		void Update() {
			if(isShow == false) return;
			// The endShowTime > 0 check keeps the banner up while the open animation is still
			// running.
			if(endShowTime > 0 && Time.time > endShowTime) {
				Hide();
			}
		}

		[ContextMenu("Editor Show")]
		void EditorShow() {
			ShowAlertMessage("Test Alert");
		}
	}

}
