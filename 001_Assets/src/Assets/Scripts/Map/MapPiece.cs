/*
 * MapPiece is one background section of the map, identified by chapter, index within the chapter
 * and a global piece id. Init sets the ids and background texture. Outside tool mode, Update polls
 * each frame until the piece's chapter data exists in user info, then calls LoadData once.
 * LoadData parses a four-line text layout, builds stage markers and their path dots synchronously,
 * then spawns decoration prefabs one at a time in a coroutine. createStageInfoEnd and
 * createMapDecorObjectEnd mark the end of each phase. Decorations carrying uRestorableMapBuilding
 * or MapChapterLock are tracked for UpdateData and the chapter lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using MyData.Data;
using UnityEngine;
using Random = UnityEngine.Random;
 
namespace EveryPang.OutGame
{
public class MapPiece : MonoBehaviour
{
    /// <summary>
    /// Coordinates are stored as doubles for JSON mapping. Converting to Vector3 narrows them to
    /// float and sets z to 0, and converting from Vector3 drops z.
    /// </summary>
    public struct Position
    {
        public double x;
        public double y;

        public Position(double x_, double y_)
        {
            x = x_;
            y = y_;
        }

        public static implicit operator Position(Vector3 vector_) { return new Position(vector_.x, vector_.y); }
        public static implicit operator Vector3(Position pos_info) { return new Vector3((float)pos_info.x, (float)pos_info.y); }
    }
    public enum LoadState
    {
        WAIT,
        LOADING,
        COMPLETE,
    }

    /// <summary>
    /// Clone is a shallow MemberwiseClone, so the clone shares the same pathLocalPosList instance.
    /// </summary>
    public class StageInfo : ICloneable
    {
        public int stageIndexInChapter;
        public Position localPos;
        public List<Position> pathLocalPosList = new List<Position>();
                
        public object Clone() { return MemberwiseClone(); }
    }

    public class MapDecorObjectInfo : ICloneable
    {
        public string path;
        public Position localPos;
        public object Clone() { return MemberwiseClone(); }
    }

    public MapStageInfo mapStageInfoPrefab;
    public uStagePathObject stagePathObjectPrefab;

    public Transform stageInfoRoot;
    public Transform decorObjectRoot;
    public UITexture bgTexture;

    /// <summary>
    /// In tool mode Update never auto-loads, and the layout text is read from the project path
    /// instead of through ResourceManager.
    /// </summary>
    private bool _toolMode;

    [HideInInspector]
    public List<MapStageInfo> mapStageInfoList = new List<MapStageInfo>();

    [HideInInspector]
    public List<GameObject> mapDecorObjectList = new List<GameObject>();

    [HideInInspector]
    public List<uRestorableMapBuilding> restorableBuildingList = new List<uRestorableMapBuilding>();

    #region 프로퍼티
    public int chapterId { get; private set; }
    public int mapPieceId { get; private set; }
    public int indexInChapter { get; private set; }
    /// <summary>
    /// This becomes true only after a non-empty layout is parsed. It stops Update's polling and
    /// makes further LoadData calls return early.
    /// </summary>
    public bool isloadData { get; private set; }
    public MapChapterLock mapChapterLock { get; private set; }
    public bool createStageInfoEnd { get; private set; }  // mapStageInfoList 에 넣는 작업이 끝나면 true로 변함.
    public bool createMapDecorObjectEnd { get; private set; }
	#endregion

    private void Update()
    {
        if (_toolMode == false && isloadData == false)
        {
            // This lookup runs every frame until the piece has loaded.
            int lastOpenedChapter = DataManager.Getmst_stage_stage_index(UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)[0].chapter_index; // 진행중인 스테이지의 챕터넘버.

            // A piece loads if its chapter came from the server and is at or before the reached
            // chapter, or if it was built on the client and lies after it.
            if ((UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(chapterId) && chapterId <= lastOpenedChapter)  //서버에 완전히 받아온 챕터 범주 & 마지막 진행 스테이지로 확정된 모든 챕터 오픈.
                || (UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_MadeByClient.Contains(chapterId) && chapterId > lastOpenedChapter)) //서버에서 받지않고 클라에서만 임시로 만든 챕터 범주 & 마지막 진행 스테이지 이후 미래있을 스테이지.
            { 
                LoadData();
            }
        }
    }

    public void Init(int chapter_id, int index_in_chapter, int map_piece_id,bool tool_mode)
    { 
        chapterId = chapter_id;
        mapPieceId = map_piece_id;
        indexInChapter = index_in_chapter;
        _toolMode = tool_mode;
        // The piece's index in the chapter becomes a letter. For example, chapter 7 with index 1
        // gives 'b' and the texture name m007_b.
        char column = (char)('a' + index_in_chapter);


        string bgName = string.Format("m{0:000}_{1}", chapterId, column);

        bgTexture.mainTexture =  ResourceManager.Instance.LoadMapBGTexture(bgName) as Texture;
        
        // For example, piece id 12 is named MapPiece_0012.
        gameObject.name = string.Format("MapPiece_{0:0000}", mapPieceId);
    }
    
    #region 최대한 MonoBehaviour에 종속적이지 않도록 작성된 GameObject 관련 함수
    private void CreateStageObject(StageInfo[] stage_info_array)
    {
        for (int i = 0; i < stage_info_array.Length; i++)
        {
            StageInfo stageInfo = stage_info_array[i];
            CreateStageObject(stageInfo);
        }
        // The flag is set only after every marker and its path dots have been created in this
        // call.
        createStageInfoEnd = true;
    }
    //이 함수를 수정한다면 RequestRefreshScrollObjectListPiece, RequestRefreshScrollObjectListRangeAll 이 두 함수의 로직과 일치화를 해줘야함. 이중구현 아니라 공통함수로 연결될때까지 건드리지 말것.
    private MapStageInfo CreateStageObject(StageInfo stage_info)
    {
        MapStageInfo mapStageInfo = Instantiate(mapStageInfoPrefab);
        mapStageInfo.transform.SetParent(stageInfoRoot);
        mapStageInfo.transform.localPosition = stage_info.localPos;
        mapStageInfo.transform.localScale = Vector3.one;

        mapStageInfo.SetInfo(this, stage_info.stageIndexInChapter);
        mapStageInfo.Init(); //UsetMapStageInfo.Instance.MapDataByStageModel_ 을 이용한 초기화가 필요하므로 SetInfo 다음에 옴.
        // Open state is computed here once. UpdateData recomputes it later.
        mapStageInfo.UpdateOpenState();
        //UI 스테이지 클리어 보상 아이콘 추가
        MST_CLEAR_REWARD[] allCStageClearReward = DataManager.GetMST_CLEAR_REWARDs();
        // Reward rows are scanned in table order, and the loop stops at the first row whose stage
        // is at or after the last opened stage, matched or not. For example, with last opened 15
        // and rewards [10, 20, 30], only stage 20's marker gets the icon.
        for (int i = 0; i < allCStageClearReward.Length; ++i)
        {
            if (allCStageClearReward[i].stage >= UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
            {
                if (allCStageClearReward[i].stage == mapStageInfo.stageId)
                {
                    GameObject pickupRewardIcon = (GameObject)Instantiate(Resources.Load("OBTADOR/Prefabs/Map/StageClearRewardIcon") as GameObject);
                  
                    pickupRewardIcon.transform.SetParent(mapStageInfo.transform);
                    pickupRewardIcon.transform.position = mapStageInfo.transform.position;
                    pickupRewardIcon.transform.localScale = Vector3.one;
                }
                break;
            }
        }
        mapStageInfoList.Add(mapStageInfo);

        // Path dots are parented under this marker's stagePathRoot and registered on the marker.
        for (int i = 0; i < stage_info.pathLocalPosList.Count; ++i)
        {
            Vector3 pathLocalPos = stage_info.pathLocalPosList[i];
            CreateStagePathObject(mapStageInfo,pathLocalPos);
        }
        
        return mapStageInfo;
    }

    private uStagePathObject CreateStagePathObject(MapStageInfo map_stage_info, Vector3 local_pos)
    {
        uStagePathObject pathObj = Instantiate(stagePathObjectPrefab);
        pathObj.transform.SetParent(map_stage_info.stagePathRoot);
        pathObj.transform.localPosition = local_pos;
        pathObj.transform.localScale = Vector3.one;

        pathObj.SetParentStage(map_stage_info);
        map_stage_info.stagePathObjectList.Add(pathObj);

        return pathObj;
    }

    /// <summary>
    /// The delay follows every spawn, including the last, so the end flag is set one delay after
    /// the final object. An empty array sets it at once.
    /// </summary>
    private System.Collections.IEnumerator CreateMapDecorObject(MapDecorObjectInfo[] map_decor_object_info_array, float delay_time)
    {
        for (int i = 0; i < map_decor_object_info_array.Length; i++)
        {
            MapDecorObjectInfo mapDecorObjectInfo = map_decor_object_info_array[i];
            CreateMapDecorObject(mapDecorObjectInfo);

            yield return new WaitForSeconds(delay_time);
        }
        createMapDecorObjectEnd = true;
    }

    private GameObject CreateMapDecorObject(MapDecorObjectInfo map_decor_object_info)
    {
        GameObject prefab = null;

        // An empty path leaves prefab null, which is logged below. A path with no file name
        // returns null without logging.
        if (string.IsNullOrEmpty(map_decor_object_info.path) == false)
        {
            string pieceName = Path.GetFileNameWithoutExtension(map_decor_object_info.path);
            if (string.IsNullOrEmpty(pieceName))
            {
                return null;
            }
            prefab = ResourceManager.Instance.LoadMapDecorObjectPrefab(pieceName);
        }

        if (prefab == null)
        {
            Debug.LogFormat("{0} CreateGameObject() Failed! : {1} 에 프리팹이 존재하지 않습니다.", gameObject.name, map_decor_object_info.path);
            return null;
        }

        GameObject go = Instantiate(prefab);
        // The prefab's own local scale is saved and restored after SetParent, which keeps world
        // scale by default and would otherwise alter it.
        Vector3 prefabScale = go.transform.localScale;
        go.transform.SetParent(decorObjectRoot);
        go.transform.localScale = prefabScale;
        go.transform.localPosition = map_decor_object_info.localPos;

        mapDecorObjectList.Add(go);

        uRestorableMapBuilding restorableBuilding = go.GetComponent<uRestorableMapBuilding>();
        if (restorableBuilding != null)
        {
            restorableBuilding.InitInfo();
            restorableBuildingList.Add(restorableBuilding);
        }

        // If several decorations carry a lock, the last one created becomes mapChapterLock.
        MapChapterLock chapterLock = go.GetComponent<MapChapterLock>();
        if (chapterLock != null)
        {
            mapChapterLock = chapterLock;
            mapChapterLock.Init();
        } 
        return go;
    }
	#endregion
     
    /// <summary> 해당 프로젝트에서만 별도의 정의가 필요한듯.
    /// 각 스테이지에 제공해줘야 할 데이터를 업데이트 한다.
    /// </summary>
    public void UpdateData()
    {

        for (int i = 0; i < mapStageInfoList.Count; i++)
        {
            MapStageInfo mapStageInfo = mapStageInfoList[i];
            mapStageInfo.UpdateOpenState();
        }

        // While this flag is set, every building is forced to show as restored.
        bool forceAllRestorableBuildingRestore = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.isShouldShowMapRestoreEFfect_; //마을 복원이펙트를 아직 확인하지 않은 유저면 맵에 모두 보이게 해버리기
        for (int i = 0; i < restorableBuildingList.Count; i++)
        {
            uRestorableMapBuilding restorableBuilding = restorableBuildingList[i];
            restorableBuilding.UpdateBuildingState(forceAllRestorableBuildingRestore); //현재 진행중인 챕터가 아니면, 과거챕터면 복구상태. 미래챕터면 미복구상태
        }
    }

	#region 해당 프로젝트에서만 별도의 정의가 필요한듯.
    //특정 스테이지가 몇번째 맵에 있는지 알고 싶다면 Map.Instance.InfiniteScrollView_.GetElementTransform() 으로 구할것!
    public MapStageInfo GetMapStageObject_byIndex(int _index)
    {
        // No bounds check is done, so an out-of-range index throws.
        return mapStageInfoList[_index];
    }
	#endregion
    
    public MapStageInfo GetMapStageObject_byStageID(int _stageId)
    {
        for(int i=0;i< mapStageInfoList.Count; i++)
        {
            if (mapStageInfoList[i].stageId == _stageId)
            {
                return mapStageInfoList[i];
            }
        }
        return null;
    }

    public int GetChapterID()
    {
        return chapterId;
    }

	#region 최대한 MonoBehaviour에 종속적이지 않도록 작성된 GameObject 관련 함수
    /// <summary>
    /// The object is destroyed even when it is not in the list.
    /// </summary>
    public void RemoveStageObject(MapStageInfo map_stage_info)
    {
        if (mapStageInfoList.Contains(map_stage_info))
        {
            mapStageInfoList.Remove(map_stage_info);
        }

        GameObject.Destroy(map_stage_info.gameObject);
    }

    public void RemoveMapDecorObject(GameObject map_decor_object)
    {
        if (mapDecorObjectList.Contains(map_decor_object))
        {
            mapDecorObjectList.Remove(map_decor_object);
        }

        uRestorableMapBuilding restorableBuilding = map_decor_object.GetComponent<uRestorableMapBuilding>();
        // GetComponent returns null for non-building objects, and Contains(null) then fails, so
        // only tracked buildings are removed.
        if (restorableBuildingList.Contains(restorableBuilding))
        {
            restorableBuildingList.Remove(restorableBuilding);
        }

        Destroy(map_decor_object);
    }

    public void RemoveAllStageObject()
    {
        for (int i = 0; i < mapStageInfoList.Count; i++)
        {
            MapStageInfo mapStageInfo = mapStageInfoList[i];
            Destroy(mapStageInfo.gameObject);
        }
        mapStageInfoList.Clear();
    }

    public void RemoveAllMapDecorObject()
    {
        for (int i = 0; i < mapDecorObjectList.Count; i++)
        {
            GameObject mapDecorObject = mapDecorObjectList[i];
            Destroy(mapDecorObject);
        }
        mapDecorObjectList.Clear();
        // Buildings are decoration objects, so their tracking list is cleared together with the
        // decorations.
        restorableBuildingList.Clear();
    }
	#endregion
     
    public void RemoveAllObject()
    {
        RemoveAllStageObject();
        RemoveAllMapDecorObject();
    }

    public void LoadData()
    {
        if (isloadData)
        {
            return;
        }

        // Empty text, meaning no file or asset, skips loading and leaves isloadData false, so
        // Update retries every frame.
        string str = ReadMapPieceDataText(mapPieceId,_toolMode);
        if (str.Length > 0)
        {
            // Existing markers and decorations are cleared so a reload does not duplicate them.
            RemoveAllObject();

            StringReader reader = new StringReader(str);

            if (reader != null)
            {
                createStageInfoEnd = false;
                createMapDecorObjectEnd = false;
                JsonData json;

                // The layout has four lines: stage count, JSON array of StageInfo, decoration
                // count, JSON array of MapDecorObjectInfo. A count larger than its array makes
                // json[j] throw.
                int stageInfoCount = int.Parse(reader.ReadLine());
                json = JsonMapper.ToObject(reader.ReadLine());
                StageInfo[] stageInfoArray = new StageInfo[stageInfoCount];
                for (int j = 0; j < stageInfoArray.Length; ++j)
                {
                    stageInfoArray[j] = (StageInfo)JsonMapper.ToObject<StageInfo>(json[j].ToJson()).Clone();
                }
                CreateStageObject(stageInfoArray);

                int mapDecorObjectCount = int.Parse(reader.ReadLine());
                json = JsonMapper.ToObject(reader.ReadLine());
                MapDecorObjectInfo[] mapDecorObjectInfoArray = new MapDecorObjectInfo[mapDecorObjectCount];
                for (int j = 0; j < mapDecorObjectInfoArray.Length; ++j)
                {
                    mapDecorObjectInfoArray[j] = (MapDecorObjectInfo)JsonMapper.ToObject<MapDecorObjectInfo>(json[j].ToJson()).Clone();
                }
                // The coroutine is hosted on ResourceManager, so deactivating this piece does not
                // stop decoration spawning.
                ResourceManager.Instance.StartCoroutine(CreateMapDecorObject(mapDecorObjectInfoArray, 0.1f));
                // This is set before decorations finish spawning, and createMapDecorObjectEnd
                // tracks that phase separately.
                isloadData = true;
            }
        }
    }

    public static string GetMapPieceFilePath(int map_piece_id)
    {
        // The path is relative to the working directory and is read with System.IO only in tool
        // mode.
        return string.Format("Assets/Resources/Common/Prefabs/Map/MapPiece{0:0000}.txt", map_piece_id);
    }

    public static string ReadMapPieceDataText(int map_piece_id, bool tool_mode)
    {
        string path = string.Empty;

        if (tool_mode) //MapTool.cs에서 로직 강제했으므로 건들지 말것.
        {
            string filePath = GetMapPieceFilePath(map_piece_id);
            if (File.Exists(filePath))
            {
                path = File.ReadAllText(filePath);
            }
        }
        else
        { 
            TextAsset t = ResourceManager.Instance.LoadMapText(string.Format("MapPiece{0:0000}", map_piece_id));
            if (t != null)
            { 
                path = t.text;
            }
        }
        // An empty string is returned when the file or asset is missing. LoadData treats that as
        // "not yet available".
        return path;
    }
}
} // namespace EveryPang.OutGame
