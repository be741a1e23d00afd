/*
 * Base for hidden objects spread over a group of cells. It marks itself as a HIDING object on
 * Awake and copies its info in SetHiding, where only the instance whose info reports IsBenchmark
 * keeps a visible sprite, scaled and offset by the group size.
 */
using System.Collections.Generic;
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
	public class HidingBase : ObjectBase
	{
		#region - Variable -

		[HideInInspector]
		public HidingInfo hidingInfo = new HidingInfo();

		#endregion

		#region - Event -

		protected override void Awake()
		{
			base.Awake();

			objectType = Define.ObjectType.HIDING;
		}

		#endregion

		#region - Method -


		/// <summary>
		/// Hiding 정보 셋업
		/// </summary>
		public virtual void SetHiding(HidingInfo hiding_info)
		{
			// The coordinate list is copied into a new list so the stored info does not share it
			// with the caller's.
			hidingInfo = hiding_info.Clone() as HidingInfo;
			hidingInfo.groupCoordList = new List<Point>(hiding_info.groupCoordList);

			gameObject.SetActive(true);

			if (hidingInfo.IsBenchmark())
			{
				// Size 0 gives scale 1/3 and no offset; size 2 gives scale 1.0 and an offset of
				// (84, -84), 42 units per size step.
				float ratio = ((int)(hidingInfo.size) + 1) / 3.0f;

				float block_position = 42.0f;
				sprite.transform.localScale = new Vector3(ratio, ratio, 1.0f);
				sprite.transform.localPosition = new Vector3((int)hidingInfo.size * block_position, -(int)hidingInfo.size * block_position);
			}
			else
			{
				sprite.gameObject.SetActive(false);
			}
		}
		#endregion
	}
}
