using System;
using System.Collections.Generic;
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.OutGame
{
    public class UserStageInfo
    {
        #region 멤버 정의
        #region 서버에서 패킷으로 받아오는 정보
        /// <summary>
        /// 유저가 현재까지 플레이하여서 확인할 수 있는 마지막 클리어+ 1 의 스테이지. 클리어 하고 다음게 오픈되면 증가됨.
        /// </summary>
        public int lastOpenedStageID_;
        /// <summary>
        /// 특정 스테이지에서의 성적. 서버에서 받아오는 스테이지 정보.
        /// - 밑에 양식 : key => 스테이지 idx, value => 스테이지 정보
        /// </summary>
        public Dictionary<int, stage_info> dicStageInfo_ = new Dictionary<int, stage_info>();
        /// <summary>
        /// 스테이지 정보 리스트를 이용하여 추가적으로 생성. 서버로부터 스테이지 정보를 받을 때 클라이언트에서 가공하여 생성.
        /// 여기에 캐릭터 위치정보가 바뀐 챕터 아이디 추가.
        /// </summary>
        public List<int> chapterIdList_MadeByClient = new List<int>();
        /// <summary>
        /// 서버에서 포장해서 보내주는 챕터 리스트.
        /// </summary>
        public List<int> chapterIdList_RecievedByServer = new List<int>();
        #endregion
        #region 캐릭터 위치 정보
        private int preCharStandingStageID_ = 1;
        public int PreCharStandingStageID_ {
            get { return preCharStandingStageID_; }
        }

        private int charStandingStageID_ = 1; 
        public int CharStandingStageID_ 
        { 
            get { return charStandingStageID_; }
            // The previous position normally keeps the old value. While the current position is
            // still 1, it takes the new value instead. Example: 1 -> 5 gives pre 5, and then 5 ->
            // 7 gives pre 5.
            set { 
                if(charStandingStageID_ == 1) {
                    preCharStandingStageID_ = value;
                }
                else {
                    preCharStandingStageID_ = charStandingStageID_;
                }

                charStandingStageID_ = value; 
                
                // The ids are updated even when the menu or map is not loaded. The map character
                // moves only if the map has an object for the stage.
                if(muMainMenu.Instance != null && Map.Instance!=null) {
                    MapStageInfo mapstageInfo = Map.Instance.GetMapStageObject(value);
                    if(mapstageInfo == null) return;
                    muMainMenu.Instance.MapCharacter_.StandingStageInfo_ = mapstageInfo;
                }
            }
        }
        #endregion
        /// <summary>
        /// 스테이지 클리어 정보 처리시, 선행 처리 해두어야 정보를 활용할 수 있다.
        /// </summary>
        public stage_info curClearedStageInfo_BeforeUpdate_ = NULL_StageInfo;
        public stage_info curClearedStageInfo_ = NULL_StageInfo;

        #region 기타용도
        public int totalGoldMedalCount_ { get; set; }
        public int stageSucceedCount;
        public bool shouldShowFirstChapterRewardPopup_;
        #endregion //기타용도

        #region 로비 지도로 돌아가는 경우만 변경바라는 변수들
        private const string Key_StageClearGradeBase = "StageClearGrade_";
        #endregion //로비 지도로 돌아가는 경우만 변경바라는 변수들
        #endregion

        #region Instance Function
        public void OnStartStage() {//인게임 시작했을때
            // When nothing has been cleared yet, put the character on the last opened stage and
            // reset both cleared-stage snapshots to the shared empty marker.
            if (stageSucceedCount == 0) { //해당 맵에서 clear한 스테이지가 없으면 
                CharStandingStageID_ = lastOpenedStageID_; //현재 캐릭 위치를 플레이 하다만 스테이지로 맞춘다
                curClearedStageInfo_BeforeUpdate_ = NULL_StageInfo;
                curClearedStageInfo_ = NULL_StageInfo;
            }
            UserInfoManager.Instance.UserInfo.villageRestoreInfo_.isShouldShowMapRestoreEFfect_ = false;
        }

        #region Update All StageInfo
        /// <summary>
        /// Merges stage results into dicStageInfo_. Null or empty input is ignored. The flag
        /// chooses which chapter list records each stage's chapter. The [0] lookup throws if a
        /// stage has no master row.
        /// </summary>
        public void UpdateStageInfo(stage_info[] _stageInfoList, bool _isRecievedByServer) {
            if (_stageInfoList == null || _stageInfoList.Length <= 0) {
                return;
            }

            for (int i = 0; i < _stageInfoList.Length; i++) {
                stage_info stageInfo = _stageInfoList[i];
                int stageChapterIndex = MyData.Data.DataManager.Getmst_stage_stage_index(stageInfo.stage_idx)[0].chapter_index;
                if (_isRecievedByServer == true) {
                    if (chapterIdList_RecievedByServer.Contains(stageChapterIndex) == false) {
                        chapterIdList_RecievedByServer.Add(stageChapterIndex);
                    }
                }
                else {
                    if (chapterIdList_MadeByClient.Contains(stageChapterIndex) == false) {
                        chapterIdList_MadeByClient.Add(stageChapterIndex);
                    }
                }
                int stageIndex = stageInfo.stage_idx;
                if (dicStageInfo_.ContainsKey(stageIndex) == false) {
                    dicStageInfo_.Add(stageIndex, stageInfo);
                }
                else {
                    // Counts a gold medal only when a known stage goes from grade below 3 to
                    // exactly 3. Stages seen for the first time are not counted. Example: 2 -> 3
                    // adds one, but 3 -> 3 adds nothing.
                    if (dicStageInfo_[stageIndex].grade < 3 &&
                        stageInfo.grade == 3) {
                        totalGoldMedalCount_++;
                    }
                    // Replaces the whole entry, so incoming data with a lower grade or score
                    // overwrites a higher one.
                    dicStageInfo_[stageIndex] = stageInfo;
                }
            }
        }
        #endregion //Update All StageInfo

        #region Get Stage Info
        /// <summary>
        /// 스테이지 클리어 정보. DataManager에서 경로 참조
        /// </summary>
        /// <param name="_stageID"></param>
        /// <returns></returns>
        public bool IsStageAlreadyCleared(int _stageID) {
            bool isAlreadyChecked = dicStageInfo_.ContainsKey(_stageID);
            if (isAlreadyChecked == false) {
                return false;
            }
            stage_info stageInfo = dicStageInfo_[_stageID];
            // A stage counts as cleared only when both grade and score are above 0.
            if (stageInfo.grade <= 0 || stageInfo.score <= 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 스테이지 클리어 정보에서 등급(별 갯수) 정보 
        /// </summary>
        /// <param name="_stageID"></param>
        /// <returns></returns>
        public int GetStageClearGrade(int _stageID) {
            int clearGrade = 0;
            // An unknown stage throws inside the try and ends up as 0.
            try {
                clearGrade = dicStageInfo_[_stageID].grade;
            }
            catch {
                clearGrade = 0;
            }
            return clearGrade;
        }

        /// <summary>
        /// 스테이지 점수 기록. High Score
        /// </summary>
        /// <param name="_stageID"></param>
        /// <returns></returns>
        public int GetStageMaxScore(int _stageID) {
            int stageMaxScore = 0;
            // An unknown stage gives 0, in the same way as the grade lookup.
            try {
                stageMaxScore = dicStageInfo_[_stageID].score;
            }
            catch {
                stageMaxScore = 0;
            }
            return stageMaxScore;
        }
        #endregion //Get Stage Info

        /// <summary>
        /// A single shared default instance that marks "no cleared stage".
        /// </summary>
        public static stage_info NULL_StageInfo = new stage_info();
        #endregion
    }

    /// <summary>
    /// json 정보와 중복되지만 스테이지 정보를 포괄하기 위한 용도로 쓰임
    /// </summary>
    public class StageClearInfo
    {
        public int stageID_;
        public int clearGrade_;
    }

}
