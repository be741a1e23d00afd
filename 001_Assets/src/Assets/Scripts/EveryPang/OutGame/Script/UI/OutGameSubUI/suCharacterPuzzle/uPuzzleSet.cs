using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터 퍼즐판 : 조각 수(mst_character.piece_vol)만큼 조각을 배치하고, 보유한 조각(char_piece.piece 의 '1')만 채워 보여준다
	public class uPuzzleSet : MonoBehaviour
	{
		[SerializeField]
		private uPuzzleItem itemPrefab_;

		private List<uPuzzleItem> items_ = new List<uPuzzleItem>();

		public void LoadPuzzle(int _charMidx)
		{
			MyData.Data.mst_character charTable = MyData.Data.DataManager.Getmst_character(_charMidx);
			int pieceCount = charTable != null ? charTable.piece_vol : 0;
			PuzzleData positionData = Singleton<PuzzlePositionDatas>.Instance.GetPositionDataFromTable(_charMidx);
			UIAtlas atlas = ResourceManager.Instance.LoadPuzzleAtlas(_charMidx);

			itemPrefab_.gameObject.SetActive(false);
			while (items_.Count < pieceCount)
			{
				GameObject obj = NGUITools.AddChild(gameObject, itemPrefab_.gameObject);
				items_.Add(obj.GetComponent<uPuzzleItem>());
			}

			for (int i = 0; i < items_.Count; ++i)
			{
				uPuzzleItem item = items_[i];
				item.gameObject.SetActive(i < pieceCount);
				if (i >= pieceCount)
				{
					continue;
				}

				item.puzzleIcon.atlas = atlas;
				item.SetIcon(_charMidx, i + 1);
				if (positionData != null && i < positionData.PuzzlePositionList.Count)
				{
					item.transform.localPosition = positionData.PuzzlePositionList[i].ToVector3();
				}
			}
		}

		public void UpdateIndexer(char_piece _pieceData, System.Action<uPuzzleItem> _onClickItem = null)
		{
			for (int i = 0; i < items_.Count; ++i)
			{
				bool hasPiece = _pieceData != null && _pieceData.piece != null && i < _pieceData.piece.Length && _pieceData.piece[i] == '1';
				ChangePuzzleState(hasPiece, i);
				items_[i].ClickDel = _onClickItem;
			}
		}

		public void ChangePuzzleState(bool _hasPiece, int _index)
		{
			if (_index < 0 || _index >= items_.Count)
			{
				return;
			}

			items_[_index].puzzleIcon.gameObject.SetActive(_hasPiece);
		}
	}
}
