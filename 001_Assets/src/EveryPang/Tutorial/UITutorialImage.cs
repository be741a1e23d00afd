/*
 * Tutorial panel that shows a horizontal strip of pages. It sets endTutorial once tutotialTime
 * seconds pass on a page. NextPage advances the page, restarts that timer and slides the sprite
 * left at scrollSpeed until it reaches the page's offset.
 */
namespace EveryPang
{
	using UnityEngine;

	public class UITutorialImage : UITutorialBase 
	{
		public UI2DSprite sprite;

		public const float scrollSpeed = 1000.0f;
		public const float tutotialTime = 2.0f;

		public int currentPage{ get; private set;}
		public int maxPage = 1;

		private bool _pageScroll = false;
		private float _pageTime = 0;

		void Update()
		{		
			Update_EndTutorial ();		
			Update_PageScroll ();
		}

		void Update_EndTutorial()
		{
			if (endTutorial)
				return;


			_pageTime += Time.deltaTime;
			if (_pageTime >= tutotialTime) {
				endTutorial = true;
			}
		}

		void Update_PageScroll()
		{
			if (_pageScroll == false)
				return;


			// Each page is 460 units wide, so page 3 gives a target x of -920. The sprite only
			// moves left and is clamped at the target, which ends the scroll.
			float amount = - (currentPage - 1) * 460;
			Vector3 pos = sprite.transform.localPosition;
			pos.x += -scrollSpeed * Time.deltaTime;

			if (pos.x <= amount)
			{
				pos.x = amount;
				_pageScroll = false;
			}

			sprite.transform.localPosition = pos;
		}

		public override void Init()
		{
			base.Init ();
			currentPage = 1;
		}

		public void NextPage(){
			if (currentPage >= maxPage)
				return;

			currentPage += 1;
			_pageScroll = true;	
			endTutorial = false;
			_pageTime = 0;
		}
	}

}
