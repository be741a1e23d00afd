/*
 * A dialog that shows the current stage's mission icon and localized text, then closes after
 * activeTime seconds or when the close button is pressed while its controls are enabled.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class UIMissionDialog :  UIDialogBase
	{
	    public UIMissionIcon missionIcon;
		public UILabel missionLabel;
		
		public float activeTime;
		
		float _currentActiveTime;
		
		protected override void Update()
		{
			base.Update();
			
			// There is no activeTime > 0 check here, so a value of zero or below closes the dialog
			// on the first Update after it is shown.
			if(isEnable)
			{
				_currentActiveTime += Time.deltaTime;
				
				if(_currentActiveTime >= activeTime)
				{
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
		
		public override void Enable(bool enable_)
		{
			base.Enable(enable_);
			
			if(isEnable)
			{
				// The timer restarts only on show. The label key combines "mission_" with the enum
				// name of the stage kind, for example mission_HitBoss.
				_currentActiveTime = 0f;
                missionIcon.Init(GameStageManager.I.stageInfo.missionInfo);
                missionLabel.text = StringLocalUtil.GetStrTable(string.Format("mission_{0}", GameStageManager.I.stageInfo.missionInfo.stageKind));

                Evdanix.GameSoundManager.I.PlaySound("UI", "show-mission");
			}
		}
	}
}
