/*
 * Achievement sub-UI whose open and close hand off to the base class. Closing plays the
 * tweenStarter_ "close" tween, and the UI is removed through OutGameUIManager only when that tween
 * ends.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	public class suAchieve : uOutGameSubUIBase {

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_Achieve;
		}

		public override void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			base.OnClosed(_optionBase);
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);
		}

		[SerializeField]
		uTweenStarter tweenStarter_;
		public override void OnClickClose()
		{
			base.OnClickClose();

			tweenStarter_.PlayForward("close", () => {
				OutGameUIManager.Instance.CloseSubUI(this);
			});
		}

		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}

}
