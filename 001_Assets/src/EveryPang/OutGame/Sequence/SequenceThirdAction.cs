/*
 * Step that requests friend invite reward info through a delegate set built around
 * UserInfoManager.UpdateInviteReward, and finishes when the request completes.
 */
using UnityEngine.SceneManagement;

namespace EveryPang.OutGame
{
	public class SequenceInviteFriend : SequenceBase
	{
		public override SequenceType type { get { return SequenceType.INVITEFRIEND; } }
		public override string Message { get { return "초대정보 확인중"; } }

		public override void SetSequence()
		{
			base.SetSequence();

			// 친구 초대 보상 정보 (uFriendInviteRewardList)
			var CompleteFunc = DelegateSet<cs_friend_invite_reward_info_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateInviteReward);
			// The completion delegate marks the step finished, so a coroutine yielding on it
			// resumes.
			CompleteFunc.SetCompleteDel(() =>
			{
				IsEnd = true;
			});
			WWWRequest.Requestfriend_invite_reward_info(CompleteFunc, null);
		}
	}
}
