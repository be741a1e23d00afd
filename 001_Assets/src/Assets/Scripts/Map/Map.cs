/*
 * Map is the scene-level access point for the scrolling map. It owns the infinite scroll view and
 * keeps a registry of created MapPiece objects keyed by piece index. InitInfiniteMapScrollView
 * sizes the scroll view from the stage table and registers OnUpdateScrollView, which passes each
 * element's index to its MapPieceScrollViewElement. Callers add and remove pieces through the
 * registry methods, and the readiness checks and friend-character refresh walk that registry.
 * CheckAndRequestBeforeAndAfterChapter decides per chapter whether stage data is requested from
 * the server or built locally with zeroed progress.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using MyData.Data;

namespace EveryPang.OutGame
{
public class Map : MonoBehaviour {
	/// <summary>
    /// Instance 맵 화면에 존재하는 대부분의 객체들은 여기를 통해서 접근 가능하다.
    /// 활용 예시 )  InfiniteScrollViewControl 이나 UIPanel 객체가 필요한 구간에서는 전부 여기에 접근해서 가져다 쓰면 됨.
	/// </summary>
    public static Map Instance {
        // The cached field is filled lazily with FindObjectOfType, which can return null if no
        // active Map exists. OnEnable also overwrites the cache, so the most recently enabled Map
        // is the one returned.
        get {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType<Map>();
            }
            return instance_;
        }
    }
    private static Map instance_;
    
    /// <summary>
    /// InfiniteScrollView_ 앱실행시 자동으로 이전 맵 포지션을 찾아가서 활용되기 때문에 특정 상황 말고는 건들지않는게 좋다.
    /// </summary> 
    public InfiniteScrollViewControl InfiniteScrollView_ {
        get { return infiniteScrollView_ ; }
    }
    [SerializeField]
    private InfiniteScrollViewControl infiniteScrollView_;
    [SerializeField]
    private float addMovePosY_;

    // 테스트용 변수들. 현재는 각 챕터의 stage_path에 잠겨있는 스테이지의 번호를 용이하게 찾기 위해 텔레포트 하는데 쓰임.
    [SerializeField]
    private bool moveNow_TeleportWithAbsoluteIndex_; 
    private System.Action onTeleportWithAbsoluteIndexEnd_;

    [SerializeField]
    private float moveAmount_;
    [SerializeField]
    private bool moveNow_TeleportWithRelativeAmount_; 
    [SerializeField]
    private MapPieceScrollViewElement[] mapPieceScrollViewElementList_;

    /// <summary>
    /// The inspector value is replaced by InitInfiniteMapScrollView, so it only matters before that
    /// call.
    /// </summary>
    [SerializeField]
    private int totalMapPieceCount_ = 1;
    /// <summary>
    /// This is the absolute index used by the inspector-triggered teleport in Update.
    /// </summary>
    [SerializeField]
    private int moveIndex_ = 1;

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each piece index can be registered once until
    /// it is removed.
    /// </summary>
    private Dictionary<int, MapPiece> dicMapPiceObj_ = new Dictionary<int, MapPiece>();    
    /// <summary>
    /// Chapters whose stage_info request is still in flight are kept here so repeated checks do not
    /// send duplicate requests.
    /// </summary>
    private List<int> infoRequestingChapterId_ = new List<int>();
     
    private void OnEnable()
    {
        instance_ = this;
    }
    
    private void Update()
    {
        // The inspector booleans act as one-shot triggers. Each flag is cleared before its move so
        // the teleport runs once per toggle.
        if (moveNow_TeleportWithAbsoluteIndex_)
        {
            moveNow_TeleportWithAbsoluteIndex_ = false;
            infiniteScrollView_.MoveScroll_TeleportWithAbsoluteIndex(moveIndex_, addMovePosY_);
        }
        if (moveNow_TeleportWithRelativeAmount_)
        {
            moveNow_TeleportWithRelativeAmount_ = false;
            infiniteScrollView_.MoveScroll_TeleportWithRelativeAmount(moveAmount_);
        }
    }



    /// <summary>
    /// Init infinite map scroll view.
    /// </summary>
    public void InitInfiniteMapScrollView()
    {
        // This needs a non-empty stage table whose last row holds the highest chapter index, since
        // only that row is read.
        mst_stage[] data = DataManager.Getmst_stages();
        int lastChapter = data[data.Length - 1].chapter_index;
        // Each chapter takes three pieces, plus one trailing piece. For example, a last chapter of
        // 10 gives 10 * 3 + 1 = 31 elements.
        totalMapPieceCount_ = lastChapter * 3;
        totalMapPieceCount_++; //마지막 구름맵 추가 보정치.
        infiniteScrollView_.Init(OnUpdateScrollView, totalMapPieceCount_);
    }

    public void OnUpdateScrollView(Transform _initScrollViewElement, int _index)
    {
        MapPieceScrollViewElement mapPieceElement = _initScrollViewElement.GetComponent<MapPieceScrollViewElement>();
        // The element receives its absolute index along with the scroll view's current child
        // count.
        mapPieceElement.SetInfo(_index, infiniteScrollView_.GetChildOfElementCount());
    }

    public void RefreshFriendMapCharacter()
    {
        // Every registered piece is visited, whether it is active or not, and each of its stage
        // markers re-initializes its friend character.
        foreach (MapPiece mapPiece in dicMapPiceObj_.Values)
        {
            for (int i = 0; i < mapPiece.mapStageInfoList.Count; i++)
            {
                mapPiece.mapStageInfoList[i].InitStageFriendMapCharacter();
            }
        }
    }

    public void AddMapPieceObj(int _mapPieceIndex, MapPiece _obj)
    {
        // Callers should check CheckMapPieceObjectCreated first, because a second Add with the
        // same index throws.
        dicMapPiceObj_.Add(_mapPieceIndex, _obj);
    }

    public bool CheckMapPieceObjectCreated(int _mapPieceIndex)
    {
        return dicMapPiceObj_.ContainsKey(_mapPieceIndex);
    }

    public MapPiece GetCreatedMapPieceObject(int _mapPieceIndex)
    {
        // An unknown index returns null instead of throwing KeyNotFoundException.
        if (CheckMapPieceObjectCreated(_mapPieceIndex) == false)
        {
            return null;
        }
        return dicMapPiceObj_[_mapPieceIndex];
    }

    public void RemoveMapPieceObj(int _mapPieceIndex)
    {
        // A missing key throws inside the try and the empty catch swallows it, so removing an
        // unknown index does nothing. The entry is removed before Destroy runs.
        try
        {
            MapPiece obj = dicMapPiceObj_[_mapPieceIndex];
            dicMapPiceObj_.Remove(_mapPieceIndex);
            Destroy(obj.gameObject);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Gets the map stage object.
    /// </summary>
    /// <returns>The map stage object.</returns>
    /// <param name="_stageID">Stage I.</param>
    public MapStageInfo GetMapStageObject(int _stageID)
    {
        MapStageInfo ret = null;
        // Only the serialized scroll view elements are searched, in array order. The first
        // non-null match is returned, and null is returned when none has the stage.
        for (int i = 0; i < mapPieceScrollViewElementList_.Length;i++)
        {
            ret = mapPieceScrollViewElementList_[i].GetMapStageObject(_stageID);
            if (ret != null)
            {
                break;
            }
        }
        return ret;
    }

    /// <summary> 
    /// 현재 스크롤뷰에 표시 되어있는 맵들에 포함되어있는 복구 가능 건축물 객체들을 구해온다.
    /// </summary>
    /// <returns>현재 스크롤뷰에 있는 건축물 객체 리스트</returns>
    public List<uRestorableMapBuilding> GetRestorableBuildingObjectListInScroll()
    {
        List<uRestorableMapBuilding> ret = new List<uRestorableMapBuilding>();

        for (int i = 0; i < mapPieceScrollViewElementList_.Length; i++)
        {
            List<uRestorableMapBuilding> curList = mapPieceScrollViewElementList_[i].GetRestorableMapBuildingObjectList();
            // Elements that return null or an empty list are skipped.
            if (curList != null && curList.Count > 0)
            {
                ret.AddRange(curList);
            }
        }

        return ret;
    }

    public void MoveScroll_TeleportWithAbsoluteIndex(int _mapIndex,System.Action _eventTeleportWithAbsoluteIndexEnd, float _addMovePosY = 0f)
    {
        // The callback runs synchronously, right after the teleport call returns.
        infiniteScrollView_.MoveScroll_TeleportWithAbsoluteIndex(_mapIndex, _addMovePosY);
        if (_eventTeleportWithAbsoluteIndexEnd != null)
        {
            _eventTeleportWithAbsoluteIndexEnd();//<== 맵 하위 생성로직은 확장될 수 있으므로, 생성완료시 무엇을 할지는 밖에서 체크하는 식으로 변경함.
        }
    }

    /// <summary>
    /// 입력 받는 숫자만큼 맵 이동시키는거.
    /// </summary>
    /// <param name="_moveAmount">Move amount.</param>
    public void MoveScroll_TeleportWithAmount(float _moveAmount)
    {
        // The move is clamped so the scroll view's local y never ends below 0. For example, with y
        // = 50 and amount -80, 50 - 80 = -30 is at or below 0, so it moves by -50 and lands on 0.
        if (InfiniteScrollView_.transform.localPosition.y + _moveAmount <= 0f)
        {
            infiniteScrollView_.MoveScroll_TeleportWithRelativeAmount(-InfiniteScrollView_.transform.localPosition.y);
        }
        else
        {
            infiniteScrollView_.MoveScroll_TeleportWithRelativeAmount(_moveAmount);
        }
    }

    /// <summary>
    /// 객체의 월드 위치값대로 이동할 위치를 구해서 스크롤을 이동시킨다.
    /// </summary>
    /// <param name="_worldPos"></param>
    public void MoveScroll_TeleportWithGoalWorldPosition(Vector3 _worldPos)
    {
        // InverseTransformVector converts the vector by rotation and scale only, not translation.
        // Its negated local y becomes a relative amount, which MoveScroll_TeleportWithAmount then
        // clamps.
        float moveAmount = -Instance.InfiniteScrollView_.transform.InverseTransformVector(_worldPos).y;
        MoveScroll_TeleportWithAmount(moveAmount);
    }

    public void CheckAndRequestBeforeAndAfterChapter(int _chapterId)
    {
        int curChapterId = _chapterId;
        mst_stage[] chapterMaster = DataManager.Getmst_stages();
        // Valid chapters run from 1 to the chapter of the last stage-table row. Any other id is
        // ignored.
        int lastChap = chapterMaster[chapterMaster.Length - 1].chapter_index;

        if (1 <= curChapterId && curChapterId <= lastChap)
        {
            if (infoRequestingChapterId_.Contains(curChapterId) == false)
            {
                // This is the chapter of the first stage row matching the last opened stage ID,
                // that is, the chapter the player has reached.
                int curMaxStageProgressChapter = DataManager.Getmst_stage_stage_index(UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)[0].chapter_index; //진행중인, or 마지막까지 진행한 챕터번호
                // Reached chapters not yet received are fetched from the server. Reached chapters
                // already received fall through both branches and do nothing.
                if (UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer.Contains(curChapterId) == false && curChapterId <= curMaxStageProgressChapter)
                { 
                    // The id is added before sending, and both the complete and the error
                    // callbacks remove it, so a failed request can be retried on a later call.
                    infoRequestingChapterId_.Add(curChapterId);
                    var request = DelegateSet<cs_stage_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetStageInfo);
                    request.SetCompleteDel(() => { infoRequestingChapterId_.Remove(curChapterId); });
                    request.SetErrorDel(() => { infoRequestingChapterId_.Remove(curChapterId); });
                    WWWRequest.Requeststage_info(request, curChapterId); 
                }
                else if (UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_MadeByClient.Contains(curChapterId) == false && curChapterId > curMaxStageProgressChapter)//아직 입장하지 않은 챕터의 맵 정보는 클라에서 기본 틀만 만드는 작업 진행.
                {
                    // For chapters beyond the player's progress, local data is built once per
                    // chapter: one stage entry per master row with grade and score 0, and one
                    // restore entry per building with reward_flag 0.
                    mst_stage[] madeChapterMaster = DataManager.Getmst_stage_chapter_index(curChapterId);
                    List<stage_info> dummyStageInfoList = new List<stage_info>();
                    for (int i = 0; i < madeChapterMaster.Length; i++)
                    {
                        mst_stage stageData = madeChapterMaster[i];
                        dummyStageInfoList.Add(new stage_info() { stage_idx = stageData.stage_index, grade = 0, score = 0 });
                    }

                    mst_village_restore[] ResotoreMaster = DataManager.Getmst_village_restore_chapter(curChapterId);

                    List<village_restore_info> dummyRestoreInfoList = new List<village_restore_info>();
                    for (int i = 0; i < ResotoreMaster.Length; i++)
                    {
                        mst_village_restore restoreData = ResotoreMaster[i];
                        dummyRestoreInfoList.Add(new village_restore_info() { chapter = curChapterId, build_num = restoreData.build_num, reward_flag = 0 }); //보상플래그=읽었냐 안읽었냐.<== 안읽었지
                    }
                    // Both placeholder arrays go to UserInfoManager, which is expected to record
                    // the chapter so that it is not rebuilt.
                    UserInfoManager.Instance.SetStageInfo_MadeByClient(dummyStageInfoList.ToArray(), dummyRestoreInfoList.ToArray());
                }
            }
        }
    } 

    /// <summary>
    /// 챕터별 로딩이 끝났는지 확인해서 꺼줌.
    /// </summary>
    /// <returns><c>true</c>, if load pieces is end was ised, <c>false</c> otherwise.</returns>
    public bool IsCreateStageInfoEnd()
    {
        foreach (var mapPiece in dicMapPiceObj_.Values)
        {
            // Inactive pieces are ignored, and an empty registry yields true.
            if (mapPiece.gameObject.activeSelf && !mapPiece.createStageInfoEnd)
                return false;
        }

        return true;
    }

    public bool IsCreateMapDecorObjectEnd()
    {
        foreach (var mapPiece in dicMapPiceObj_.Values)
        {
            // Same rule as the stage check, applied to the decoration phase that finishes
            // asynchronously.
            if (mapPiece.gameObject.activeSelf && !mapPiece.createMapDecorObjectEnd)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Being static, this position outlives any single Map instance.
    /// </summary>
    public static Vector3 lastMapScrollPos = Vector3.zero;//map의 마지막 scroll 위치.
}
} // namespace EveryPang.OutGame
