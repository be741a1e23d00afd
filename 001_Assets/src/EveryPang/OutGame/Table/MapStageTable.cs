/*
 * Builds lookup tables between stage IDs and map piece IDs for the chapter that holds a given
 * stage. InitCurStage reads each of that chapter's three map piece data texts through
 * LoadMapPieceStageInfo and turns every listed stage into a stage ID. It stores the results in a
 * flat list and in two dictionaries, one keyed by stage ID and one by map ID. IsStageInMap and
 * IsMapStageDefined read the stage dictionary. The dictionaries persist across InitCurStage calls
 * until ClearStage empties them, while the list is rebuilt on every call.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    [System.Serializable]
    public class MapStageTableInfo
    {
        public int stageID_;
        public int mapID_;
    }
	
	public class MapStageTable : MonoBehaviour 
	{
        /// <summary>
        /// Set in Awake, or found in the scene on first access. It is null if no instance exists.
        /// </summary>
        private static MapStageTable instance_ = null;
        public static MapStageTable Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = GameObject.FindObjectOfType<MapStageTable>();
                }
                return instance_;
            }
        }

        List<MapStageTableInfo> mapStageTableInfoList_ = new List<MapStageTableInfo>();
        Dictionary<int, MapStageTableInfo> dicMapStageTableInfoByStageID_ = new Dictionary<int, MapStageTableInfo>();
        Dictionary<int, List<MapStageTableInfo>> dicMapStageTableInfoListByeMapID_ = new Dictionary<int, List<MapStageTableInfo>>();

        public Dictionary<int, MapStageTableInfo> DicMapStageTableInfoByStageID
        {
            get { return dicMapStageTableInfoByStageID_; }
        }

        public Dictionary<int, List<MapStageTableInfo>> DicMapStageTableInfoListByeMapID
        {
            get { return dicMapStageTableInfoListByeMapID_; }
        }

        /// <summary>
        /// Empties both dictionaries but not the flat list.
        /// </summary>
        public void ClearStage()
        {
            dicMapStageTableInfoByStageID_.Clear();
            dicMapStageTableInfoListByeMapID_.Clear();
        }

        void Awake()
        {
            instance_ = this;
        }

        public int GetMapStageCount()
        {
            return mapStageTableInfoList_.Count;
        }
        /// <summary>
        /// Call ClearStage first when switching chapters. Otherwise stage IDs already cached make
        /// the stage dictionary's Add throw, which is logged and skipped, while the map lists still
        /// gain duplicate entries.
        /// </summary>
        public void InitCurStage(int curstage)
        {
            mapStageTableInfoList_.Clear();
            
            MyData.Data.mst_stage[] curstage1 = MyData.Data.DataManager.Getmst_stage_stage_index(curstage);

            // For an unknown stage it logs and returns with the list emptied and the dictionaries
            // untouched.
            if (curstage1.Length <= 0)
            {
                Debug.Log("Stage Data Is Null : " + curstage);
                return;
            }

            int curChapterId = curstage1[0].chapter_index;
            // The chapter count assumes 20 stages per chapter, rounded up, so 95 stages give 5.
            // Taking the minimum means the loop covers only the current chapter, or no chapter at
            // all if its index is above that count.
            int maxChapterIndex = Mathf.CeilToInt(MyData.Data.DataManager.Getmst_stages().Length / 20.0f);
            int lastChapterIndex = Mathf.Min(curChapterId, maxChapterIndex);
            for (int i = curChapterId; i <= lastChapterIndex; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int chapterIndex = i - 1;
                    // Three pieces per chapter, numbered from 1: chapter 3 gives map IDs 7, 8 and
                    // 9.
                    int mapID = chapterIndex * 3 + (j + 1);
                    MapPiece.StageInfo[] stageInfoList = LoadMapPieceStageInfo(mapID);


                    // Pieces with no data text are skipped.
                    if (stageInfoList != null)
                    {
                        for (int k = 0; k < stageInfoList.Length; k++)
                        {
                            MapPiece.StageInfo curStageInfo = stageInfoList[k];
                            // Uses the same 20-per-chapter stage numbering as
                            // MapStageInfo.SetInfo.
                            int stageID = chapterIndex * 20 + curStageInfo.stageIndexInChapter + 1;

                            mapStageTableInfoList_.Add(
                                    new MapStageTableInfo()
                                    {
                                        mapID_       = mapID,
                                        stageID_     = stageID,
                                    }
                                );
                        }
                    }
                }
            }

            // 정리.
            for (int i = 0; i < mapStageTableInfoList_.Count; i++)
            {
                MapStageTableInfo curInfo = mapStageTableInfoList_[i];

                // 스테이지 기준으로 캐시에 추가.
                try
                {
                    dicMapStageTableInfoByStageID_.Add(curInfo.stageID_, curInfo);
                }
                catch
                {
                    Debug.Log("TEST");
                }

                // 맵 기준으로 캐시에 추가.
                if (dicMapStageTableInfoListByeMapID_.ContainsKey(curInfo.mapID_) == false)
                {
                    dicMapStageTableInfoListByeMapID_.Add(curInfo.mapID_, new List<MapStageTableInfo>());
                }

                // The list is fetched from the dictionary and appended to in place.
                List<MapStageTableInfo> curMapStageInfoList = dicMapStageTableInfoListByeMapID_[curInfo.mapID_];
                curMapStageInfoList.Add(curInfo);
                dicMapStageTableInfoListByeMapID_[curInfo.mapID_] = curMapStageInfoList;
            }

        }
        MapPiece.StageInfo[] LoadMapPieceStageInfo(int map_piece_id)
        {
            MapPiece.StageInfo[] stageInfoList = null;

            // The data text's first line is a stage count and its second line a JSON array with at
            // least that many entries. Empty text yields null.
            string mapPieceData = MapPiece.ReadMapPieceDataText(map_piece_id, false);
            StringReader reader = (mapPieceData.Length > 0) ? new StringReader(mapPieceData) : null;
            if (reader != null)
            {
                int totalStageCount = int.Parse(reader.ReadLine());
                JsonData stageInfoListJson = JsonMapper.ToObject(reader.ReadLine());

                // 로드.
                stageInfoList = new MapPiece.StageInfo[totalStageCount];
                for (int i = 0; i < stageInfoList.Length; i++)
                {
                    // Each entry is deserialized on its own and cloned into the array.
                    stageInfoList[i] = (MapPiece.StageInfo)JsonMapper.ToObject<MapPiece.StageInfo>(stageInfoListJson[i].ToJson()).Clone();
                }
            }

            return stageInfoList;
        }

        public bool IsStageInMap(int _stageID, int _mapID)
        {
            if (DicMapStageTableInfoByStageID.ContainsKey(_stageID) &&
                DicMapStageTableInfoByStageID[_stageID].mapID_ == _mapID)
            {
                return true;
            }
            return false;
        }

        public bool IsMapStageDefined(int _stageID, out int _outMapID)
        {
            _outMapID = 0;
            try
            {
                // A missing stage ID throws KeyNotFoundException, which is caught, so the method
                // returns false with _outMapID left at 0.
                MapStageTableInfo defMapStageInfo = DicMapStageTableInfoByStageID[_stageID];
                _outMapID = defMapStageInfo.mapID_;
                return true;
            }
            catch
            {

            }
            return false;
        }
	}
}
