using System;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 퍼즐판 : 조각들(items_)에 캐릭터 퍼즐 아틀라스를 붙이고, 모은 조각(char_piece.piece 의 '1')만 보여 준다
	public class uPuzzleSet : MonoBehaviour
	{
		[SerializeField]
		private uPuzzleItem[] items_ = new uPuzzleItem[0];

		public void LoadPuzzle(int _charMidx)
		{
			UIAtlas atlas = ResourceManager.Instance.LoadPuzzleAtlas(_charMidx);
			for (int i = 0; i < items_.Length; ++i)
			{
				items_[i].puzzleIcon.atlas = atlas;
				items_[i].SetIcon(_charMidx, i + 1);
			}
		}

		public void UpdateIndexer(char_piece _pieceData, Action<uPuzzleItem> _onClick = null)
		{
			for (int i = 0; i < items_.Length; ++i)
			{
				bool isGot = _pieceData != null && _pieceData.piece != null && i < _pieceData.piece.Length && _pieceData.piece[i] == '1';
				ChangePuzzleState(isGot, i);

				UIButton button = items_[i].GetComponent<UIButton>();
				if (button != null)
				{
					uPuzzleItem item = items_[i];
					button.onClick.Clear();
					if (_onClick != null)
					{
						button.onClick.Add(new EventDelegate(() => _onClick(item)));
					}
				}
			}
		}

		// _index : 0부터
		public void ChangePuzzleState(bool _isGot, int _index)
		{
			if (_index < 0 || _index >= items_.Length)
			{
				return;
			}
			items_[_index].puzzleIcon.gameObject.SetActive(_isGot);
		}
	}
}
