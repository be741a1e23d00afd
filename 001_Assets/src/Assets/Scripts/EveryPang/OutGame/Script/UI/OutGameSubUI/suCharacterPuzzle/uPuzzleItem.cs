using System;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 퍼즐 조각 하나 : 캐릭터 퍼즐 아틀라스의 조각 그림(1부터), 모은 조각만 보임, 누르면 clickDel
	public class uPuzzleItem : MonoBehaviour
	{
		public UISprite puzzleIcon;

		public int tableID { get; private set; }
		public int indexID { get; private set; }

		public Action<uPuzzleItem> clickDel { get; set; }

		public void SetIcon(int _tableID, int _indexID)
		{
			tableID = _tableID;
			indexID = _indexID;
			puzzleIcon.spriteName = _indexID.ToString();
		}

		public void SetState(bool _isGet)
		{
			puzzleIcon.gameObject.SetActive(_isGet);
		}

		public void OnClick()
		{
			if (clickDel != null)
			{
				clickDel(this);
			}
		}
	}
}
