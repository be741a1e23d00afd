/*
 * Drives one restorable building on the village map. The object's name maps to a table row, and
 * the player's resource and gold-medal counts for that row choose the scaffold or finished image,
 * the builder figures, the status icon and the count label. InitInfo must run first, because it
 * creates the child UI, caches uiSetting_ and tableInfo_, and does the first UpdateInfo;
 * UpdateBuildingState and ProgressBuildingEffect rely on those. UpdateInfo splits the counts into
 * already-held and just-earned parts, and Co_StartEffect later animates the just-earned part. The
 * same need_stage_num is the target for both resources and medals.
 */
namespace EveryPang.OutGame
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using MyData.Data;

    /// <summary>
    /// MuRestorableMap 소속.
    /// 복구 가능한 건물을 관리.
    /// </summary>
    public class uRestorableMapBuilding : MonoBehaviour
    {
        /// <summary>
        /// These are the local centre and size applied to the BoxCollider in Awake.
        /// </summary>
        public readonly Vector2 ColliderPos_ = new Vector2(0, -10.0f);
        public readonly Vector2 ColliderSize_ = new Vector2(280.0f, 250.0f);

        /// <summary>
        /// 건물 테이블 번호 규칙 : 
        /// 건물 이름 규칙 : { Build_챕터-복구가능건물순번(Clone) }
        /// </summary>
        private int tableId_ = 0;

        [SerializeField]
        private GameObject buildingRoot_;

        public int TableId_
        {
            // Once a positive id is cached, it is returned without parsing the name again.
            get
            {
                // 초기화
                if (tableId_ > 0)
                    return tableId_;

                // The name is parsed on first use. For "Build_3-b(Clone)", the prefix and suffix
                // are removed, leaving "3-b". That gives chapter 3, and the letter's code minus 97
                // plus 1 gives order 2 ('a' gives 1). A name without '-' or with a non-numeric
                // chapter throws here, outside the try.
                var name = gameObject.name;
                name = name.Replace("Build_", string.Empty).Replace("(Clone)", string.Empty);
                var values = name.Split('-');
                var chapterNum = System.Convert.ToInt32(values[0]);
                var alphabet = values[1].ToCharArray()[0];
                var order = ((int)alphabet - 97) + 1;

                // If the lookup throws or finds no row, tableId_ stays 0, so the parse runs again
                // on the next access and InitInfo hides the building.
                try
                {
                    tableId_ = DataManager.Getmst_village_restore_chapter_build_num(chapterNum, order)[0].id;
                }
                catch (System.Exception)
                {
                }

                return tableId_;
            }
        }

        protected Dictionary<int, string> dicResourceImg_ = new Dictionary<int, string>();

        private GameObject cachedFX ;

        private mst_village_restore tableInfo_ = null;
        /// <summary>
        /// These counts come from the stored totals with the latest stage's gain taken out, so the
        /// state before that gain can be drawn.
        /// </summary>
        private int alreadyGotResourceCount_ = 0;
        private int alreadyGotMedal_ = 0;

        private uRestorableMapBuildingUI.UISetting uiSetting_ = null;
        /// <summary>
        /// This is 1 when the last played stage gave this building a new resource or medal, else 0.
        /// Added to the already-got counts, it gives the current total.
        /// </summary>
        private int newGotResourceCount_ = 0;
        private int newGotGoldMedal_ = 0;
        private uRestorableMapBuildingUI ui_;
        private GameObject _buildingCompletedParticle;
        private BoxCollider _buildingCollider;
        /// <summary>
        /// Seconds left until the completion particle is activated: 1 to 9 at creation, then 10 to
        /// 19 after each activation.
        /// </summary>
        private float _buildingCompletedParticleTime;

        public GameObject BuildingRoot_
        {
            get { return buildingRoot_; }
        }

        /// <summary>
        /// 건물 건설이 완료되었다.
        /// </summary>
        public bool isBuildingComplete { private set; get; }

        /// <summary>
        /// Expects a BoxCollider on this object; without one, GetComponent gives null and the next
        /// line throws.
        /// </summary>
        private void Awake()
        {
            // 충돌
            _buildingCollider = gameObject.GetComponent<BoxCollider>();
            _buildingCollider.center = ColliderPos_;
            _buildingCollider.size = ColliderSize_;
        }

        // Update is called once per frame
        void Update()
        {
            // This only runs once CreateBuildingCompleteParticle has made the particle. When the
            // countdown passes zero, the particle object is set active and a new wait is drawn.
            if (_buildingCompletedParticle != null)
            {
                _buildingCompletedParticleTime -= Time.deltaTime;

                if (_buildingCompletedParticleTime <= 0.0f)
                {
                    _buildingCompletedParticle.SetActive(true);

                    InitBuildingCompleteParticleTime();
                }
            }
        }

        /// <summary>
        /// 건설 UI 만들기
        /// </summary>
        void CreateUIObject()
        {
            // The UI is created only once and reused on later calls. It is placed at the local
            // origin with unit scale so it sits on the building.
            if (ui_ == null)
            {
                ui_ = ResourceManager.Instance.InstantiateBuildingUI();
                ui_.transform.parent = transform;
                ui_.transform.localScale = Vector3.one;
                ui_.transform.localPosition = Vector3.zero;

                uiSetting_ = ui_.uiSetting_;
            }
        }

        /// <summary>
        /// 건설 완료 파티클 만들기
        /// </summary>
        void CreateBuildingCompleteParticle()
        {
            if (OutGameUIManager.Instance != null)
            {
                if (_buildingCompletedParticle == null)
                {
                    _buildingCompletedParticle = ResourceManager.Instance.InstantiateBuildingCompletedParticle();
                    _buildingCompletedParticle.transform.parent = transform;
                    _buildingCompletedParticle.transform.localScale = Vector3.one;
                    _buildingCompletedParticle.transform.localPosition = Vector3.zero;
                    // The particle starts inactive; Update activates it when the countdown ends.
                    _buildingCompletedParticle.SetActive(false);

                    // The integer overload of Random.Range excludes its maximum, so the first wait
                    // is 1 to 9 whole seconds.
                    _buildingCompletedParticleTime = UnityEngine.Random.Range(1, 10);
                }
            }
        }

        void InitBuildingCompleteParticleTime()
        {
            // This draws a whole number of seconds from 10 to 19.
            _buildingCompletedParticleTime = UnityEngine.Random.Range(10, 20);
        }

        private void OnDestroy()
        {

        }

        public void InitInfo()
        {
            // 건설된 건물 수 정보를 불러온다.
            if (OutGameUIManager.Instance != null)
            {
                // Zero means no table row matched the name, so the building is hidden and never
                // gets its UI.
                if (TableId_ <= 0)
                {
                    gameObject.SetActive(false);
                    Debug.LogFormat("맵에 복구건물이 배치되어 있지만 테이블에는 정의 되어있지 않습니다. name : {0}", name);
                    return;
                }

                // 클릭 시 건물 복구 팝업 UI를 여는 UI
                CreateUIObject();

                // Only the first row for the id is used; it is cached in tableInfo_ for UpdateInfo
                // and Co_StartEffect.
                var tableInfo = DataManager.Getmst_village_restore_id(TableId_)[0];
                tableInfo_ = tableInfo;

                // Passing true shows the counts without the latest stage's gain, so Co_StartEffect
                // can animate that gain afterwards.
                UpdateInfo(true);
            }
        }

        void UpdateInfo(bool _beforeMapBuildEffect = true)
        {
            // Everything is reset on each call, so with no cleared stage all counts read zero.
            alreadyGotResourceCount_ = 0;
            alreadyGotMedal_ = 0;
            newGotResourceCount_ = 0;
            newGotGoldMedal_ = 0;
            var lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            // A last opened stage of 1 gives 0 here, so no counts are read.
            var clearedStageID = lastOpenedStageID - 1;

            if (clearedStageID > 0)
            {
                UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetAlreadyGotGoldMedalAndResource(tableInfo_.id, out alreadyGotMedal_, out alreadyGotResourceCount_);
                var lastplayStageID = UserInfoManager.Instance.LastPlayStageId;

                // A new gain can only belong to this building when the last played stage is one of
                // its seven stages.
                if (lastplayStageID == tableInfo_.stage1
                    || lastplayStageID == tableInfo_.stage2
                    || lastplayStageID == tableInfo_.stage3
                    || lastplayStageID == tableInfo_.stage4
                    || lastplayStageID == tableInfo_.stage5
                    || lastplayStageID == tableInfo_.stage6
                    || lastplayStageID == tableInfo_.stage7
                    )
                {
                    // 마지막으로 클리어한 스테이지를 현 테이블이 가지고 있다.
                    //마지막으로 플레이한 스테이지 정보 참조.
                    if (UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsGotNewResourceFromCurClearedStage())
                    {
                        // The stored total already includes the new resource, so it is moved into
                        // newGot so the before and after states can be shown apart. For example, a
                        // stored 3 becomes already 2 and new 1. The clamp keeps the count at 0
                        // when the stored total was 0.
                        alreadyGotResourceCount_ -= 1;

                        if (alreadyGotResourceCount_ < 0)
                            alreadyGotResourceCount_ = 0;

                        newGotResourceCount_ = 1;
                    }

                    if (UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsGotNewGoldMedalFromCurClearedStage())
                    {
                        alreadyGotMedal_ -= 1;

                        if (alreadyGotMedal_ < 0)
                            alreadyGotMedal_ = 0;

                        newGotGoldMedal_ = 1;
                    }
                }
            }

            //Additional 획득 정보를 적용하여 건물 이미지, 빌더UI, 복구효과 표시 정도를 결정한다.
            int resultResourceCount = alreadyGotResourceCount_ + newGotResourceCount_;
            // Totals include the new gain; these decide completion and, in after mode, what is
            // drawn.
            int resultGoldMedal = alreadyGotMedal_ + newGotGoldMedal_;
            int maxResourceCount = tableInfo_.need_stage_num;

            // Both start hidden; only the complete branch below may turn the reward icon back on.
            uiSetting_.buildEffect_.SetActive(false);
            uiSetting_.getRewardIcon_.SetActive(false);

            int buildingImageGrade, medalCount;
            // Before mode draws the counts without the new gain, and after mode draws the totals.
            // For example, with already 2, new 1 and target 3, before mode draws grade 2 and after
            // mode draws grade 3, which is complete if the medals are also 3.
            if (_beforeMapBuildEffect)
            {
                // 건물 이미지 건설도, 골드메달 설정
                buildingImageGrade = alreadyGotResourceCount_;
                medalCount = alreadyGotMedal_;
            }
            else
            {
                buildingImageGrade = resultResourceCount;
                medalCount = resultGoldMedal;
            }

            SetBuildingImage(buildingImageGrade, medalCount);

            //건설 중일때만 표시한다.
            bool buildingBuilderVisible = true;
            // Builders show only while something is built. In before mode, they are also hidden
            // when a resource was just gained or the building is complete; Co_StartEffect may fade
            // them in later.
            if (buildingImageGrade <= 0) buildingBuilderVisible = false;
            if (_beforeMapBuildEffect)
            {
                // Completion is judged on the totals, even in before mode.
                bool complete = resultResourceCount >= maxResourceCount && resultGoldMedal >= maxResourceCount; //resultGoldMedal >= maxResourceCount :: [23403] 건물복원 방식 변경.
                if (newGotResourceCount_ > 0 || complete)
                {
                    buildingBuilderVisible = false;
                }
            }

            for (int i = 0; i < uiSetting_.builderObjList_.Length; i++)
            {
                uiSetting_.builderObjList_[i].gameObject.SetActive(buildingBuilderVisible);
            }

            //없는 재료라면 UI표시한다.
            bool isAbsenceResource = buildingImageGrade < maxResourceCount;
            bool isAbsenceGoldMedal = medalCount < maxResourceCount;

            if (isAbsenceResource)
            {
                uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.LACK_MATERIAL);
                
                uiSetting_.resourceCountLabel_.text = string.Format("[DC5A28]{0}[460000]/{1}[-]", buildingImageGrade, maxResourceCount);
            }
            else if (isAbsenceGoldMedal)
            {
                uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.LACK_GOLD_MEDAL);
                uiSetting_.resourceCountLabel_.text = string.Format("[DC5A28]{0}[460000]/{1}[-]", medalCount, maxResourceCount);
            }
            else
            {
                //완성건물이면 UI숨긴다.
                uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.BUILD_COMPLETE);

                // A finished building hides its incomplete-state UI, and the reward icon shows
                // only when reward_flag is 1.
                ui_.uiSetting_.noCompleteUIRoot_.SetActive(false);

                var restoreInfo = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(tableInfo_.id);
                var villageRestoreRewardFlag = restoreInfo.reward_flag == 1 ? true : false;
                uiSetting_.getRewardIcon_.SetActive(villageRestoreRewardFlag);
            }
        }

        /// <summary>
        /// 건물 이미지를 세팅한다.
        /// </summary>
        private void SetBuildingImage(int _buildingGrade, int _goldMedalCount)
        {
            // The row is looked up again by TableId_, not taken from tableInfo_.
            var tableInfo = DataManager.Getmst_village_restore_id(TableId_)[0];
            int needResourceCount = tableInfo.need_stage_num;

            // 건설 중일 때 나타나는 건설 비계
            uiSetting_.buildProgressImg_.gameObject.SetActive(false);
            buildingRoot_.gameObject.SetActive(false);

            // With nothing built, the scaffold uses index 0, which loads build_base_1.
            if (_buildingGrade <= 0)
            {
                uiSetting_.buildProgressImg_.gameObject.SetActive(true);
                uiSetting_.buildProgressImg_.mainTexture = LoadBulidProgressTexture(0);
                return;
            }
            else if (_buildingGrade >= needResourceCount && _goldMedalCount >= tableInfo.need_stage_num)
            {
                // Completion needs both counts at the target. The completion flag and particle are
                // set only while the main menu UI is current.
                buildingRoot_.gameObject.SetActive(true);

                if (OutGameUIManager.Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_MainMenu)
                {
                    isBuildingComplete = true;
                    CreateBuildingCompleteParticle();
                }
            }
            else
            {
                // Partial progress maps to a texture index by target count, with 4 as the last
                // partial image. grade == target is reached here only when medals are short, so it
                // reuses that top index. For example, target 3 and grade 2 give index 4, which
                // loads build_base_5. An unlisted target or grade keeps index 0.
                int buildingImgIdxInBuildGradeAtlas = 0;
                switch (needResourceCount)
                {
                    // With a target of 2, every partial grade uses index 3.
                    case 2:
                        {
                            if (_buildingGrade == 1)
                                buildingImgIdxInBuildGradeAtlas = 3;
                            else if (_buildingGrade == needResourceCount)
                                buildingImgIdxInBuildGradeAtlas = 3;
                            break;
                        }
                    case 3:
                        {
                            if (_buildingGrade == 1)
                                buildingImgIdxInBuildGradeAtlas = 2;
                            else if (_buildingGrade == 2)
                                buildingImgIdxInBuildGradeAtlas = 4;
                            else if (_buildingGrade == needResourceCount)
                                buildingImgIdxInBuildGradeAtlas = 4;
                            break;
                        }
                    case 4:
                        {
							if (_buildingGrade == 1)
								buildingImgIdxInBuildGradeAtlas = 2;
							else if (_buildingGrade == 2)
								buildingImgIdxInBuildGradeAtlas = 3;
							else if (_buildingGrade == 3)
								buildingImgIdxInBuildGradeAtlas = 4;
							else if (_buildingGrade == needResourceCount)
								buildingImgIdxInBuildGradeAtlas = 4;
							break;
                        }
                    case 5:
                        {
                            if (_buildingGrade == 1)
                                buildingImgIdxInBuildGradeAtlas = 1;
                            else if (_buildingGrade == 2)
                                buildingImgIdxInBuildGradeAtlas = 2;
                            else if (_buildingGrade == 3)
                                buildingImgIdxInBuildGradeAtlas = 3;
                            else if (_buildingGrade == 4)
                                buildingImgIdxInBuildGradeAtlas = 4;
                            else if (_buildingGrade == needResourceCount)
                                buildingImgIdxInBuildGradeAtlas = 4;
                            break;
                        }
                    default:
						break;
                }

                uiSetting_.buildProgressImg_.gameObject.SetActive(true);
                uiSetting_.buildProgressImg_.mainTexture = LoadBulidProgressTexture(buildingImgIdxInBuildGradeAtlas);
            }
        }

        private Texture LoadBulidProgressTexture(int _gotResourceCOunt)
        {
            // The index is shifted by one to build the asset name, so 0 loads build_base_1.
            _gotResourceCOunt += 1;
            var imgName = "build_base_" + _gotResourceCOunt.ToString();
            Texture imageAsset = null;
            imageAsset = ResourceManager.Instance.LoadBuildingTexture(imgName);
            return imageAsset;
        }

        /// <summary>
        /// Passing false draws the totals, including the new gain.
        /// </summary>
        public void UpdateBuildingState(bool _beforeBuildEffect = true)
        {
            UpdateInfo(_beforeBuildEffect);
        }

        /// <summary>
        /// 미니게임 스테이지 플레이 완료 후 Active처리됨.
        /// </summary>
        /// <param name="_onEffectEnd"></param>
        public void ProgressBuildingEffect(System.Action _onEffectEnd)
        {
            // The effect runs as this object's coroutine, so deactivating or destroying the
            // building stops it before _onEffectEnd is called.
            StartCoroutine(Co_StartEffect(_onEffectEnd));
        }

        private IEnumerator Co_StartEffect(System.Action _onEffectEnd)
        {
            // These read the counts cached by the last UpdateInfo.
            int resultGoldMedal = alreadyGotMedal_ + newGotGoldMedal_;
            int maxGoldMedalCount = tableInfo_.need_stage_num;
            int resultResourceCount = alreadyGotResourceCount_ + newGotResourceCount_;
            int maxResourceCount = tableInfo_.need_stage_num;
            bool isGotNewResource = newGotResourceCount_ > 0 ? true : false;

            // 재료 및 골드 미달
            if (resultResourceCount <= maxResourceCount - 1)
            {
                if (isGotNewResource)
                {
                    yield return Co_StartBuildEffect(resultResourceCount, resultGoldMedal);
                }

                uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.LACK_MATERIAL);
                uiSetting_.resourceCountLabel_.text = string.Format("[DC5A28]{0}[460000]/{1}[-]", resultResourceCount, maxResourceCount);

                // 꾸러기1이 나타난다.
                yield return Co_StartBuilderAppearEffect();
            }
            else if (resultResourceCount >= maxResourceCount)
            {
                // 재료기준을 넘겼는데 골드등급 미달
                if (resultGoldMedal < maxGoldMedalCount)
                {
                    uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.LACK_GOLD_MEDAL);
                    uiSetting_.resourceCountLabel_.text = string.Format("[DC5A28]{0}[460000]/{1}[-]", resultGoldMedal, maxResourceCount);

                    // 꾸러기1이 나타난다.
                    yield return Co_StartBuilderAppearEffect();

                    // 꾸러기1이 빌딩 배경에 떨어진 이펙트
                    var needGoldMedaleEffectDuration = 0.25f;
                    yield return new WaitForSeconds(needGoldMedaleEffectDuration);
                }
                else
                {
                    // Both counts are full: the build effect finishes the building, then the
                    // reward icon follows IsEnableGetReward for the cached tableId_.
                    yield return Co_StartBuildEffect(resultResourceCount, resultGoldMedal);

                    uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.BUILD_COMPLETE);

                    //보상 완료상태인지.
                    var isEnableGetReward = UserInfoManager.Instance.UserInfo.villageRestoreInfo_.IsEnableGetReward(tableId_);
                    uiSetting_.getRewardIcon_.SetActive(isEnableGetReward);
                }
            }

            yield return new WaitForSeconds(0.25f);

            // The callback runs before the effect sub UI is closed.
            _onEffectEnd?.Invoke();

            OutGameUIManager.Instance.CloseSubUI(eOutGameSubUIType.SU_BuildingRestoreEffect);
        }

        /// <summary>
        /// 새로 떨어지는 보조캐릭터 등장 연출
        /// -> 보조캐릭터= 꾸러기
        /// -> 떨어지는 쪽이 그 반대쪽으로 보조캐릭터가 떨어진다.
        /// </summary>
        /// <returns></returns>
        private IEnumerator Co_StartBuilderAppearEffect()
        {
            // Every builder widget fades from alpha 0 to 1 over 0.5 s of Time.time. Lerp clamps,
            // so the last pass sets exactly 1 before the loop breaks. For example, 0.25 s in gives
            // alpha 0.5.
            var duration = 0.5f;
            var startTime = Time.time;
            while (true)
            {
                var passedTime = Time.time;
                var rate = (passedTime - startTime) / duration;
                for (int i = 0; i < uiSetting_.builderObjList_.Length; i++)
                {
                    uiSetting_.builderObjList_[i].gameObject.SetActive(true);
                    var alpha = Mathf.Lerp(0, 1, rate);
                    uiSetting_.builderObjList_[i].color = new Color(1f, 1f, 1f, alpha);
                }

                if (rate >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }

        private IEnumerator Co_StartBuildEffect(int _resultResourceCount, int _resultGoldMedal)
        {
            SoundManager.Instance.PlayFx("build-progress", false);

            var isBuildEffectEnd = false;
            var anim = ui_.uiSetting_.buildEffect_.GetComponent<NGUISpriteAnimation>();
            // The animation's onEnd event sets this flag. The handler is removed afterwards so
            // this run's closure doesn't stay attached for later runs.
            Action onBuildEffectEnd = ()=> 
            {
                isBuildEffectEnd = true;
            };

            anim.onEnd += onBuildEffectEnd;

            var effectSize = 1.0f;
            ui_.uiSetting_.buildEffect_.transform.localScale = new Vector3(effectSize, effectSize, 1.0f);
            ui_.uiSetting_.buildEffect_.SetActive(true);

            //빌드된 건물을 건물림에 얹혀주려면
            //이펙트가 플레이되는 동안 현재 건물을 숨기고, 이펙트 재생이 끝나거나 프로그래스 성장이 현재 단계에 도달 했을때 건물의 건설 단계를 올려준다.

            //애니메이션 총 재생시간에서 건물이 쌓이는 프레임을 역산한다.
            var timePerOneFrame = 1.0f / anim.frameRate;
            // The building image is swapped in at frame 4 of the effect. For example, a frameRate
            // of 20 gives 0.05 s × 4 = 0.2 s.
            var buildingAppearFrame = 4;
            var buildingAppearTime = timePerOneFrame * buildingAppearFrame;

            yield return new WaitForSeconds(buildingAppearTime);

            // This is the same completion rule as SetBuildingImage, decided before the image
            // changes.
            var isComplete = _resultResourceCount >= tableInfo_.need_stage_num && 
                _resultGoldMedal >= tableInfo_.need_stage_num;

            SetBuildingImage(_resultResourceCount, _resultGoldMedal);

            // The coroutine resumes only after onEnd has fired.
            yield return new WaitUntil(() => { return isBuildEffectEnd == true; });

            anim.onEnd -= onBuildEffectEnd;

            // The completion sound and icon come only after the whole animation has played.
            if (isComplete)
            {
                SoundManager.Instance.PlayFx("build-complete", false);
                ui_.uiSetting_.noCompleteUIRoot_.SetActive(false);
                uiSetting_.restoreStateIcon_.SetState(uRestoreStateIcon.State.BUILD_COMPLETE);
            }
        }

        public void OnGetRewardComplete()
        {
            // Hides the reward icon once the reward has been collected.
            ui_.uiSetting_.getRewardIcon_.SetActive(false);
        }

        /// <summary>
        /// 건물 터치 -> 건물 정보 팝업 오픈!
        /// </summary>
        public void OnClickBuilding()
        {
            // Opens the info popup for this building's table id; nothing happens without the UI
            // manager.
            if (OutGameUIManager.Instance != null)
            {
                var option = new BuildingRestoreInfoPopupUIOpenOption()
                {
                    restoreTableID_ = this.TableId_
                };
                OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_BuildingRestoreInfoPopup, option);

                SoundManager.Instance.PlayFx("button", false);
            }
        }
    }
}
