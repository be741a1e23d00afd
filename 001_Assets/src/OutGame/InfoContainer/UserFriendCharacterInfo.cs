/*
 * Caches each friend's character data by friend index and fetches data that is not yet cached from
 * the server. GetOrRequestFriendCharacterListFromServer returns a cached entry at once. Otherwise
 * it returns null and sends a request whose reply is passed to
 * UserInfoManager.SetFriendCharacterInfo and then to the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace EveryPang.OutGame
{
    public class FriendCharacterInfo
    {
        public Dictionary<int, cs_friend_char_c> dicFriendCharacterInfo_ = new Dictionary<int, cs_friend_char_c>();

        public FriendCharacterInfo()
        {
        }

        /// <summary>
        /// Inserts the entry for the index, or overwrites an existing one.
        /// </summary>
        public void InitInfo(int _uid, cs_friend_char_c _friendScoreInfoList)
        {
            if (dicFriendCharacterInfo_.ContainsKey(_uid) == false)
            {
                dicFriendCharacterInfo_.Add(_uid, _friendScoreInfoList);
            }
            else
            {
                dicFriendCharacterInfo_[_uid] = _friendScoreInfoList;
            }
        }

        public cs_friend_char_c GetFriendCharacterList(int _fuid)
        {
            if (dicFriendCharacterInfo_.ContainsKey(_fuid) == true)
            {
                return dicFriendCharacterInfo_[_fuid];
            }

            return null;
        }

        /// <summary>
        /// The callback runs only when a request is sent, so callers must handle both a non-null
        /// return and a later callback. Each call made before the reply arrives sends another
        /// request.
        /// </summary>
        public cs_friend_char_c GetOrRequestFriendCharacterListFromServer(int _fuid, Action<cs_friend_char_c> _eventRecieveComplete)
        {
            cs_friend_char_c rankInfo = GetFriendCharacterList(_fuid);
            if (rankInfo == null)
            {
                DelegateSet<cs_friend_char_c> addFBFrindInvite = DelegateSet<cs_friend_char_c>.ErrorNDataDel(
                    (cs_friend_char_c __data) =>
                    {
                        UserInfoManager.Instance.SetFriendCharacterInfo(_fuid, __data); //서버에서 응답 받은 정보를 인포 컨테이너에 저장.

                        if (_eventRecieveComplete != null) 
                            _eventRecieveComplete(__data);
                    }
                );

                WWWRequest.Requestfriend_char(addFBFrindInvite, _fuid, null);
            }

            return rankInfo;
        }
    }
}
