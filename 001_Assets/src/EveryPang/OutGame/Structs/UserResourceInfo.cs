/*
 * Holds the player's currency counts with per-type caps, plus three countdowns for heart recharge,
 * unlimited hearts and the free lucky capsule. Counts are set outright from server data through
 * UpdateGoods or SetGoodsCount, or changed by deltas through AddGoodsCount. IsMax and IsCanGetMore
 * compare counts with the cap table. Each countdown keeps the seconds received and an absolute
 * deadline in Time.realtimeSinceStartup seconds, and a received value of 0 means no countdown is
 * running.
 */
using System;
using UnityEngine;
using MyData.Data;
using System.Collections.Generic;

namespace EveryPang.OutGame {
    /// <summary>
    /// 모든 획득 가능한 자원을 정리해둔 Dic 선언, 업데이트
    /// </summary>
    public class Goods {
        /// <summary>
        /// Only these seven types are stored. For any other type, Set ignores the call and Get
        /// returns 0, each with a log line.
        /// </summary>
        private Dictionary<eGoodsType, int> dicGoodsCount_ = new Dictionary<eGoodsType, int>();
        /// <summary>
        /// Types missing from this table are uncapped, so IsMax returns false and IsCanGetMore
        /// returns true for them.
        /// </summary>
        private Dictionary<eGoodsType, int> dicMaxGoodsCount_ = new Dictionary<eGoodsType, int>();

        public Goods() {
            dicGoodsCount_.Add(eGoodsType.Ruby, 0);
            dicGoodsCount_.Add(eGoodsType.Gold, 0);
            dicGoodsCount_.Add(eGoodsType.Heart, 0);
            dicGoodsCount_.Add(eGoodsType.InfiniteHeart, 0);
            dicGoodsCount_.Add(eGoodsType.CapsuleTicket, 0);
            dicGoodsCount_.Add(eGoodsType.CouponNormal, 0);
            dicGoodsCount_.Add(eGoodsType.CouponPremium, 0);

            dicMaxGoodsCount_.Add(eGoodsType.Ruby, 999999);
            dicMaxGoodsCount_.Add(eGoodsType.Gold, 999999);
            dicMaxGoodsCount_.Add(eGoodsType.Heart, 15);
            dicMaxGoodsCount_.Add(eGoodsType.InfiniteHeart, 0);
            dicMaxGoodsCount_.Add(eGoodsType.CapsuleTicket, 999);
            dicMaxGoodsCount_.Add(eGoodsType.CouponNormal, 99);
            dicMaxGoodsCount_.Add(eGoodsType.CouponPremium, 99);
        }

        /// <summary>
        /// Only hearts are clamped, to 15. Other types may pass their cap here, and nothing stops a
        /// count from going negative.
        /// </summary>
        public void AddGoodsCount(eGoodsType _goodsType, int _addCount) {
            int count = GetGoodsCount(_goodsType);
            count += _addCount;

            switch (_goodsType) {
                case eGoodsType.Heart: { //최대치를 확인후 Max치를 넘으면 세팅해준다.
                        if (count > 15) {
                            count = 15;
                        }
                    } break;
                case eGoodsType.InfiniteHeart: break;
                default: break;
            }

            SetGoodsCount(_goodsType, count);
        }

        /// <summary>
        /// Server values are absolute, so they replace the counts, and goods_vol is cast to int.
        /// </summary>
        public void UpdateGoods(final_goods_info[] _goodsInfoList) {
            if (_goodsInfoList == null) {
                return;
            }

            for (int i = 0; i < _goodsInfoList.Length; i++) {
                final_goods_info goodsInfo = _goodsInfoList[i];
                eGoodsType eGoodstype = (eGoodsType)goodsInfo.goods_type;
                SetGoodsCount(eGoodstype, (int)goodsInfo.goods_vol);
            }
        }

        public void SetGoodsCount(eGoodsType _goodsType, int _count) {
            if (dicGoodsCount_.ContainsKey(_goodsType) == false) {
                Debug.LogFormat("SetGoodsCount() - no supported eGoodsType : {0}", _goodsType);
                return;
            }
            dicGoodsCount_[_goodsType] = _count;
        }

        public int GetGoodsCount(eGoodsType _goodsType) {
            if (dicGoodsCount_.ContainsKey(_goodsType) == false) {
                Debug.LogFormat("SetGoodsCount() - no supported eGoodsType : {0}", _goodsType);
                return 0;
            }

            int count = dicGoodsCount_[_goodsType];
            return count;
        }

        public bool IsMax(eGoodsType _checkGoodsType) {
            if (dicMaxGoodsCount_.ContainsKey(_checkGoodsType) == false) {
                return false;
            }

            int maxCount = dicMaxGoodsCount_[_checkGoodsType];
            int checkCount = GetGoodsCount(_checkGoodsType);

            // A count at the cap already counts as full, e.g. 15 of 15 hearts.
            bool isMax = checkCount >= maxCount;
            return isMax;
        }

        /// <summary>
        /// Checks whether a pending gain fits: 10 hearts plus 5 gives 15, which is allowed, while
        /// 10 plus 6 is not.
        /// </summary>
        public bool IsCanGetMore(eGoodsType _checkGoodsType, int _getCount) {
            if (dicMaxGoodsCount_.ContainsKey(_checkGoodsType) == false) {
                return true;
            }

            int maxCount = dicMaxGoodsCount_[_checkGoodsType];
            int nowCount = GetGoodsCount(_checkGoodsType);
            int totalCount = nowCount + _getCount;

            bool isCanGetMore = totalCount <= maxCount;
            return isCanGetMore;
        }

        #region 하트 회복 관련
        private float heartRechargeTime_;
        public int RecievedHeartRechargeRemainSecond_ {
            get { return recievedHeartRechargeRemainSecond_; }
        }
        private int recievedHeartRechargeRemainSecond_;
        public float HeartRechargeTime_ {
            get { return heartRechargeTime_; }
        }

        /// <summary>
        /// Passing 0 turns the heart timer off for UpdateHeartRechargeTimeEnd.
        /// </summary>
        public void SetHeartRechargeTime(int _rechargeRemainTimeSecond) {
            recievedHeartRechargeRemainSecond_ = _rechargeRemainTimeSecond;
            heartRechargeTime_ = Time.realtimeSinceStartup + _rechargeRemainTimeSecond;
        }

        /// <summary>
        /// Once the deadline passes, one heart is due plus one per full cool time overdue. With a
        /// cool time of 300 and 650 seconds overdue, 1 + 2 = 3 hearts are added. If hearts then
        /// stay below 5, the next timer is 300 - 50 = 250 seconds; otherwise the timer is cleared.
        /// </summary>
        public void UpdateHeartRechargeTimeEnd() {
            if (recievedHeartRechargeRemainSecond_ == 0) {
                return;
            }

            TimeSpan remainTime = Util.GetRemainTimeSpan(heartRechargeTime_);
            bool isTimeEnd = remainTime.TotalMilliseconds <= 0;
            if (isTimeEnd) {
                // The overdue time in seconds, made positive.
                double thisTime = Mathf.Abs(Convert.ToSingle(remainTime.TotalSeconds));
                int rechargeCoolTime = DataManager.GetMST_CONFIG(1).heart_charge_time;

                int rechargeCount = (int)(thisTime / rechargeCoolTime);
                int totalCount = 1 + rechargeCount;
                // Adds to the goods held by UserInfoManager.Instance.UserInfo.goodsInfo, so the
                // heart cap of 15 from AddGoodsCount applies there.
                UserInfoManager.Instance.UserInfo.goodsInfo.AddGoodsCount(eGoodsType.Heart, totalCount);
                if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(eGoodsType.Heart) < 5) {
                    int nextRechargetime = rechargeCoolTime - (int)(thisTime % rechargeCoolTime);

                    SetHeartRechargeTime(nextRechargetime);
                }
                else {
                    SetHeartRechargeTime(0);
                }
            }
        }
        #endregion

        #region 무제한 하트 획득 관련
        private float unlimitHeartEndTime_;

        public int RecievedUnlimitHeartRemainSecond_ {
            get {
                return recievedUnlimitHeartRemainSecond_;
            }
        }

        private int recievedUnlimitHeartRemainSecond_;
        public float UnlimitHeartEndTime_ {
            get { return unlimitHeartEndTime_; }
        }

        public void SetUnlimitHeartTime(int _rechargeRemainTimeSecond) {
            recievedUnlimitHeartRemainSecond_ = _rechargeRemainTimeSecond;
            unlimitHeartEndTime_ = Time.realtimeSinceStartup + _rechargeRemainTimeSecond;
        }

        public bool IsUnlimitHeartTimeEnd() {
            // With no time received, the unlimited-heart period counts as ended.
            if (recievedUnlimitHeartRemainSecond_ == 0) {
                return true;
            }

            TimeSpan remainTime = GetUnlimitHeartEndTimeSpan();

            bool isTimeEnd = remainTime.TotalMilliseconds <= 0;
            return isTimeEnd;
        }

        public TimeSpan GetUnlimitHeartEndTimeSpan() {
            TimeSpan timeSpan = Util.GetRemainTimeSpan(unlimitHeartEndTime_);
            return timeSpan;
        }
        #endregion

        #region 무료 Lucky 캡슐
        private float nextFreeLuckyCapsuleGetTime_;
        private int recievedFreeLuckyCapsuleGetRemainSecond_;

        public void SetNextFreeLuckyCapsuleGetTime(int _remainSecond) {
            recievedFreeLuckyCapsuleGetRemainSecond_ = _remainSecond;
            nextFreeLuckyCapsuleGetTime_ = Time.realtimeSinceStartup + _remainSecond;
        }

        public float GetNextFreeLuckyCapsuleGetTime() {
            return nextFreeLuckyCapsuleGetTime_;
        }

        public bool IsPossibleToUseFreeLuckyCapsule() {
            // With no cooldown received, the free capsule is available right away.
            if (recievedFreeLuckyCapsuleGetRemainSecond_ == 0) {
                return true;
            }

            float remainSecond = GetRemainSecond();

            bool isPossible = remainSecond <= 0f;

            return isPossible;
        }

        /// <summary>
        /// The result is negative once the deadline has passed.
        /// </summary>
        public float GetRemainSecond() {
            float remainSecond = nextFreeLuckyCapsuleGetTime_ - Time.realtimeSinceStartup;
            return remainSecond;
        }

        public void OnUseFreeLuckyCapsule() {
            MST_CONFIG config = DataManager.GetMST_CONFIG(1);
            // free_capsule_time is scaled by 3600, so a value of 4 gives a 14400-second cooldown.
            // Storing the cooldown as the received value makes IsPossibleToUseFreeLuckyCapsule
            // check the new deadline.
            float coolTime = config.free_capsule_time * 60 * 60;

            nextFreeLuckyCapsuleGetTime_ = Time.realtimeSinceStartup + coolTime;
            recievedFreeLuckyCapsuleGetRemainSecond_ = (int)coolTime;
        }
        #endregion
    }
}
