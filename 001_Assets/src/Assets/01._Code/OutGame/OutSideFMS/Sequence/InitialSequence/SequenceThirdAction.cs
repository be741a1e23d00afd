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
		}
	}
}
