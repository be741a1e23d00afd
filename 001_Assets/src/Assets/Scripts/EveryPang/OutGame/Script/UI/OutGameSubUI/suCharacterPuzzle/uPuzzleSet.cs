using System;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 퍼즐 판 : 조각(uPuzzleItem)들에 캐릭터 퍼즐 그림을 넣고, char_piece.piece("0110"...)의 '1' 조각을 켠다
	public class uPuzzleSet : MonoBehaviour
	{
		[SerializeField]
		private uPuzzleItem[] puzzleItems_ = new uPuzzleItem[0];

		public void LoadPuzzle(int _charMidx)
		{
			UIAtlas atlas = ResourceManager.Instance.LoadPuzzleAtlas(_charMidx);
			for (int i = 0; i < puzzleItems_.Length; ++i)
			{
				puzzleItems_[i].puzzleIcon.atlas = atlas;
				puzzleItems_[i].SetIcon(_charMidx, i + 1);
			}
		}

		public void UpdateIndexer(char_piece _pieceData, Action<uPuzzleItem> _onClick = null)
		{
			for (int i = 0; i < puzzleItems_.Length; ++i)
			{
				bool isGet = _pieceData != null && _pieceData.piece != null && i < _pieceData.piece.Length && _pieceData.piece[i] == '1';
				ChangePuzzleState(isGet, i);
				puzzleItems_[i].clickDel = _onClick;
			}
		}

		public void ChangePuzzleState(bool _isGet, int _index)
		{
			if (_index < 0 || _index >= puzzleItems_.Length)
			{
				return;
			}
			puzzleItems_[_index].SetState(_isGet);
		}
	}
}
