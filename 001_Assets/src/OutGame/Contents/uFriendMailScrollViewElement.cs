/*
 * Friend-tab mail row whose filling is done entirely by the shared base SetInfo.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	public class uFriendMailScrollViewElement : uMailScrollViewElementBase {
		public override void SetInfo(uMailList.MailType _mailType, int _index)
		{
			base.SetInfo(_mailType, _index);
		}
	}
}
