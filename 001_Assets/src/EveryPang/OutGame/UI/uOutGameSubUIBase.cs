/*
 * Sub-screen base that records its open and close options and runs a one-shot onClosed_ handler
 * when it closes.
 */
using UnityEngine;
using System;

namespace EveryPang.OutGame
{
    public class uOutGameSubUIBase : uOutGameUIBase
    {
		private OutGameUIOptionBase openOption_;
		private OutGameUIOptionBase closeOption_;
		public System.Action onClosed_;

		public OutGameUIOptionBase OpenOption { get { return openOption_; } }
		public OutGameUIOptionBase CloseOption { get { return closeOption_; } }

		public virtual void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			openOption_ = _optionBase;
		}

		public virtual void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			closeOption_ = _optionBase;

			// The handler is cleared before it runs, so it fires once, and a handler set during it
			// is kept for the next close.
			var cachedAction = onClosed_;
			onClosed_ = null;
			if(cachedAction != null)
			{
				cachedAction();
			}
		}

		public virtual eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.None;
		}
    }
}
