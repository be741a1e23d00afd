using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
	// 캐릭터별 퍼즐 조각 위치 : Resources/PuzzlePositionData 텍스트(캐릭터 ID, 조각 위치 x y ... 한 줄에 한 캐릭터)
	public class PuzzlePositionDatas : Singleton<PuzzlePositionDatas>
	{
		private Dictionary<string, PuzzleData> puzzleDatas_ = new Dictionary<string, PuzzleData>();

		protected override void Init()
		{
			TextAsset text = Resources.Load<TextAsset>("PuzzlePositionData");
			if (text == null)
			{
				return;
			}

			foreach (string line in text.text.Split('\n'))
			{
				string[] values = line.Trim().Split(' ');
				if (values.Length < 3)
				{
					continue;
				}

				PuzzleData data = new PuzzleData();
				data.PuzzleTableID = values[0];
				for (int i = 1; i + 1 < values.Length; i += 2)
				{
					data.PuzzlePositionList.Add(new PuzzlePosition(double.Parse(values[i]), double.Parse(values[i + 1])));
				}
				puzzleDatas_[data.PuzzleTableID] = data;
			}
		}

		public PuzzleData GetPositionDataFromTable(int _charMidx)
		{
			PuzzleData data;
			return puzzleDatas_.TryGetValue(_charMidx.ToString(), out data) ? data : null;
		}
	}
}
