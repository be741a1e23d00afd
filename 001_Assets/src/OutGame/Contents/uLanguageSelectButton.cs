/*
 * A list button that shows a language mark sprite and reports clicks to a delegate supplied by the
 * caller. Either SetInfo overload picks the sprite by prefixing the language code with "btn_lan_"
 * and stores the click callback, and OnClickLanguageButton passes this item back to that callback.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
	using System;
	using MyData.Data;

	public class uLanguageSelectButton : MonoBehaviour , IListItem
	{

		public UIDragScrollView dragview;

		private GameObject mGameObject;

		public UIDragScrollView DragScrollView{
			get{ return dragview; }
		}
		public GameObject CachedGameObject{
			get {
				// Caches gameObject on first access so later reads reuse the stored reference.
				if (mGameObject == null)
				{
					mGameObject = gameObject;
				}
				return mGameObject;
			}
		}

		public Action<IListItem> clickDel { get; set; }

		public int scrollIndex;
		public UISprite languageMarkImg_ = null;

		private MyData.Data.language languageTableInfo_;

		public void SetInfo (string language, int index, Action<IListItem> click)
		{
			scrollIndex = index;
			languageMarkImg_.spriteName = "btn_lan_" + language;

			clickDel = click;
		}

		/// <summary>
		/// Unlike the string overload, this one leaves scrollIndex unchanged and keeps the table
		/// row instead.
		/// </summary>
		public void SetInfo (MyData.Data.language _languageTableInfo, Action<IListItem> click)
		{
			languageTableInfo_ = _languageTableInfo;
			languageMarkImg_.spriteName = "btn_lan_" + _languageTableInfo.language_code;

			clickDel = click;
		}

		public void OnClickLanguageButton()
		{
			if( clickDel != null )	clickDel( this );
		}
		
	}

}
