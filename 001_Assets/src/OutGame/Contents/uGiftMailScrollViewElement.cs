/*
 * Gift-tab mail row; SetInfo only forwards to the base class, which fills every label.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	public class uGiftMailScrollViewElement : uMailScrollViewElementBase 
	{
		public override void SetInfo(uMailList.MailType _mailType, int _index)
		{
			base.SetInfo(_mailType, _index);
		}
	}
}
