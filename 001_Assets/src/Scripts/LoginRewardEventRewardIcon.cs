/*
 * Fills one day's cell in a login-reward event grid from an attendance table row: the goods icon,
 * the count labels, the received or not-received roots, a day badge and a today marker. Init does
 * all the work. When the row's day equals the received-day count, Init also starts a coroutine
 * that plays a sound and shrinks the received stamp from double size to normal along a curve.
 */
using UnityEngine;
using System.Collections;
using EveryPang.OutGame;
using EveryPang.InGame;

namespace EveryPang.OutGame
{
    public class LoginRewardEventRewardIcon : MonoBehaviour
    {
        [SerializeField]
        private uGoodsIcon rewardIcon_;
        [SerializeField]
        private UILabel[] rewardCount_;
        [SerializeField]
        private GameObject recievedRoot_;
        [SerializeField]
        private GameObject notRecievedRoot_;
        [SerializeField]
        private GameObject recievedMark_;

        [SerializeField]
        private UISprite dayIcon_;
        [SerializeField]
        private UILabel dayLabel_;
        [SerializeField]
        private AnimationCurve recievedMarkCurv_;
        [SerializeField]
        private GameObject todayMark_;

        public void Init(int _index, MyData.Data.mst_attendance_event _eventTableInfo, int _recievedDayNum, int _type)
        {
            rewardIcon_.Init(_eventTableInfo.goods_type, _eventTableInfo.goods_price, _eventTableInfo.goods_vol);
            SetRewardCount(_eventTableInfo.goods_vol);

            // A day counts as received when its day_id is at or below the received-day count. With
            // 3 days received, days 1 to 3 show the received root and stamp, and day 4 onward
            // shows the not-received root.
            bool isRecieved = (_eventTableInfo.day_id <= _recievedDayNum) ? true : false;

            recievedRoot_.SetActive(isRecieved);
            notRecievedRoot_.SetActive(!isRecieved);
            recievedMark_.SetActive(isRecieved);

            dayLabel_.text = "DAY " + _eventTableInfo.day_id.ToString();

            string dayIconSpriteName = string.Empty;

            // There are three cases, comparing day_id with the received count: earlier days get
            // the gold sprite, the equal day also runs the stamp animation, and later days get the
            // off sprite.
            if (_eventTableInfo.day_id < _recievedDayNum)
            {
                dayIconSpriteName = "icon_stage_gold"; // 이것은 기수령.
            }
            else if(_eventTableInfo.day_id == _recievedDayNum)
            {
                dayIconSpriteName = "icon_stage_on"; // 이것은 오늘.
                StartCoroutine(Co_StartTodayRewardEffect());
            }
            else
            {
                dayIconSpriteName = "icon_stage_off"; // 이것은 미수령
            }

            dayIcon_.spriteName = dayIconSpriteName;

            // Today is judged here by slot position, not by day_id, and _index is zero-based, so
            // slot 2 matches a received count of 3. The today mark takes the place of the day
            // label.
            bool isTodayReward = (_index + 1 == _recievedDayNum);

            todayMark_.SetActive(isTodayReward);
            dayLabel_.gameObject.SetActive(!isTodayReward);
        }

        void SetRewardCount(int _count)
        {
            // Every count label shows the same number.
            for(int i =0; i < rewardCount_.Length; i++)
            {
                rewardCount_[i].text = _count.ToString();
            }
        }

        IEnumerator Co_StartTodayRewardEffect()
        {
            var startScale = Vector3.one * 2f;
            recievedMark_.transform.localScale = startScale;
            // The stamp stays at double scale for half a second before the sound and the shrink
            // start.
            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.PlayFx("congratulation", false);
            float duration = 0.25f;
            float startTime = Time.time;

            while(true)
            {
                float passedTime = Time.time - startTime;

                // rate grows with elapsed time, so 0.125 s into the 0.25 s duration gives 0.5. The
                // curve's value at that rate picks the point between scale 2 and 1, and
                // Vector3.Lerp clamps that factor to 0..1.
                float rate = passedTime / duration;

                recievedMark_.transform.localScale = Vector3.Lerp(startScale, Vector3.one, 
                    recievedMarkCurv_.Evaluate(rate));

                // The scale for a rate of 1 or more is applied before the loop ends, so the final
                // frame uses the curve's end value.
                if (rate >= 1f)
                    break;

                yield return null;
            }
        }
    }
}
