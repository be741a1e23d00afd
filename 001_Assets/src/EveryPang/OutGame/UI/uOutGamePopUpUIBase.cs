/*
 * Popup base that records its open and close options and runs a one-shot onClosed_ handler when it
 * closes. IsQuit is a static flag shared by all popups.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uOutGamePopUpUIBase : uOutGameUIBase
	{
		private OutGameUIOptionBase openOption_;
		private OutGameUIOptionBase closeOption_;
		public System.Action onClosed_;
      
		public static bool IsQuit {get;set;}

		public OutGameUIOptionBase OpenOption { get { return openOption_; } }
		public OutGameUIOptionBase CloseOption { get { return closeOption_; } }

		public virtual void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			openOption_ = _optionBase;
		}

		public virtual void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			closeOption_ = _optionBase;
			// The handler is cleared before it runs, so it fires once per assignment, and a new
			// handler set inside it survives.
			Action _cachedAction = onClosed_;
			onClosed_ = null;
			if(_cachedAction != null)
			{
				_cachedAction();
			}
		}

		public virtual eOutGamePopUpUIType GetUIType()
		{
			return eOutGamePopUpUIType.None;
		}
	}
}
