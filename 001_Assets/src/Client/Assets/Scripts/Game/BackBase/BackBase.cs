/*
 * Base for background tiles: it tags the object as BACK, and SetBack stores the given info,
 * activates the object and applies the info's level.
 */
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
	public class BackBase : ObjectBase
	{
		[HideInInspector]
		public BackInfo backInfo = new BackInfo();

		protected override void Awake()
		{
			base.Awake();

			objectType = ObjectType.BACK;
		}

		public virtual void SetBack(BackInfo back_info)
		{
			backInfo = (BackInfo)back_info.Clone();

			gameObject.SetActive(true);
			SetLevel(backInfo.level);
		}
	}
}
