using System.Collections.Generic;
using UnityEngine;
using System.Collections;

// 게임의 화면 비율을 고정 해상도 기준으로 맞추는 스크립트

namespace EveryPang.OutGame
{
    /// <summary>
    /// Scales x by how much narrower or wider the screen is than the designed aspect ratio.
    /// </summary>
    public class uResolutionScaler : MonoBehaviour
    {
        public float designedWidth; // 디자인 되어있는 화면 넓이
        public float designedHeight; // 디자인 되어있는 화면 높이

        private float mSafeAreaHeight; // 계산 된 안전 영역 높이

        #region Unity Event
        /// <summary>
        /// Applied once at start. Later resolution changes are not picked up.
        /// </summary>
        private void Start()
        {
            // Set to the full screen height, so heightLarger below stays 1.0 and only x is scaled.
            mSafeAreaHeight = Screen.height;
            _resetResoultion();
        }
        #endregion

        #region MyMethod
        /// <summary>
        /// 화면 해상도에 맞춰 위치와 크기를 설정
        /// </summary>
        private void _resetResoultion()
        {
            // 사이즈 정보가 없다면
            if (designedWidth <= float.Epsilon || designedHeight <= float.Epsilon)
                return;

            // 디자인 되어있는 비율에 from 기준으로 to 화면 너비 구하기
            // designedWidth : designedHeight = x : to.height
            // x = to.height * designedWidth / designedHeight
            float computedWidth = designedWidth * Screen.height / designedHeight;

            // (from 기준으로 to의) 실제 화면 너비 나누기 (from 기준으로 to) 화면 너비
            // -> 화면 너비가 작아졌는지 알 수 있다
            float scaleLevel = Screen.width / computedWidth;

            // 안전 영역 높이
            float scaleHeightLevel = mSafeAreaHeight;
            // Example: designed 720x1280 on a 1080x2160 screen gives computedWidth 720*2160/1280 =
            // 1215, so x scale = 1080/1215 ≈ 0.889.
            float heightLarger = 1.0f;
            if (Mathf.Abs(Screen.height - scaleHeightLevel) > float.Epsilon)
                heightLarger = scaleHeightLevel / Screen.height;

            transform.localScale = new Vector3(scaleLevel, heightLarger, 1.0f);
        }
        /// <summary>
        /// Reapplies the scale every 0.5 s. WaitForSeconds uses scaled time, so this waits forever
        /// while timeScale is 0.
        /// </summary>
        private IEnumerator _coTest()
        {
            while (true)
            {
                _resetResoultion();
                yield return new WaitForSeconds(0.5f);
            }
        }
        #endregion
    }
}
