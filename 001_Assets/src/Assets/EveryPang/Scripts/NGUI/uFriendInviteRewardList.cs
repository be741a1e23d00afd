/*
 * Fills the fixed set of reward rows from the reward table and the user's invite reward info, then
 * handles a row's receive press. Init pairs row i with table entry i and with the numbered
 * received flag and friend id fields 1 to 5. A press sends a reward request. On success it updates
 * goods and characters and marks the row received. It then fetches the invite reward info again,
 * and only after that shows the reward popup.
 */
namespace EveryPang.OutGame
{
    using MyData.Data;
    using UnityEngine;

    public class uFriendInviteRewardList : MonoBehaviour
    {
        [SerializeField]
        uFriendInviteRewardContent[] contentList_;

        [SerializeField]
        UILabel tipMessage_;


        public void Init()
        {
            // Row i uses table entry i, so the table must hold at least as many entries as
            // contentList_.
            MST_INVITE_REWARD[] rewardList = DataManager.GetMST_INVITE_REWARDs();
            cs_friend_invite_reward_info_c friendInviteRewardInfo = UserInfoManager.Instance.UserInfo.GameFriendInfo.inviterewardinfo;

            for (int i = 0; i < this.contentList_.Length; i++)
            {
                MST_INVITE_REWARD rewardInfo = rewardList[i];

                bool isRerceivedReward = false;
                string friend_fbid = string.Empty;
                // Info fields are numbered from 1; a row past the fifth keeps received false and
                // an empty friend id.
                switch (i + 1)
                {
                    case 1:
                        isRerceivedReward = System.Convert.ToBoolean(friendInviteRewardInfo.get_time_1);
                        friend_fbid = friendInviteRewardInfo.f_fb_id_1;
                        break;

                    case 2:
                        isRerceivedReward = System.Convert.ToBoolean(friendInviteRewardInfo.get_time_2);
                        friend_fbid = friendInviteRewardInfo.f_fb_id_2;
                        break;

                    case 3:
                        isRerceivedReward = System.Convert.ToBoolean(friendInviteRewardInfo.get_time_3);
                        friend_fbid = friendInviteRewardInfo.f_fb_id_3;
                        break;

                    case 4:
                        isRerceivedReward = System.Convert.ToBoolean(friendInviteRewardInfo.get_time_4);
                        friend_fbid = friendInviteRewardInfo.f_fb_id_4;
                        break;

                    case 5:
                        isRerceivedReward = System.Convert.ToBoolean(friendInviteRewardInfo.get_time_5);
                        friend_fbid = friendInviteRewardInfo.f_fb_id_5;
                        break;
                }


                contentList_[i].Init(this, rewardInfo, isRerceivedReward, friend_fbid);
            }
        }

        public void OnClickInviteRewardButton(uFriendInviteRewardContent _rewardContent)
        {
            DelegateSet<cs_friend_invite_reward_c> dataSet = DelegateSet<cs_friend_invite_reward_c>.ErrorNDataDel(
                    __recievedData =>
                    {
                        // The returned goods and characters are applied before the row switches to
                        // its received state.
                        UserInfoManager.Instance.UpdateGoods(__recievedData.final_goods_info);
                        UserInfoManager.Instance.UpdateCharacterInfos(__recievedData.char_info);

                        _rewardContent.UpdateInfo(true);

                        // A second request refreshes the invite reward info; the popup waits for
                        // it, so UpdateInviteReward has stored the new counts first.
                        DelegateSet<cs_friend_invite_reward_info_c> dataSet2 = DelegateSet<cs_friend_invite_reward_info_c>.DefaultErrorParsing;
                        dataSet2.AddCompleteDataDel(
                            data =>
                            {
                                UserInfoManager.Instance.UpdateInviteReward(data);
                                OutGameUIManager.Instance.CheckAllTypesRewardAndShowGetPopup(__recievedData.get_goods_info, null, __recievedData.char_info, null, true, false);
                            });
                        WWWRequest.Requestfriend_invite_reward_info(dataSet2, null);
                    });
            // The reward is identified by the pressed row's table id.
            WWWRequest.Requestfriend_invite_reward(dataSet, _rewardContent.RewardTableInfo_.id, null);
        }
    }
}
