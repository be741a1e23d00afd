using System.Collections.Generic;
using UnityEngine;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    public class SequenceGameFriend : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.GAMEFRIEND;
            }
        }

        public override string Message { get { return "게임 친구 정보"; } }

        public override void SetSequence()
        {
            base.SetSequence();

            // 플랫폼 친구를 서버에 알리고 게임을 하는 친구 목록을 받는다
            bool isFacebook = PlatformManager.Instance.IsFacebookLoggedIn();
            List<string> ids = new List<string>();
            if (isFacebook)
            {
                foreach (var friend in PlatformManager.Instance.cachedFriendListFacebook)
                    ids.Add(friend.IdpID);
            }
            else
            {
                foreach (var friend in PlatformManager.Instance.cachedFriendList)
                    ids.Add(friend.playerId);
            }

            var frienddel = DelegateSet<cs_friend_add_c>.ErrorNDataDel((data) =>
            {
                List<friend_list> gamefriends = new List<friend_list>();
                if (data.friend_list != null)
                    gamefriends.AddRange(data.friend_list);

                UserInfoManager.Instance.GameFriend.SetTotalFriendList(gamefriends, new List<friend_list>());
                IsEnd = true;
            });

            WWWRequest.Requestfriend_add(frienddel, ids.ToArray(), isFacebook, null);
        }
    }
}
