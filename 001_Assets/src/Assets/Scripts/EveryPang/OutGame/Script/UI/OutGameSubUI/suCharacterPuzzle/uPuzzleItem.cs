using UnityEngine;

namespace EveryPang.OutGame
{
	// 퍼즐 조각 하나 : 캐릭터(tableID)의 몇 번째(indexID, 1부터) 조각인지와 그 아이콘
	public class uPuzzleItem : MonoBehaviour
	{
		public UISprite puzzleIcon;

		public int tableID;
		public int indexID;

		public System.Action<uPuzzleItem> ClickDel { get; set; }

		public void SetIcon(int _charMidx, int _index)
		{
			tableID = _charMidx;
			indexID = _index;
			puzzleIcon.spriteName = string.Format("{0}_{1}", _charMidx, _index);
		}

		public void OnClick()
		{
			if (ClickDel != null)
			{
				ClickDel(this);
			}
		}
	}
}
