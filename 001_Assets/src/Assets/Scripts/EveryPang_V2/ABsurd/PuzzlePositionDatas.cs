using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터별 퍼즐 조각 위치표 : Resources/PuzzlePosition/<캐릭터 midx> 텍스트, 한 줄에 조각 하나 "x,y"
	public class PuzzlePositionDatas : Singleton<PuzzlePositionDatas>
	{
		const string PositionTablePath = "PuzzlePosition/";

		private Dictionary<int, PuzzleData> cachedDatas_;

		protected override void Init()
		{
			cachedDatas_ = new Dictionary<int, PuzzleData>();
		}

		public PuzzleData GetPositionDataFromTable(int _charMidx)
		{
			PuzzleData data;
			if (cachedDatas_.TryGetValue(_charMidx, out data))
			{
				return data;
			}

			TextAsset table = Resources.Load<TextAsset>(PositionTablePath + _charMidx);
			if (table != null)
			{
				data = new PuzzleData();
				data.PuzzleTableID = _charMidx.ToString();
				foreach (string line in table.text.Split('\n'))
				{
					string[] xy = line.Trim().Split(',');
					if (xy.Length == 2)
					{
						data.PuzzlePositionList.Add(new PuzzlePosition(double.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), double.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture)));
					}
				}
			}
			cachedDatas_[_charMidx] = data;
			return data;
		}
	}
}
