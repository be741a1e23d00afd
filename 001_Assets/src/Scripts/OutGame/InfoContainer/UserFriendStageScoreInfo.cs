/*
 * Caches friend score data for each stage and fetches a stage that is not yet cached from the
 * server. GetOrRequestFriendScoreInfoFromServer returns a cached entry at once. Otherwise it
 * returns null and sends a request whose reply is passed to
 * UserInfoManager.SetStageFriendScoreInfo and then to the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace EveryPang.OutGame
{
    /// <summary>
    /// Name : StageFriendScoreInfo
    /// Desc : 각 Stage별 친구들의 점수를 저장한 컨테이너
    /// </summary>
    public class StageFriendScoreInfo
    {
        public Dictionary<int, cs_stage_friend_score_c> dicFriendScoreInfo_ = new Dictionary<int, cs_stage_friend_score_c>();

        public StageFriendScoreInfo()
        {
        }

        /// <summary>
        /// Uses the data's own stage_idx as the key.
        /// </summary>
        public void InitInfo(cs_stage_friend_score_c _data)
        {
            InitInfo(_data.stage_idx, _data);
        }

        /// <summary>
        /// Inserts or overwrites, so a later reply for the same stage replaces the earlier one.
        /// </summary>
        private void InitInfo(int _stageId, cs_stage_friend_score_c _friendScoreInfoList)
        {
            if (dicFriendScoreInfo_.ContainsKey(_stageId) == false)
            {
                dicFriendScoreInfo_.Add(_stageId, _friendScoreInfoList);
            }
            else
            {
                dicFriendScoreInfo_[_stageId] = _friendScoreInfoList;
            }
        }

        public cs_stage_friend_score_c GetFriendScoreInfoList(int _stageId)
        {
            if (dicFriendScoreInfo_.ContainsKey(_stageId) == true)
            {
                return dicFriendScoreInfo_[_stageId];
            }

            return null;
        }

        /// <summary>
        /// The callback runs only when a request is sent, not when the entry is already cached.
        /// Calls made before the reply arrives each send their own request.
        /// </summary>
        public cs_stage_friend_score_c GetOrRequestFriendScoreInfoFromServer(int _stageId, Action<cs_stage_friend_score_c> _eventRecieveComplete)
        {
            cs_stage_friend_score_c scoreInfo = GetFriendScoreInfoList(_stageId);
            if (scoreInfo == null)
            {
                DelegateSet<cs_stage_friend_score_c> addFBFrindInvite = DelegateSet<cs_stage_friend_score_c>.ErrorNDataDel(
                    (cs_stage_friend_score_c __data) =>
                    {
                        UserInfoManager.Instance.SetStageFriendScoreInfo(__data); //서버에서 응답 받은 정보를 인포 컨테이너에 저장.

                        if (_eventRecieveComplete != null)
                            _eventRecieveComplete(__data);
                    }
                );

                WWWRequest.Requeststage_friend_score(addFBFrindInvite, _stageId, null);
            }

            return scoreInfo;
        }
    }
}
