using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    // 퍼즐 조각 위치 테이블 (Resources/Table/PuzzlePositionData) : 한 줄에 "테이블ID<tab>x,y x,y ..."
    // 테이블 ID 는 캐릭터의 조각 수(mst_character.piece_vol)
    public class PuzzlePositionDatas : Singleton<PuzzlePositionDatas>
    {
        const string TABLE_PATH = "Table/PuzzlePositionData";

        Dictionary<string, PuzzleData> dicPuzzleData_ = new Dictionary<string, PuzzleData>();

        protected override void Init()
        {
            TextAsset table = Resources.Load<TextAsset>(TABLE_PATH);
            if (table == null)
            {
                Debug.Log("PuzzlePositionDatas - no table : " + TABLE_PATH);
                return;
            }

            foreach (string line in table.text.Split('\n'))
            {
                string[] cols = line.Trim().Split('\t');
                if (cols.Length < 2)
                {
                    continue;
                }

                PuzzleData data = new PuzzleData();
                data.PuzzleTableID = cols[0];
                foreach (string pos in cols[1].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] xy = pos.Split(',');
                    data.PuzzlePositionList.Add(new PuzzlePosition(double.Parse(xy[0]), double.Parse(xy[1])));
                }
                dicPuzzleData_[data.PuzzleTableID] = data;
            }
        }

        public PuzzleData GetPositionDataFromTable(int _charMidx)
        {
            MyData.Data.mst_character charTable = MyData.Data.DataManager.Getmst_character(_charMidx);
            if (charTable == null)
            {
                return null;
            }

            PuzzleData data = null;
            dicPuzzleData_.TryGetValue(charTable.piece_vol.ToString(), out data);
            return data;
        }
    }
}
