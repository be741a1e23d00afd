/*
 * Resizes the attached UIWidget every frame to the screen size converted into UIRoot units along
 * one axis, and exposes the result through ResultWidth_ and ResultHeight_.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	/// <summary>
	/// 화면 비율에 맟춰 텍스쳐의 크기를 조절함.
	/// </summary>
	public class uScreenSizeTexture : MonoBehaviour
	{
		public enum FitDirection
		{
			Height,
			Width
		}

		/// <summary>
		/// The cache widget_.
		/// </summary>
		private UIWidget widget_;

		[SerializeField]
		private Camera cam_;

		[SerializeField]
		private UIRoot uiRoot_;

		private int resultWidth_;
		private int resultHeight_;

		[SerializeField]
		private FitDirection fitDirection_;

		public int ResultWidth_ { get { return resultWidth_; } }
		public int ResultHeight_ { get { return resultHeight_; } }

		void Awake()
		{
			widget_ = GetComponent<UIWidget>();
		
			FitScreen();
		}

		void Update()
		{
			FitScreen();
		}

		private void FitScreen()
		{
			float ratio = 1.0f;
		
			switch(fitDirection_)
			{
				case FitDirection.Height : 
					float manualHeight = uiRoot_.manualHeight;
					// Example: manualHeight 540 on a 1920x1080 screen gives ratio 0.5, so the
					// widget becomes 960x540 and fills the height exactly.
					ratio = manualHeight / (float)Screen.height; 
					break;

				case FitDirection.Width :
					float manualWidth = uiRoot_.manualWidth;
					ratio = manualWidth / (float)Screen.width; 		
					break;
          			}

			// Both sides use the same ratio, so the screen's aspect is kept; the int cast drops
			// fractions.
			resultWidth_ = (int)((float)Screen.width * ratio);
			resultHeight_ = (int)((float)Screen.height * ratio);

			widget_.width = resultWidth_;
			widget_.height = resultHeight_;		
		}
	}
}
