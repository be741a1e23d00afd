using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 퍼즐 조각 하나 : 캐릭터(tableID)의 indexID 번째(1부터) 조각 이미지
	public class uPuzzleItem : MonoBehaviour
	{
		public UISprite puzzleIcon;

		public int tableID { get; private set; }
		public int indexID { get; private set; }

		public void SetIcon(int _charMidx, int _index)
		{
			tableID = _charMidx;
			indexID = _index;
			puzzleIcon.spriteName = _index.ToString();
		}
	}
}
