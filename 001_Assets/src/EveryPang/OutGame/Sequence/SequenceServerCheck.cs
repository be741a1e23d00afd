/*
 * Step that resets itself, then requests a server connection and finishes when the connection
 * callback sets IsEnd.
 */
namespace EveryPang.OutGame
{
	public class SequenceServerCheck : SequenceBase
	{
		protected bool IsRequest;

		public override SequenceType type { get { return SequenceType.SERVERSTATE; } }
		public override string Message { get { return "서버 확인중"; } }

		public override void SetSequence()
		{
			base.SetSequence();

			NetworkManager.Instance.RequestServerConnect(() => IsEnd = true);
		}
	}
}
