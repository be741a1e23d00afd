/*
 * An image message that keeps its sprite hidden outside the visible period and plays the matching
 * Animator state on show or hide.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UIMessageImage : UIMessageBase
	{
		public UISprite sprite;
		
		protected override void Awake()
		{
			base.Awake();
			
			// The sprite starts hidden; EnableStart reveals it and DisableEnd hides it again.
			sprite.gameObject.SetActive(false);
		}
		
		protected override void EnableStart()
		{
			base.EnableStart();
			
			sprite.gameObject.SetActive(true);
		}
		
		protected override void DisableEnd()
		{
			sprite.gameObject.SetActive(false);
			base.DisableEnd();
		}
		
		public override void Enable(bool enable_)
		{
			base.Enable(enable_);
			
			if(isEnable)
			{
				// A normalized time of 0 restarts the state from the beginning even if it is
				// already playing.
				animator.Play("ImageMessage-Enable", 0, 0.0f);
			}
			else
			{
				animator.Play("Message-Disable", 0, 0.0f);
			}
		}
	}
}
