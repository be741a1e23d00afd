/*
 * Out-game main-screen base that records the option passed to its lifecycle hooks and closes
 * itself through OutGameUIManager. Open-side hooks overwrite OpenOption and close-side hooks
 * overwrite CloseOption. Whichever hook ran last wins, and a call without an argument sets the
 * option to null.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uOutGameMainUIBase : uOutGameUIBase
    {
		private OutGameUIOptionBase openOption_;
		private OutGameUIOptionBase closeOption_;

		public OutGameUIOptionBase OpenOption { get { return openOption_; } }
		public OutGameUIOptionBase CloseOption { get { return closeOption_; } }

		public virtual void OnBeforeOpened(OutGameUIOptionBase _optionBase = null)
		{
			openOption_ = _optionBase;
		}

		public virtual void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			openOption_ = _optionBase;
		}

		public virtual void OnFadeIn(OutGameUIOptionBase _optionBase = null)
		{
			openOption_ = _optionBase;
		}

		public virtual void OnBeforeClosed(OutGameUIOptionBase _optionBase = null)
		{
			closeOption_ = _optionBase;
		}

		public virtual void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			closeOption_ = _optionBase;
		}

		public virtual eOutGameMainUIType GetUIType()
		{
			return eOutGameMainUIType.None;
		}

		public override void OnClickClose()
		{
			base.OnClickClose();

			// Only the manager's current main UI closes the main screen, so a close click on an
			// instance that isn't current doesn't close another screen.
			if(OutGameUIManager.Instance.CurMainUI_ == this)
			{
				OutGameUIManager.Instance.CloseMainUI();
			}
		}
    }
}
