/*
 * Drives one character marker on the world map. It creates the character's visual object, shows
 * its owner's picture, walks it along a stage path and shows random speech lines. Init builds the
 * character and, when no picture is cached, starts a download that Update then polls for.
 * StartMove stores the path ends and callbacks; after a delay MoveNow measures the path, and
 * LateUpdate then calls Moving each frame to place the character until elapsed time reaches
 * duration_, when it is parented under the last opened stage. Dialogue runs as one coroutine,
 * restarted on each enable once Init has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uMapCharacter : MonoBehaviour
    {
        #region  Variables
            /// <summary>
            /// Only its x scale is changed by UpdateLookDirection: 1 is used for looking right and
            /// -1 for looking left.
            /// </summary>
            public  Transform       transCharDir_;
            /// <summary>
            /// Teleports and moves reparent and reposition this transform, so it follows whatever
            /// stage it is parented under.
            /// </summary>
            public  Transform       transCharPos_;

            [HideInInspector]
            public  Transform       to_;

            public  Vector3         addPos_;
            public  bool            moveNow_;
            /// <summary>
            /// True from MoveNow until Moving reaches the end of the path; Moving does nothing
            /// while it is false.
            /// </summary>
            private bool            moving;

            /// <summary>
            /// Time.time when MoveNow started; time elapsed since then drives path progress.
            /// </summary>
            private float           startTime_;
            private float           delay_;
            /// <summary>
            /// Seconds that a whole path move takes, whatever its length, because progress is
            /// elapsed time divided by this value.
            /// </summary>
            public  float           duration_                   = 0.3f;

            /// <summary>
            /// Path length from iTween.PathLength, set in MoveNow; a value of zero or less makes
            /// Moving return at once.
            /// </summary>
            private float           distance_;
            /// <summary>
            /// Maps linear time progress from 0 to 1 to the path fraction passed to
            /// iTween.PointOnPath, which shapes how the character speeds up and slows down.
            /// </summary>
            [SerializeField]
            private AnimationCurve  speedCurve_;

            /// <summary>
            /// Called once at the end of a move and then cleared, so each StartMove must pass its
            /// own callback.
            /// </summary>
            private System.Action   onMoveEnd_;

            /// <summary>
            /// Current character visual from ResourceManager; it is replaced only when the
            /// character id changes.
            /// </summary>
            private GameObject      charSpineObj_;
            [SerializeField]
            private Transform charSpineRoot_;
            private Transform originParent_;

            [SerializeField]
            private UITexture userPic_;

            /// <summary>
            /// Stage the character stands on, set by teleports; dialogue selection and picture
            /// clicks read it.
            /// </summary>
            private MapStageInfo standingStageInfo_;

            public MapStageInfo StandingStageInfo_
            {
                get { return standingStageInfo_;}
                set { standingStageInfo_ = value;}
            }

            private int ownerPlayerUniqueID_;
            public int OwnerPlayerUniqueID_
            {
                get { return ownerPlayerUniqueID_;}
            }

            /// <summary>
            /// Id of the visual that now exists, 0 before any is created; matching ids reuse the
            /// visual instead of rebuilding it.
            /// </summary>
            private int curCreatedCharID_;
            public int CurCreatedCharID_
            {
                get { return curCreatedCharID_; }
            }

            /// <summary>
            /// Sorting order stored by Init and reused by RefreshCharacter when it builds a new
            /// visual.
            /// </summary>
            private int sortingOrder_;

            /// <summary>
            /// Raised with true from OnEnable and false from OnDisable, so listeners can track
            /// whether this marker is shown.
            /// </summary>
            public event System.Action<bool> enableStateChange;
		
            private void Awake() 
		    {
                originParent_ = transCharPos_.parent;	
            }

            /// <summary>
            /// Set once Init has built a character; OnEnable restarts dialogue only when it is set.
            /// </summary>
            private bool isInit_;
            public bool IsInit_
            {
                get { return isInit_; }
            }

            /// <summary>
            /// The same id just reactivates the existing visual; a new id destroys the old visual
            /// and creates one with the stored sorting order. Owner, picture and isInit_ are not
            /// touched here.
            /// </summary>
            public void RefreshCharacter(int _characterID)
            {
                if (curCreatedCharID_ == _characterID) 
                    charSpineObj_.SetActive(true);
                else 
                {
                    curCreatedCharID_ = _characterID;
                    Destroy(charSpineObj_);
                    charSpineObj_ = ResourceManager.Instance.InstantiateNPCSpine(_characterID, charSpineRoot_, sortingOrder_);
                    charSpineObj_.SetActive(true);
                }
            }

            /// <summary>
            /// Id whose picture Update keeps polling for; set by Init.
            /// </summary>
            private string cachedIdpID;
            /// <summary>
            /// False while a downloaded picture is still awaited, and Update stops polling once it
            /// becomes true.
            /// </summary>
            private bool IsWWWImageEnd = false;
            /// <summary>
            /// Builds or reuses the character visual, then chooses the picture. An empty url or the
            /// text "Not Yet Pic Url" gives the default picture, a cached id gives the cached one,
            /// and any other url shows the default picture while a download is requested.
            /// </summary>
            public void Init(int _ownerPlayerUniqueID, int _characterID, string idpid, string picurl, int _sortingOrder)
            {
                // An id of zero or less leaves everything unchanged, including isInit_.
                if (_characterID <= 0) return;

                ownerPlayerUniqueID_ = _ownerPlayerUniqueID;

                if (curCreatedCharID_ == _characterID) 
                    charSpineObj_.SetActive(true);
                else 
                {
                    curCreatedCharID_ = _characterID;
                    // The sorting order is stored only when a new visual is built, so passing the
                    // same id keeps the old order.
                    sortingOrder_ = _sortingOrder;

                    Destroy(charSpineObj_);
                    charSpineObj_ = ResourceManager.Instance.InstantiateNPCSpine(_characterID, charSpineRoot_, _sortingOrder);
                    charSpineObj_.SetActive(true);
                }

                isInit_ = true;

                cachedIdpID = idpid;
                if (string.IsNullOrEmpty(picurl) || picurl == "Not Yet Pic Url") 
                {
                    IsWWWImageEnd = true;
                    userPic_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                }
                else if (ResourceManager.Instance.IsWWWPicture(idpid))
                {
                    Texture texturePic;
                    // The returned flag marks the picture as done; false keeps Update polling for
                    // this id.
                    IsWWWImageEnd = ResourceManager.Instance.GetWWWPicture(idpid, out texturePic);
                    if (texturePic != null)
                        userPic_.mainTexture = texturePic;
                }
                else
                {
                    IsWWWImageEnd = false;
                    userPic_.mainTexture = ResourceManager.Instance.LoadDefaultPicture();
                    // Update swaps the downloaded picture in once GetWWWPicture reports it done.
                    ResourceManager.Instance.WWWPicture(idpid, picurl);
                }
            }
            private void Update()
            {
                if (!IsWWWImageEnd)
                {
                    // 월드맵 caching
                    Texture texturePic;
                    // Polling stops only when the cache reports done, and a null texture then
                    // leaves the current picture in place.
                    if (ResourceManager.Instance.GetWWWPicture(cachedIdpID, out texturePic))
                    {
                        IsWWWImageEnd = true;
                        if (texturePic != null)
                            userPic_.mainTexture = texturePic;
                    }
                }
            }

            public UIPanel pictureRootPanel_;

            /// <summary>
            /// Disabling a GameObject stops its coroutines, so the dialogue is restarted here each
            /// time the marker is shown again.
            /// </summary>
            private void OnEnable() 
            {
                if (isInit_)
                    StartDialogue();

                if (enableStateChange != null) {
                    enableStateChange(true);
                }
            }
            private void OnDisable() 
            {
                if (enableStateChange != null) {
                    enableStateChange(false);
                }
            }
            
            public void SetPicTexcture(Texture _picTex) { userPic_.mainTexture = _picTex; }
        #endregion

        #region Logic

            /// <summary>
            /// 게임플레이한 스테이지중에 다른 친구가 플레이한 스테이지가 존재한다면 on해서 보여준다.
            /// </summary>
            public void TurnOnOtherStageFriendPicture(int _count)
            {
                // For example, _count 2 with four pictures turns on entries 0 and 1 and turns off
                // entries 2 and 3.
                for (int i = 0; i < otherStageFriendPictureList_.Length; i++)
                {
                    if (i < _count)
                        otherStageFriendPictureList_[i].SetActive(true);
                    else
                        otherStageFriendPictureList_[i].SetActive(false);
                }
            }

            /// <summary>
            /// Makes the character a child of the stage at its origin with unit scale, then faces
            /// it by the sign of _lookDir; zero keeps the current facing.
            /// </summary>
            public void TeleporToStage(MapStageInfo _stageInfo, float _lookDir)
            {
                standingStageInfo_ = _stageInfo;
                transCharPos_.parent = _stageInfo.transform;
                transCharPos_.localPosition = Vector3.zero;
                transCharPos_.localScale = Vector3.one;
                UpdateLookDirection(_lookDir);
            }

            public void TeleportToStage_ByStageId(int _goalStageId)
            {
                float dir = 0f;
                var curStage = Map.Instance.GetMapStageObject(_goalStageId);
                var preStage = Map.Instance.GetMapStageObject(_goalStageId - 1);
                var nextStage = Map.Instance.GetMapStageObject(_goalStageId + 1);
                // Facing follows the road: next stage x minus current stage x, or current minus
                // previous at the last stage. Next at x 120 and current at x 100 gives 20, which
                // faces right; with neither neighbour, dir stays 0.
                if(nextStage != null)
                    dir = nextStage.transform.localPosition.x - curStage.transform.localPosition.x;
                else if(preStage != null)
                    dir = curStage.transform.localPosition.x - preStage.transform.localPosition.x;

                TeleporToStage(curStage, dir);
            }
            private void UpdateLookDirection(float _lookDir)
            {
                // Zero means no horizontal change, so the facing is kept.
                if (_lookDir == 0f) return;

                bool lookRight = _lookDir > 0f;
                var scale = transCharDir_.localScale;
                // Only x is changed; the y and z scale are kept.
                if (lookRight) scale.x = 1f;
                else scale.x = -1f;

                transCharDir_.localScale = scale;
            }

            /// <summary>
            /// Stores the path inputs and callbacks, then schedules MoveNow after _delay seconds. A
            /// second call before it fires overwrites the stored values, and every scheduled
            /// MoveNow still runs with the latest ones.
            /// </summary>
            public void StartMove(MapStageInfo map_stage_info_to_next, Transform _curPlayedStage, Transform _lastOpenedStage, float _delay = 1f, EventMove _onMove = null, System.Action _onMoveEnd = null)
            {
                onMove_ = _onMove;
                onMoveEnd_ = _onMoveEnd;

                mapStageInfoToNext_ = map_stage_info_to_next;
                curPlayedStage_ = _curPlayedStage;
                lastOpenedStage_ = _lastOpenedStage;

                // Invoke finds MoveNow by its name, so renaming that method breaks this call
                // without a compile error.
                Invoke("MoveNow", _delay);
            }

            private void MoveNow()
            {
                resultPathList_ = MakeStagePath(mapStageInfoToNext_, curPlayedStage_, lastOpenedStage_); ;
                // The length is measured once per move; Moving needs it above zero to run.
                distance_ = iTween.PathLength(resultPathList_);
                moving = true;
                startTime_ = Time.time;
            }

            /// <summary>
            /// Builds start, waypoints, end: with 3 path objects the array holds 5 points, where
            /// index 0 is the played stage, indices 1 to 3 are the waypoints and index 4 is the
            /// last opened stage.
            /// </summary>
            private Vector3[] MakeStagePath(MapStageInfo map_stage_info, Transform _curPlayedStage, Transform _lastOpenedStage)
            {
                int countList = map_stage_info.stagePathObjectList.Count;
                Vector3[] resultPathList = new Vector3[countList + 2];
                resultPathList[0] = _curPlayedStage.position;
                for (int i = 0; i < countList; i++)
                {
                    int targetIndex = i + 1;
                    resultPathList[targetIndex] = map_stage_info.stagePathObjectList[i].transform.position;
                }
                resultPathList[resultPathList.Length -1] = _lastOpenedStage.position;

                return resultPathList;
            }

            private void Moving()
            {
                if (!moving || distance_ <= 0f) return;
                
                // The path length cancels out: elapsed times distance_/duration_ divided by
                // distance_ is elapsed/duration_, so with duration_ 0.3 and 0.15 seconds passed,
                // currPercentage is 0.5 for any path length.
                var reachDist = Time.time - startTime_;
                var percentage = distance_ / duration_;
                var currDist = reachDist * percentage;
                var currPercentage = currDist / distance_;
                var currValue = speedCurve_.Evaluate(currPercentage);
                var prePos = transCharPos_.position;
                
                // Rebuilt every frame from the live transforms, so the path follows stages or
                // waypoints that moved after MoveNow.
                resultPathList_ = MakeStagePath(mapStageInfoToNext_, curPlayedStage_, lastOpenedStage_);
                transCharPos_.position = iTween.PointOnPath(resultPathList_, currValue);

                // onMove_ gets this frame's world positions before and after the step.
                if (onMove_ != null)
                    onMove_(prePos, transCharPos_.position);

                // Faces the direction of this frame's horizontal step; a step with no horizontal
                // change keeps the facing.
                UpdateLookDirection(transCharPos_.position.x - prePos.x);

                // Ends on the first frame that elapsed time reaches duration_; the character then
                // snaps to the last opened stage's origin as its child.
                if (currPercentage >= 1f)
                {
                    Debug.Log("MapCharacter Move End");
                    moving = false;
                    transCharPos_.parent = lastOpenedStage_;
                    transCharPos_.localPosition = Vector3.zero;
                    if (onMoveEnd_ != null) onMoveEnd_();
                    // Both callbacks are cleared after the end callback has run.
                    onMove_ = null;
                    onMoveEnd_ = null;
				}
            }

            private void LateUpdate() 
            {
                // Only clears the flag; moves are started through StartMove and driven by Moving.
                if(moveNow_) 
                {
                    moveNow_ = false;					
                }

                // Runs every frame and returns at once when no move is active.
                Moving();

                // Copies the world position into a serialized field so it can be watched in the
                // inspector.
                DEBUG_POSITION = transform.position;
            }
        #endregion

        #region Event
			public delegate void EventMove(Vector3 prePos, Vector3 curPos);

            public EventMove            onMove_;

            /// <summary>
            /// Path points from MakeStagePath, rebuilt by MoveNow and by each Moving frame.
            /// </summary>
            private Vector3[] resultPathList_;
            [SerializeField]
            private Vector3 DEBUG_POSITION;

            /// <summary>
            /// The three MakeStagePath inputs kept from StartMove, so the path can be rebuilt every
            /// frame.
            /// </summary>
            private MapStageInfo mapStageInfoToNext_;
            private Transform curPlayedStage_;
            private Transform lastOpenedStage_;
        #endregion // Event

        /// <summary>
        /// Passes this marker and its standing stage to the main menu's picture click handling.
        /// </summary>
        public void OnClickPlayerPicture()
        {
            muMainMenu.Instance.OnClickPlayerPicture(standingStageInfo_, this);
        }

        /// <summary>
        /// Local positions used as slots when characters on one stage spread apart, read by index.
        /// </summary>
        [SerializeField]
        private Transform[] stageFriendSidePosList_;
        /// <summary>
        /// 스테이지에 위치한 캐릭터간의 교체를 위한 구간으로 확대해준다.
        /// </summary>
        public Vector3 GetFriendCharExpandPos(int _posIndex)
        {
            // _posIndex must lie inside stageFriendSidePosList_.
            return stageFriendSidePosList_[_posIndex].localPosition;
        }

        /// <summary>
        /// Turned on in order, up to the count given to TurnOnOtherStageFriendPicture.
        /// </summary>
        [SerializeField]
        private GameObject[] otherStageFriendPictureList_;

        public void SlideToPos(Vector3 _toPos, System.Action<uMapCharacter> _eventSlideEnd = null)
        {
            // Unity cannot start a coroutine on an inactive GameObject, so the object is activated
            // first.
            gameObject.SetActive(true);
            StartCoroutine(Co_SlideToPos(_toPos, _eventSlideEnd));
        }

        private IEnumerator Co_SlideToPos(Vector3 _toPos, System.Action<uMapCharacter> _eventSlideEnd)
        {
            Vector3 startPos = transform.localPosition;
            // Slides over 0.15 seconds; after 0.075 seconds rate is 0.5 and the marker is halfway.
            float duration = 0.15f;
            float startTime = Time.time;
            while (true)
            {
                float passedTime = Time.time - startTime;
                float rate = passedTime / duration;
                Vector3 resultPos = Vector3.LerpUnclamped(startPos, _toPos, rate);
                transform.localPosition = resultPos;

                // The last frame usually has rate above 1, so the unclamped lerp overshoots and
                // the position is snapped to _toPos before the callback receives this marker.
                if(rate >= 1f)
                {
                    transform.localPosition = _toPos;

                    if(_eventSlideEnd != null)
                        _eventSlideEnd(this);
                    break;
                }

                yield return null;
            }
        }

        [SerializeField]
        private GameObject friendPicutreRoot_;

        public void SetActiveFriendPictureRoot(bool _isActive)
        {
            friendPicutreRoot_.SetActive(_isActive);
        }

        #region Dialogue

        [SerializeField]
        private GameObject dialogueRoot_;
        [SerializeField]
        private UILabel dialogueLabel_;

        /// <summary>
        /// Handle of the running dialogue coroutine, kept so StartDialogue can stop it before
        /// starting another.
        /// </summary>
        private Coroutine co_dialogue_;

        private List<string> dialogueTextList_ = new List<string>();
        /// <summary>
        /// Index of the last pick; -1 lets any index be picked first.
        /// </summary>
        private int preRandomDialogueIndex_ = -1;

        /// <summary>
        /// Rebuilds the speech lines from the string table: five lines for the current character,
        /// then more by whose marker this is. It reads curCreatedCharID_ and, for other players,
        /// standingStageInfo_.stageId, so the character and the stage must be set first.
        /// </summary>
        private void InitDialogueTextList()
        {
            dialogueTextList_.Clear();
            //현재 캐릭터 타입의 mur 5개 추가
            for (int i = 1; i <= 5; i++)
            {
                // For character id 12 the keys are mur_12_1 to mur_12_5.
                string key = string.Format("mur_{0}_{1}", curCreatedCharID_, i);
                string strValue = StringLocalUtil.GetStrTable(key);
                dialogueTextList_.Add(strValue);
            }

            // Stays empty, with addCount 0, when another player's marker stands on the local
            // player's last opened stage, so only the five character lines are used.
            string mur_req_key = string.Empty;
            int addCount = 0;
            //본인 스테이지인지 체크
            if (ownerPlayerUniqueID_ == UserInfoManager.Instance.uid)
            {
                // Own marker adds six lines, mur_me01 to mur_me06.
                mur_req_key = "mur_me{0}";
                addCount = 6;
            }
            else
            {
                //현재 스테이지보다 전에있는지
                int lastOpneStageId = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
                // A stage ahead of the local player's last opened stage uses the front lines and a
                // stage behind uses the back lines, three of each.
                if (lastOpneStageId < standingStageInfo_.stageId)
                {
                    mur_req_key = "mur_front{0}";
                    addCount = 3;
                }
                else if(lastOpneStageId > standingStageInfo_.stageId)
                {
                    mur_req_key = "mur_back{0}";
                    addCount = 3;
                }
            }

            for (int i = 1; i <= addCount; i++)
            {
                // i.ToString("00") pads to two digits, so i = 3 gives mur_front03.
                string key = string.Format(mur_req_key, i.ToString("00"));
                string strValue = StringLocalUtil.GetStrTable(key);
                dialogueTextList_.Add(strValue);
            }
        }

        /// <summary>
        /// Re-rolls until the index differs from the previous pick, so the same line never shows
        /// twice in a row.
        /// </summary>
        private string GetRandomDialogueText()
        {
            int randomIndex = -1;
            while (true)
            {
                // With int arguments the upper bound is excluded, so the indices run from 0 to
                // Count - 1.
                randomIndex = Random.Range(0, dialogueTextList_.Count);
                if (randomIndex != preRandomDialogueIndex_)
                {
                    preRandomDialogueIndex_= randomIndex;
                    break;
                }
            }

            string dialogueText = dialogueTextList_[randomIndex];
            return dialogueText;
        }

        /// <summary>
        /// The list must be built before StartDialogue picks from it; OnEnable only restarts the
        /// dialogue and does not rebuild the list.
        /// </summary>
        public void InitAndStartDialogue()
        {
            InitDialogueTextList();

            StartDialogue();
        }

        public void StartDialogue()
        {
            // Stopping the old coroutine keeps a single speech loop running.
            if(co_dialogue_ != null)
                StopCoroutine(co_dialogue_);

            co_dialogue_ = StartCoroutine(Co_StartDialogue());
        }

        /// <summary>
        /// Hides the bubble and waits a random 0 to 14 whole seconds plus two. It then repeats
        /// forever: show a random line for one second, then hide it for Term seconds.
        /// </summary>
        private IEnumerator Co_StartDialogue()
        {
            dialogueRoot_.SetActive(false);
            int randomWait = Random.Range(0, 15);
            yield return new WaitForSeconds(randomWait);

            // Term is a whole number from 4 to 7, fixed for this run of the loop.
            int Term = Random.RandomRange(4, 8);
            yield return new WaitForSeconds(2);

            while(true)
            {
                string dialogueText = GetRandomDialogueText();
                dialogueRoot_.SetActive(true);
                dialogueLabel_.text = dialogueText;
                yield return new WaitForSeconds(1);
                dialogueRoot_.SetActive(false);
                yield return new WaitForSeconds(Term);
            }
        }

        #endregion
    }
}
