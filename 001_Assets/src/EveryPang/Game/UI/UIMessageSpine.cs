/*
 * A message that, each time it is shown, restarts its Animator enter state and a Spine skeleton
 * playing "fx" once on track 0.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UIMessageSpine : UIMessageBase
	{
		public SkeletonAnimation skeletonAnimation;
		
		protected override void EnableStart()
		{
			base.EnableStart();
		}
		
		public override void Enable(bool enable_)
		{
			base.Enable(enable_);
			
			if(isEnable)
			{
				animator.Play("SpineMessage-Enable", 0, 0.0f);
				
				// The skeleton is reset before the new animation is set, so each show starts
				// fresh.
				skeletonAnimation.Reset();
				skeletonAnimation.state.SetAnimation(0, "fx", false);
			}
			else
			{
				animator.Play("Message-Disable", 0, 0.0f);
			}
		}
	}
}
