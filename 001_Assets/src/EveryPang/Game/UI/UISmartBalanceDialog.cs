/*
 * A dialog that closes itself after activeTime seconds while shown, or when the close button is
 * pressed while its controls are enabled.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class UISmartBalanceDialog : UIDialogBase
    {
        public float activeTime;
		
		float _currentActiveTime;
		
		protected override void Update()
		{
			base.Update();
			
			if(isEnable)
			{
				_currentActiveTime += Time.deltaTime;
				if(_currentActiveTime >= activeTime)
				{
					// The timer is reset only here, since this class restarts it nowhere else.
					_currentActiveTime = 0f;
					Enable(false);
				}
			}
		}
		
		public void OnCloseButtonDown()
		{
			if(!isEnable)
				return;
			
			if(!isEnableSelectable)
				return;
			
			Enable(false);
		}
    }
}
