/*
 * Drives one scroll-view slot of the map. SetInfo turns a slot index into a map piece: it either
 * reuses a piece the Map controller already holds (ActiveCreatedMapPieceObject) or loads and
 * registers a new one (CreateMapPieceObject), then parents that piece under this slot. Indices
 * past the last piece show a single chapter-end object, created on first need, and negative
 * indices deactivate the slot. lastUpdatedMapPiece_ and lastSetIndex_ record what the slot
 * currently shows, and HideLastCreatedMapPieceObject resets them before each swap. The friend
 * reload and the stage and building lookups all read through that recorded piece.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class MapPieceScrollViewElement : MonoBehaviour
    {
        [SerializeField]
        UILabel stageNum_;          // 스테이지 번호 표시

        [SerializeField]
        Map mapController_;
        private int curElementIndex_ = -1;

        
        /// <summary>
        /// Index of the piece shown now, or -1 when none. It is always set and reset together with
        /// lastUpdatedMapPiece_.
        /// </summary>
        public int lastSetIndex_ = -1;
        MapPiece lastUpdatedMapPiece_;

        /// <summary>
        /// Filled in Awake. SetInfo reads its last entry, so Awake must have run before the first
        /// SetInfo.
        /// </summary>
        MyData.Data.mst_stage[] cachedStageInfoList_;

        /// <summary>
        /// Created on first need by CreateChapterEnd and afterwards only switched on and off, never
        /// created again.
        /// </summary>
        GameObject chapterEnd_;

        public void Awake()
        {
            
            // 마스터 스테이지 정보 캐싱
            cachedStageInfoList_ = MyData.Data.DataManager.Getmst_stages();
            	
        }

        // 캐릭터 으이 주변 친구 캐릭터를 다시 로드한다.
        public void ReloadMapPieceFriendCharacter()
        {
            // Expects a piece to have been shown already. It calls InitStageFriendMapCharacter
            // directly, which skips the once-only guard in MapStageInfo.Init, so friends are
            // rebuilt on every call.
            for (int i = 0; i < lastUpdatedMapPiece_.mapStageInfoList.Count; i++)
            {
                lastUpdatedMapPiece_.mapStageInfoList[i].InitStageFriendMapCharacter();
            }
        }

        /// <summary>
        /// 맵 뷰 정보 업데이트.
        /// </summary>
        public void SetInfo(int _elementIndex, int _childOfElementCount)
        {
            stageNum_.gameObject.SetActive(false);
            this.gameObject.SetActive(true);


            // 전체 맵 개수를 구한다.
            int mapTotalCount = cachedStageInfoList_[cachedStageInfoList_.Length - 1].chapter_index * 3;
            // There are three pieces per chapter, counted from the last stage's chapter_index: a
            // last chapter of 10 gives 30 pieces, indices 0 to 29. The piece index is the slot
            // index times the children per slot, so with one child per slot, slot 7 shows piece 7.
            int mapIndex = _elementIndex * _childOfElementCount;

            // The end test uses the slot index, not mapIndex. In the 30-piece example, slot 30 is
            // the first one past the end and shows the chapter end.
            bool bOverLastMapIndex = (_elementIndex > mapTotalCount - 1);
            if (_elementIndex < 0 || bOverLastMapIndex == true)
            {
                // Both negative and past-the-end slots first drop their piece, so it is not left
                // visible behind them.
                HideLastCreatedMapPieceObject();


                if (bOverLastMapIndex == true)
                {
                    if (chapterEnd_ == null)
                    {
                        CreateChapterEnd();
                    }
                    this.transform.name = string.Format("Map End");
                    chapterEnd_.SetActive(true);
                }
                else
                {
                    // Negative indices leave the whole slot inactive.
                    this.gameObject.SetActive(false);
                }
                return;
            }

            if (mapIndex <= (mapTotalCount - 1))
            {
                // A piece index seen before takes the reuse path, because CreateMapPieceObject
                // registers each new piece with the controller.
                if (CheckMapPieceObjectCreated(mapIndex) == false)
                {
                    CreateMapPieceObject(mapIndex);
                }
                else
                {
                    ActiveCreatedMapPieceObject(mapIndex);
                }

                // A slot that once showed the chapter end must hide it again when it is reused for
                // a real piece.
                if (chapterEnd_ != null) // 제작에 들어가면 한번은 체크를 해줘몆 한다.
                    chapterEnd_.SetActive(false);

            }
        }

        void CreateChapterEnd()
        {
            // Any piece under this slot is hidden before the end object is placed at the slot's
            // local origin with unit scale.
            HideLastCreatedMapPieceObject();

            GameObject chapterEnd = ResourceManager.Instance.LoadChaterEnd();
            GameObject chapterEndObject = Instantiate(chapterEnd) as GameObject;
            chapterEndObject.transform.parent = this.transform;
            chapterEndObject.transform.localScale = Vector3.one;
            chapterEndObject.transform.localPosition = Vector3.zero;

            chapterEnd_ = chapterEndObject;

        }

        void HideLastCreatedMapPieceObject()
        {
            // Pieces are reparented to whichever slot shows them. A piece that another slot has
            // since taken is left alone here, and this slot's fields keep pointing at it.
            if (lastUpdatedMapPiece_ != null && lastUpdatedMapPiece_.transform.IsChildOf(this.transform) == true)
            {
                lastUpdatedMapPiece_.gameObject.SetActive(false);
                lastUpdatedMapPiece_ = null;
                lastSetIndex_ = -1;
            }
        }

        void ActiveCreatedMapPieceObject(int _mapPieceIndex)
        {
            HideLastCreatedMapPieceObject();

            try
            {
                // The controller's cached piece is moved under this slot. Any exception during
                // lookup or setup is discarded by the catch, leaving the slot empty, since the
                // previous piece was already hidden.
                MapPiece mapPiece = mapController_.GetCreatedMapPieceObject(_mapPieceIndex);
                mapPiece.gameObject.SetActive(true);
                mapPiece.transform.parent = this.transform;
                mapPiece.transform.localPosition = Vector3.zero;
                mapPiece.transform.localScale = Vector3.one; //맵의 크기
                UpdateMapPiece(_mapPieceIndex, mapPiece);

            }

            catch { }

            

        }

        /// <summary>
        /// First-time setup for a freshly loaded piece. It does what UpdateMapPiece does plus the
        /// last-chapter mark, so the mark is created once per piece and not again when the piece is
        /// reused.
        /// </summary>
        void InitMapPiece(int _mapPieceIndex, MapPiece _mapPiece)
        {
            Map.Instance.CheckAndRequestBeforeAndAfterChapter(_mapPiece.GetChapterID());

            lastUpdatedMapPiece_ = _mapPiece;
            lastSetIndex_ = _mapPieceIndex;

            UpdateName(_mapPieceIndex);
            InitLastChapterMark(_mapPiece);

        }

        void UpdateMapPiece(int _mapPieceIndex, MapPiece _mapPiece)
        {
            Map.Instance.CheckAndRequestBeforeAndAfterChapter(_mapPiece.GetChapterID());

            lastUpdatedMapPiece_ = _mapPiece;
            lastSetIndex_ = _mapPieceIndex;

            UpdateName(_mapPieceIndex);
        }

        bool CheckMapPieceObjectCreated(int _dataIndex)
        {
            return mapController_.CheckMapPieceObjectCreated(_dataIndex);
        }

        void CreateMapPieceObject(int _mapPieceIndex)
        {
            HideLastCreatedMapPieceObject();


            // Loads with index + 1, so piece 0 loads with 1. Registering the piece with the
            // controller makes later SetInfo calls for this index reuse it.
            int chapterId = _mapPieceIndex + 1;
            MapPiece mapPiece = ResourceManager.Instance.LoadMapPiece(chapterId);

            // prefab 생성 후 트랜스폼을 보정해준다.
            mapPiece.transform.parent = this.transform;
            mapPiece.transform.localPosition = Vector3.zero;
            mapPiece.transform.localScale = Vector3.one;

            
            mapController_.AddMapPieceObj(_mapPieceIndex, mapPiece);


            InitMapPiece(_mapPieceIndex, mapPiece);
        }

        void UpdateName(int _dataIndex)
        {
            // Names the slot with a two-digit piece index, for example "Map:07".
            this.transform.name = string.Format("Map:{0}", _dataIndex.ToString("00"));
        }

        void InitLastChapterMark(MapPiece _mapPiece)
        {
            int chapterId = _mapPiece.GetChapterID();
            int indexInChapter = _mapPiece.indexInChapter;
            MyData.Data.mst_stage[] stageCollection = MyData.Data.DataManager.Getmst_stages();
            MyData.Data.mst_stage lastStage = stageCollection[stageCollection.Length - 1];
            int lastChapterID = lastStage.chapter_index;

            // Only the piece whose indexInChapter is 2 gets the mark, that is the third of the
            // three pieces of the last chapter.
            if (chapterId == lastChapterID && indexInChapter == 2)
            {
                GameObject lastChapterMark = ResourceManager.Instance.LoadLastChaterMark();
                GameObject lastChaterMarkObject = Instantiate(lastChapterMark) as GameObject;
                lastChaterMarkObject.transform.parent = _mapPiece.decorObjectRoot;
                lastChaterMarkObject.transform.localScale = Vector3.one;

                float etcOffsetY = 1.0f;
                // The mark sits at local y = 180 × 2 + 1 = 361 under the piece's decoration root.
                float posY = 180.0f * 2.0f;
                posY += etcOffsetY;

                lastChaterMarkObject.transform.localPosition = new Vector3(0.0f, posY, 0.0f);
            }
        }

        // 스테이지 오브젝트를 반환한다
        public MapStageInfo GetMapStageObject(int _stageId)
        {
            // Both lookups return null when the slot shows no piece, so callers must check for
            // null.
            if (lastUpdatedMapPiece_ == null) return null;
            return lastUpdatedMapPiece_.GetMapStageObject_byStageID(_stageId);
        }

        // 맵에 있는 건물을 반환한다.
        public System.Collections.Generic.List<uRestorableMapBuilding> GetRestorableMapBuildingObjectList()
        {
            if (lastUpdatedMapPiece_ == null) return null;
            return lastUpdatedMapPiece_.restorableBuildingList;
        }


    }
}
