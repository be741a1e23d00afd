/*
 * Shows iconRoot_ only while the user has not yet logged in for the first time, checking every 0.1
 * s. Each enable restarts the check, and the loop ends once the user info manager is gone.
 */
using UnityEngine;
using System.Collections;

namespace EveryPang.OutGame {
	public class uFirstLoginRewardIcon : MonoBehaviour {
		[SerializeField] private GameObject iconRoot_;

		private Coroutine co_;

		private void OnEnable() {
			if(co_ != null) {
				this.StopCoroutine(this.co_);
			}
			co_ = this.StartCoroutine(this.Co_CheckLogin(0.1f));
		}

		private IEnumerator Co_CheckLogin(float _delay) {
			while(true) {
				if(UserInfoManager.Instance == null) {
					break;
				}

				bool isBeforeFirstLogin = UserInfoManager.Instance.isBeforeFirstLogin_;
				this.iconRoot_.gameObject.SetActive(isBeforeFirstLogin);

				yield return new WaitForSeconds(_delay);
			}
		}
	}
}
