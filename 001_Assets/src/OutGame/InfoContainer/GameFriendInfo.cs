/*
 * Holds the friend roster built from two server lists, friends who play the game and random
 * friends, and derives lookup structures from them. These are a table keyed by friend index, a
 * combined list ordered by highest stage, a grouping by stage_max, and per-friend deadlines for
 * sending and requesting hearts. SetTotalFriendList sorts and stores both lists, then feeds the
 * combined list through AddFriendInfo, which fills the tables without clearing them.
 * UpdateRandomFriendInfo clears the random list and every derived table, filters and rewrites the
 * new random friends, and rebuilds from the stored game friends plus those random friends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace EveryPang.OutGame
{
    public class GameFriendInfo
    {
        public List<friend_list> GameFriendList { get; private set; } //게임을 하는 친구 리스트 (게임초대가 필요없는 친구들)
        public List<friend_list> RandomFriendList { get; private set; } //게임을 안하는 친구들 (게임초대가 필요한 친구들)
        /// <summary>
        /// Combined roster in descending stage_max order, without invalid or duplicate friend
        /// indexes.
        /// </summary>
        public List<friend_list> finalFriends { get; private set; }
        public Dictionary<int, friend_list> friendsTable { get; private set; }
        /// <summary>
        /// Keyed by stage_max; each list holds the friends whose highest stage is that value.
        /// </summary>
        public Dictionary<int, List<friend_list>> stageFriendTable { get; private set; }

        public cs_friend_invite_reward_info_c inviterewardinfo = new cs_friend_invite_reward_info_c();

        /// <summary>
        /// Maps a friend index to the realtimeSinceStartup value at which sending a heart is
        /// allowed again.
        /// </summary>
        public Dictionary<int, float> friendNextHeartSendTimeTable_ { get; private set; }

        public Dictionary<int, float> friendNextHeartRequestTimeTable_ { get; private set; }

        public GameFriendInfo()
        {
            friendsTable = new Dictionary<int, friend_list>();
            GameFriendList = new List<friend_list>();
            RandomFriendList = new List<friend_list>();
            finalFriends = new List<friend_list>();
            stageFriendTable = new Dictionary<int, List<friend_list>>();
            friendNextHeartSendTimeTable_ = new Dictionary<int, float>();
            friendNextHeartRequestTimeTable_ = new Dictionary<int, float>();
        }

        /// <summary>
        /// Stores the caller's list itself rather than a copy, so the in-place sort by fb_name also
        /// reorders the caller's list.
        /// </summary>
        private void SetGameFriendList(List<friend_list> gamefriends)
        {
            GameFriendList = gamefriends;
            GameFriendList.Sort((friend_list lhs, friend_list rhs) =>
            {
                return lhs.fb_name.CompareTo(rhs.fb_name);
            });
        }

        private void SetRandomFriendList(List<friend_list> randomfriends)
        {
            RandomFriendList = randomfriends;
            RandomFriendList.Sort((friend_list lhs, friend_list rhs) =>
            {
                return lhs.fb_name.CompareTo(rhs.fb_name);
            });
        }

        /// <summary>
        /// Friends with a non-positive f_uidx or char_midx are dropped. The first entry for an
        /// index wins; since callers pass the list sorted by stage_max descending, that is the
        /// entry with the highest stage. The friend is put into friendsTable before the heart
        /// setters run, because they index it directly.
        /// </summary>
        private void AddFriendInfo(friend_list friend)
        {
            if (friend.f_uidx <= 0 || friend.char_midx <= 0)
                return;

            if (!friendsTable.ContainsKey(friend.f_uidx))
            {
                friendsTable.Add(friend.f_uidx, friend);
                finalFriends.Add(friend);

                if (!stageFriendTable.ContainsKey(friend.stage_max))
                {
                    stageFriendTable.Add(friend.stage_max, new List<friend_list>());
                }
                stageFriendTable[friend.stage_max].Add(friend);
                SetFriendNextHeartSendTime(friend.f_uidx, friend.heart_time);
                SetFriendNextHeartRequestTime(friend.f_uidx, friend.heart_demand_time);
            }
            else
            {
                Debug.Log("Already Friend Info : " + friend.f_uidx);
            }
        }

        /// <summary>
        /// The combined list is a new List, so sorting it by stage_max leaves the name order of the
        /// two stored lists alone. Nothing is cleared first, so a repeat call without
        /// UpdateRandomFriendInfo only adds new indexes and logs the rest as already present.
        /// </summary>
        public void SetTotalFriendList(List<friend_list> gamefriend, List<friend_list> randomfriend)
        {
            SetGameFriendList(gamefriend);
            SetRandomFriendList(randomfriend);

            List<friend_list> final = new List<friend_list>(gamefriend);
            final.AddRange(randomfriend);
            final.Sort((friend_list lhs, friend_list rhs) =>
            {
                return rhs.stage_max.CompareTo(lhs.stage_max);
            });

            Debug.Log("Total Friend Count : " + final.Count);
            for (int i = 0; i < final.Count; ++i)
            { 
                AddFriendInfo(final[i]);
            }
        }

        /// <summary>
        /// GameFriendList is not reset, so the game friends from the last SetTotalFriendList are
        /// combined with the new random friends. The argument list is edited in place.
        /// </summary>
        public void UpdateRandomFriendInfo(List<friend_list> randomfriend)
        {
            // 초기화 하고 시작한다 (친구수가 줄거나, 이미 받았던 친구와 겹칠수 있다)
            friendsTable = new Dictionary<int, friend_list>();
            RandomFriendList = new List<friend_list>();
            finalFriends = new List<friend_list>();
            stageFriendTable = new Dictionary<int, List<friend_list>>();
            friendNextHeartSendTimeTable_ = new Dictionary<int, float>();
            friendNextHeartRequestTimeTable_ = new Dictionary<int, float>();

            /* 잘못된 fuidx와 char_idx를 가진 데이터 방어 */
            for (int i = 0; i < randomfriend.Count;)
            {
                // Entries with char_midx below 200000 are reported and removed. i is not advanced
                // after RemoveAt because the next entry has moved into slot i. Example: for 150000
                // then 210000, the first is removed and 210000 is then checked at index 0.
                if ((randomfriend[i].char_midx >= 200000) == false)
                {
                    // 데이터 이상으로 발생하는 에러, 보고,외부로직,에러 순.
                    WWWRequest.Requestcheck_d("RandomFriend Remove CharMidX : " + randomfriend[i].char_midx, null, null);
                    randomfriend.RemoveAt(i);
                    continue;
                }

                // 이름 대체, 사진 강제 초기화.
                randomfriend[i].fb_name = StringLocalUtil.MIDXToName(randomfriend[i].char_midx);
                randomfriend[i].fb_pic_url = string.Empty;
                ++i;
            }

            SetTotalFriendList(GameFriendList, randomfriend);
        }

        public friend_list SearchFriend(int fuidx)
        {
            if (friendsTable.ContainsKey(fuidx))
            {
                return friendsTable[fuidx];
            }

            return null;
        }

        public List<friend_list> GetFriends()
        {
            return finalFriends;
        }

        public friend_list GetFriendWithIndex(int index)
        {
            if (finalFriends.Count > index)
            {
                return finalFriends[index];
            }

            return null;
        }

        public List<friend_list> GetStageFriends(int stage)
        {
            if (stageFriendTable.ContainsKey(stage))
            {
                return stageFriendTable[stage];
            }

            return null;
        }

        /// <summary>
        /// Records the raw seconds on the friend and the absolute deadline. The friend must already
        /// be in friendsTable, or the indexer throws. Example: 600 seconds at realtimeSinceStartup
        /// 50 gives a deadline of 650.
        /// </summary>
        public void SetFriendNextHeartSendTime(int _uid, int _remainSecond)
        {
            friendsTable[_uid].heart_time = _remainSecond;

            float remainTime = Time.realtimeSinceStartup + _remainSecond;
            if (!friendNextHeartSendTimeTable_.ContainsKey(_uid))
            {
                friendNextHeartSendTimeTable_.Add(_uid, remainTime);
            }
            friendNextHeartSendTimeTable_[_uid] = remainTime;
        }

        /// <summary>
        /// A heart_time of -1 means sending is allowed now without checking the deadline. Otherwise
        /// sending is allowed once the time left to the stored deadline is zero or less. An unknown
        /// index throws KeyNotFoundException.
        /// </summary>
        public bool IsPossibleToSendHeart(int _uid)
        {
            if (friendsTable[_uid].heart_time == -1)
                return true;

            float possibleTime = friendNextHeartSendTimeTable_[_uid];
            double remainTime = Util.GetRemainTimeSpan(possibleTime).TotalMilliseconds;

            bool isPossible = (remainTime <= 0);

            return isPossible;
        }

        /// <summary>
        /// Returns the absolute deadline, not the seconds left, or 0 for an unknown index.
        /// </summary>
        public float PossibleToSendHeartTime(int uid)
        {
            if (!friendNextHeartSendTimeTable_.ContainsKey(uid))
                return 0;

            return friendNextHeartSendTimeTable_[uid];
        }


        /// <summary>
        /// Same as the send version, but for heart requests and heart_demand_time.
        /// </summary>
        public void SetFriendNextHeartRequestTime(int _uid, int _remainSecond)
        {
            friendsTable[_uid].heart_demand_time = _remainSecond;

            float remainTime = Time.realtimeSinceStartup + _remainSecond;

            if (!friendNextHeartRequestTimeTable_.ContainsKey(_uid))
            {
                friendNextHeartRequestTimeTable_.Add(_uid, remainTime);
            }
            friendNextHeartRequestTimeTable_[_uid] = remainTime;
        }

        /// <summary>
        /// A heart_demand_time of -1 allows a request at once. An unknown index throws.
        /// </summary>
        public bool IsPossibleToRequestHeart(int _uid)
        {
            if (friendsTable[_uid].heart_demand_time == -1)
                return true;

            float possibleTime = friendNextHeartRequestTimeTable_[_uid];
            double remainTime = Util.GetRemainTimeSpan(possibleTime).TotalMilliseconds;

            bool isPossible = (remainTime <= 0);

            return isPossible;
        }

        public float PossibleToRequestHeart(int uid)
        {
            if (!friendNextHeartRequestTimeTable_.ContainsKey(uid))
                return 0;

            return friendNextHeartRequestTimeTable_[uid];
        }
    }
}
