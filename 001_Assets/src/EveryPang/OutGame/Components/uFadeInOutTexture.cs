/*
 * Fades a blind texture in and out by driving its alpha over real time, so fades keep running when
 * Time.timeScale is 0. StartApear ramps alpha from 0 to 1 and StartDisapear from 1 to 0. Each
 * activates the blind first and calls an optional callback at the end. SetAlpha sets a value
 * directly and stops any running fade. Each fade call overwrites FADE_DURATION with its own
 * duration.
 */
using UnityEngine;
using System.Collections;

namespace EveryPang.OutGame {

	public class uFadeInOutTexture : MonoBehaviour {

		[SerializeField] private UITexture blindObj_;
		[SerializeField] private float FADE_DURATION = 0.1f;

		///<summary>
		///활성화 상태 설정
		///</summary>
		public void SetActive(bool _isActive) {
			// Color.black also sets alpha to 1 before the blind is shown or hidden.
			this.blindObj_.color = Color.black;
			this.blindObj_.gameObject.SetActive(_isActive);
		}

        public void SetAlpha(float alpha)
        {
            if (this.blindObj_ != null)
            {
                Debug.Log("BLNEID SET ALPHA : "+alpha);
                this.blindObj_.alpha = Mathf.Clamp01(alpha);
                // Stopping all coroutines after setting alpha keeps a running fade from
                // overwriting the value on its next frame.
                StopAllCoroutines();
            }
        }

		///<summary>
		///점점 사라짐. Fade Out
		///</summary>
		public void StartDisapear(System.Action _endCallback = null, float duration = 0.1f) {
            UnityEngine.Debug.Log("BLINDTEXT: uFadeInOutTexture.StartDisapear 1");
            StartCoroutine(Co_StartDisapear(_endCallback, duration));
		}

		///<summary>
		///점점 사라짐 코루틴. Fade Out
		///</summary>
		public IEnumerator Co_StartDisapear(System.Action _endCallback = null, float duration = 0.1f) {
            FADE_DURATION = duration;
			blindObj_.gameObject.SetActive(true);
            float startTime = Time.realtimeSinceStartup;

			while(true) {
                float timePass = Time.realtimeSinceStartup - startTime;
				blindObj_.alpha = Mathf.Lerp(1f, 0f, timePass / FADE_DURATION);

				// The loop exits only once elapsed time exceeds the duration. Mathf.Lerp clamps,
				// so the last frame writes exactly 0.
				if(timePass > FADE_DURATION) {
					break;
				}

				yield return null;
			}

			if(_endCallback != null) {
				_endCallback();
			}
		}
		
		///<summary>
		///점점 나타남. Fade In
		///</summary>
		public void StartApear(System.Action _endCallback = null, float duration = 0.1f) {
			// When the blind is already fully shown and a callback is given, the callback runs at
			// once and no fade starts. With no callback, the fade restarts from 0.
			if(this.blindObj_.alpha == 1f && _endCallback != null) {
				_endCallback();
				return;
			}
            StartCoroutine(Co_StartApear(_endCallback, duration));
		}
		///<summary>
		///점점 나타남 코루틴. Fade In
		///</summary>
		public IEnumerator Co_StartApear(System.Action _endCallback = null, float duration = 0.1f) {
            FADE_DURATION = duration;
			blindObj_.gameObject.SetActive(true);
            float startTime = Time.realtimeSinceStartup;

			while(true) {
                float timePass = Time.realtimeSinceStartup - startTime;
				blindObj_.alpha = Mathf.Lerp(0f, 1f, timePass / FADE_DURATION);

				if(timePass > FADE_DURATION) {
					break;
				}

				yield return null;
			}

			if(_endCallback != null) {
				_endCallback();
			}
		}
	}

}
