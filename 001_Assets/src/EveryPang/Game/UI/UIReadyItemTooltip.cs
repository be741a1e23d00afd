/*
 * A tooltip that shows text with its tail on the left, centre or right, and hides itself two
 * seconds after each show.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UIReadyItemTooltip : MonoBehaviour
	{
		public UISprite tailSprite;
		public UILabel tooltipLabel;
		
		float _currentActiveTime;
		
		public const float activeTime = 2.0f;
		
		public enum Alignment
		{
			LEFT,
			CENTER,
			RIGHT,
		}
		
		void Update()
		{
			// Update only runs while the object is active, so the timer counts only while the
			// tooltip is shown; Enable(true) resets it.
			_currentActiveTime += Time.deltaTime;
			if(_currentActiveTime >= activeTime)
			{
				Enable(false);
			}
		}
		
		public void Enable(bool enable_)
		{
			// This is the hiding path; the text and alignment are ignored when enable_ is false.
			Enable(enable_, string.Empty, Alignment.CENTER);
		}
		
		public void Enable(bool enable_, string tooltip_, Alignment alignment_)
		{
			gameObject.SetActive(enable_);
			
			if(enable_)
			{
				Vector3 tailPosition = tailSprite.transform.localPosition;
				switch(alignment_)
				{
				case Alignment.LEFT:
					// The side alignments move the tail 110 units left or right of centre.
					tailPosition.x = -110.0f;
					break;
				case Alignment.CENTER:
					tailPosition.x = 0.0f;
					break;
				case Alignment.RIGHT:
					tailPosition.x = 110.0f;
					break;
				}
				tailSprite.transform.localPosition = tailPosition;
				
				tooltipLabel.text = tooltip_;
				
				_currentActiveTime = 0.0f;
			}
		}
	}
}
