/*
 * Plays NGUI tweens from an inspector list by index or string id. Each forward play resets to the
 * start first and reports its end to a per-call callback and to listeners that receive the entry's
 * id. Awake builds the id-to-index map and disables every tweener. OnEnable can then play entry 0
 * after two end-of-frame waits. Only the most recently played index is tracked, and the finish
 * handlers act on that entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame {
	public class uTweenStarter : MonoBehaviour {
		[SerializeField] private bool playforwardOnEnable_ = true;
		[SerializeField] private TweenerSetting[] tweenerSettingList;
		/// <summary>
		/// These hold the finish callback of the latest PlayForward or PlayReverse call and are
		/// replaced on each call.
		/// </summary>
		[SerializeField] private System.Action onPlayForwardFinished_;
		[SerializeField] private System.Action onPlayReverseFinished_;

		private EventDelegate delPlayForwardFinished_;
		private EventDelegate delPlayReverseFinished_;
		private System.Action<string> onPlayForwardEndCallback_;    // Play Forward가 끝나면 호출되는 이벤트.

		private int lastPlayedIndex_ = - 1;

		private Dictionary<string, int> dicTweenerSetting_ = new Dictionary<string, int>();


		void Awake() {
			// Keeping one delegate instance per direction lets the same object be both added to
			// and removed from a tweener's finish list.
			this.delPlayForwardFinished_ = new EventDelegate(this.OnPlayForwardFinished);
			this.delPlayReverseFinished_ = new EventDelegate(this.OnPlayReverseFinished);

			this.dicTweenerSetting_.Clear();
			for(int i = 0; i < this.tweenerSettingList.Length; ++i) {
				// Dictionary.Add throws on a repeated id, so ids in tweenerSettingList must be
				// unique. Disabled tweeners stay still until played here.
				this.dicTweenerSetting_.Add(this.tweenerSettingList[i].id_, i);
				this.tweenerSettingList[i].tweener_.enabled = false;
			}
		}

		void OnEnable() {
			if(this.playforwardOnEnable_) {
				this.StartCoroutine(this.Co_PlayForward());
			}
		}

		void OnDisable() {

		}


		private void ResetToBeginning(int _index) {
			UITweener tweener = this.tweenerSettingList[_index].tweener_;
			tweener.ResetToBeginning();
		}

		#region ● 연출 재생
		///<summary>
		///연출을 재생합니다. ForwXX로 ADD + Play
		///</summary>
		public void PlayForward(string _id, System.Action _onPlayForwardFinished = null) {
			// An unknown id throws KeyNotFoundException inside the try, and the empty catch
			// discards it. Nothing plays and the callback never fires.
			try {
				int index = this.dicTweenerSetting_[_id];
				this.PlayForward(index, _onPlayForwardFinished);
			}
			catch { }
		}

		private IEnumerator Co_PlayForward() {
			// Entry 0 starts only after two frames have ended, so the list needs at least one
			// entry when playforwardOnEnable_ is set.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			this.PlayForward(0);
		}

		///<summary>
		///연출을 재생합니다. ForwXX로 ADD + Play
		///</summary>
		public void PlayForward(int _index, System.Action _onPlayForwardFinished = null) {
			this.lastPlayedIndex_ = _index;
			this.onPlayForwardFinished_ = _onPlayForwardFinished;

			UITweener tweener = this.tweenerSettingList[_index].tweener_;
			// The finish handler is added before reset and play. OnPlayForwardFinished removes it
			// again after it fires.
			tweener.AddOnFinished(this.delPlayForwardFinished_);
			tweener.ResetToBeginning();
			tweener.PlayForward();
		}
		///<summary>
		///연출이 끝난 후 콜
		///</summary>
		private void OnPlayForwardFinished() {
			// The entry is found by lastPlayedIndex_, which is the index from the latest
			// PlayForward or PlayReverse call.
			UITweener tweener = this.tweenerSettingList[this.lastPlayedIndex_].tweener_;
			tweener.RemoveOnFinished(this.delPlayForwardFinished_);

			if(this.onPlayForwardFinished_ != null) {
				this.onPlayForwardFinished_();
			}

			if(this.onPlayForwardEndCallback_ != null) {
				// Listeners receive the id_ of the finished entry, so one listener can tell
				// entries apart.
				this.onPlayForwardEndCallback_(this.tweenerSettingList[this.lastPlayedIndex_].id_);
			}
		}
		#endregion

		#region ● 연출 다시 재생
		///<summary>
		///연출을 다시 재생합니다. PlayReverse
		///</summary>
		public void PlayReverse(string _id, System.Action _onPlayReverseFinished = null) {
			try {
				int index = this.dicTweenerSetting_[_id];
				this.PlayReverse(index, _onPlayReverseFinished);
			}
			catch { }
		}

		///<summary>
		///연출을 다시 재생합니다. PlayReverse
		///</summary>
		public void PlayReverse(int _index, System.Action _onPlayReverseFinished = null) {
			this.lastPlayedIndex_ = _index;
			this.onPlayReverseFinished_ = _onPlayReverseFinished;

			UITweener tweener = this.tweenerSettingList[_index].tweener_;
			tweener.AddOnFinished(this.delPlayReverseFinished_);
			// The first PlayReverse sets the direction, so ResetToBeginning jumps to the tween's
			// end state. The second PlayReverse then plays back toward the start.
			tweener.PlayReverse();
			tweener.ResetToBeginning();
			tweener.PlayReverse();
		}
		///<summary>
		///연출이 끝난 후 콜
		///</summary>
		private void OnPlayReverseFinished() {
			UITweener tweener = this.tweenerSettingList[this.lastPlayedIndex_].tweener_;
			tweener.RemoveOnFinished(this.delPlayReverseFinished_);

			if(this.onPlayReverseFinished_ != null) {
				this.onPlayReverseFinished_();
			}
		}

		#endregion

		///<summary>
		///연출이 끝난 후 콜을 할 이벤트 설정
		///</summary>
		public void AddPlayForwardEndCallback(System.Action<string> _event) {
			// Listeners are combined into one multicast delegate. Adding the same listener twice
			// makes it run twice on each finish.
			this.onPlayForwardEndCallback_ += _event;
		}
		///<summary>
		///연출이 끝난 후 콜을 할 이벤트 제거
		///</summary>
		public void RemovePlayForwardEndCallback(System.Action<string> _event) {
			this.onPlayForwardEndCallback_ -= _event;
		}

		#region ● 직렬화 클래스
		[System.Serializable]
		public class TweenerSetting {
			public UITweener tweener_ = null;
			public string    id_ = string.Empty;
		}
		#endregion
	}

}
