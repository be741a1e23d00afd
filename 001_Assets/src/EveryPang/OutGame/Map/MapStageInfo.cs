/*
 * Holds and renders one stage button on a map piece. SetInfo gives the button its stage ID, built
 * from the parent piece's chapter and the button's index in that chapter. UpdateOpenState and
 * UpdateStageImage then pick the sprite and label colour from the user's progress, clear grades
 * and quest data, and OnClickBtn forwards a click only when the stage is open.
 * InitStageFriendMapCharacter places up to three randomly chosen friend characters at the stage,
 * shows at most one of them, and sets the centre character's friend picture count.
 * ExpandStageFriend and ContractStageFriend later slide the other friends out from that centre
 * character and back into it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using MyData.Data;

// 맵에 보이는 각각의 스테이지 버튼에 붙는 정보 스크립트


namespace EveryPang.OutGame
{
    public partial class MapStageInfo : MonoBehaviour
    {
        public Transform stagePathRoot;

        public System.Collections.Generic.List<uStagePathObject> stagePathObjectList = new System.Collections.Generic.List<uStagePathObject>();

        [HideInInspector]
        public MapPiece parentMapPiece_;

        public int stageId { get; private set; }           // 스테이지 고유 ID
        public int stageIndexInChapter { get; private set; } // 각 챕터에 존재하는 몇번째 인덱스

        int chapterId;
        /// <summary>
        /// On first read this looks up the first master stage record for stageId and caches its
        /// chapter. A value of 0 means not yet looked up, so SetInfo must have set stageId before
        /// this is read.
        /// </summary>
        public int ChapterId
        {
            get
            {
                if(chapterId == 0)
                    chapterId = MyData.Data.DataManager.Getmst_stage_stage_index(stageId)[0].chapter_index;
                return chapterId;
            }
        }

        [SerializeField] UILabel stageNum_;          // 스테이지 번호 표시
        [SerializeField] UIButton stageBtn_;         // 스테이지 버튼
        UISprite stageBtnImg_;                       // 스테이지 버튼 이미지

        // 스테이지 버튼 이미지 명
        const string StageOnImageName_NotCleared    = "stage_on";
        const string StageOnImageName_Grade1        = "stage_rank_bronze";
        const string StageOnImageName_Grade2        = "stage_rank_silver";
        const string StageOnImageName_Grade3        = "stage_rank_gold";

        const string StageOffImageName = "stage_off";
        const string StageOffImageName_Quest = "stage_quest";

        /// <summary>
        /// Set only by UpdateOpenState. Until that runs, OnClickBtn ignores clicks.
        /// </summary>
        bool stageOpened_;

        /// <summary>
        /// Returns the character that friends gather around: the player's own map character on the
        /// last opened stage, otherwise the first friend character the dictionary yields, or null
        /// when there are none.
        /// </summary>
        public uMapCharacter GetCenterCharacter()
        {
            uMapCharacter res = null;

            if (stageId == UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
            {
                res = muMainMenu.Instance.MapCharacter_;
            }
            else if (dicCreatedStageFriendCharacter_.Count > 0)
            {
                res = dicCreatedStageFriendCharacter_.Values.First<uMapCharacter>();
            }

            return res;
        }

        void Awake()
        {
            // Takes the first UISprite found in this object's hierarchy as the button image.
            stageBtnImg_ = GetComponentInChildren<UISprite>();
            stageBtnImg_.MakePixelPerfect();
        }

        bool isInited_;
        /// <summary>
        /// The friend setup runs only once per instance. Later refreshes go through
        /// InitStageFriendMapCharacter directly.
        /// </summary>
        public void Init()
        {
            if (isInited_)
            {
                return;
            }

            isInited_ = true;

            // 해당 스테이지 가지고 있는 친구 리스트를 확인해서
            // 캐릭터가 있는 경우 해당 스테이지에 출력한다.
            InitStageFriendMapCharacter();
        }

        public bool isStageFriendExpanded_;

        /// <summary>
        /// 친구 캐릭터 목록.
        /// </summary>
        Dictionary<int, friend_list> dicResultStageFriendInfo_ = new Dictionary<int, friend_list>();

        /// <summary>
        /// 친구 캐릭터 목록.
        /// </summary>
        public Dictionary<int, friend_list> DicResultStageFriendInfo_
        {
            // Keyed by the friend's position in the stage friend list from the last draw, not by a
            // user ID.
            get { return dicResultStageFriendInfo_; }
        }

        /// <summary>
        /// 생성된 친구 캐릭터 목록.
        /// </summary>
        Dictionary<int, uMapCharacter> dicCreatedStageFriendCharacter_ = new Dictionary<int, uMapCharacter>();

        /// <summary>
        /// 생성된 친구 캐릭터 목록.
        /// </summary>
        public Dictionary<int, uMapCharacter> DicCreatedStageFriendCharacter_
        {
            // Keyed by f_uidx. It holds only friends that have a representative character.
            get { return dicCreatedStageFriendCharacter_; }
        }

        // 스테이지에 친구 맵 캐릭터를 셋팅한다.
        [ContextMenu("InitStageFriendMapCharacter")]
        public void InitStageFriendMapCharacter()
        {
            // 카카오톡으로 로그인 하지 않았다면 친구맵 캐릭터를 표시하지 않는다.
            if (Singleton<EveryPang.ObnenixPlatform.PlatformManager>.Instance.IsSocialAccountType() == false)
            {
                return;
            }

            // 기존 생성한 캐릭터가 있다면 클리어 후 새로 처리한다.
            if (dicCreatedStageFriendCharacter_.Count > 0)
            {
                foreach (uMapCharacter curFriendMapChar in dicCreatedStageFriendCharacter_.Values)
                {
                    // Old friend objects are destroyed before a new draw, so calling this again
                    // replaces the characters rather than adding more.
                    Destroy(curFriendMapChar.gameObject);
                }
            }
            dicCreatedStageFriendCharacter_.Clear();

            // 해당 스테이지에 존재하는 캐릭터 목록을 불러온다.
            // 친구 목록 정보는 로그인 정보에 포함해서 정상적으로 들어온다고 가정한다.
            List<friend_list> stageFriendList = UserInfoManager.Instance.UserInfo.GameFriendInfo.GetStageFriends(stageId);
            // With no friends on this stage it returns after the old characters are gone, and the
            // previous draw stays in dicResultStageFriendInfo_.
            if (stageFriendList == null || stageFriendList.Count <= 0)
            {
                return;
            }

            // 캐릭터 노출 갯수
            int showCharCount = 0;

            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            int placableStageID = UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;

            // When the last opened stage is ahead of where the character stands, neither of those
            // two stages gets friend characters.
            bool isUserStayBacl = lastOpenedStageID > placableStageID;
            if (isUserStayBacl == true)
            {
                //exception panel에 있을 땐 추가적인 플레이어를 캐릭터 스테이지에 생성하지 않는다.
                if (stageId == UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ ||
                    stageId == UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
                {
                    return;
                }
            }

            // The player's current stage shows two friends and other stages show three, capped by
            // how many friends the stage has. For example, 1 friend gives 1, and 5 friends give 2
            // here or 3 elsewhere.
            if (stageId == UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
            {
                showCharCount = 2;
            }
            else
            {
                showCharCount = 3;
            }

            if (stageFriendList.Count < showCharCount)
                showCharCount = stageFriendList.Count;


            dicResultStageFriendInfo_.Clear();

            // 랜덤으로 꺼내서 처리.
            while (dicResultStageFriendInfo_.Count < showCharCount)
            {
                // Draws list positions at random until enough distinct ones are picked, skipping
                // repeats. The loop ends because showCharCount never exceeds the list size.
                int randomIndex = UnityEngine.Random.Range(0, stageFriendList.Count);
                if (dicResultStageFriendInfo_.ContainsKey(randomIndex) == true)
                    continue;

                dicResultStageFriendInfo_.Add(randomIndex, stageFriendList[randomIndex]);
            }

            dicCreatedStageFriendCharacter_.Clear();
            friend_list[] friends = dicResultStageFriendInfo_.Values.ToArray<friend_list>();
            Debug.Log("Map Friend Count" + friends.Length);
            // 캐릭터 생성

            for (int i = 0; i < friends.Length; i++)
            {
                // Friends without a representative character are skipped, so fewer characters than
                // showCharCount may be created.
                friend_list curFriendInfo = friends[i];
                // 대표캐릭 미설정시 표시 제한
                // Restrict indication when a representative unsetting
                if (curFriendInfo.char_midx <= 0) continue;

                uMapCharacter curFriendCharacter = ResourceManager.Instance.InstantiateMapCharacter();
                curFriendCharacter.name = string.Format("MapCharacter(Friend), name:{0}, uid:{1}, fbid:{2}", curFriendInfo.fb_name, curFriendInfo.f_uidx, curFriendInfo.f_playerid);
                dicCreatedStageFriendCharacter_.Add(curFriendInfo.f_uidx, curFriendCharacter);

                // 초기화.
                curFriendCharacter.Init(curFriendInfo.f_uidx, curFriendInfo.char_midx, curFriendInfo.f_idpid, curFriendInfo.fb_pic_url, 48);

                // 텔레포트.
                Transform myTransform = this.transform;
                float curTeleportPosX = myTransform.localPosition.x;

                // Rolls 1 to 100: 50 or less gives -1, anything higher gives +1, so each side is
                // equally likely for the offset passed to TeleporToStage.
                int randomX = UnityEngine.Random.Range(1, 101);
                int xOffset = 0;
                if (randomX <= 50)
                {
                    xOffset = -1;
                }
                else
                {
                    xOffset = 1;
                }

                curFriendCharacter.TeleporToStage(this, xOffset);

                // 대사창 시작.
                curFriendCharacter.InitAndStartDialogue();
                
                // On the player's stage every friend is hidden. Elsewhere only the first created
                // friend shows, because Count is 1 just after its Add.
                if (stageId == UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
                { //마지막으로 열어본 스테이지에서는 친구 캐릭터를 숨긴다.
                    curFriendCharacter.gameObject.SetActive(false);
                }
                else
                {
                    curFriendCharacter.gameObject.SetActive(dicCreatedStageFriendCharacter_.Count == 1); //캐릭터들 중 첫번째만 노출
                }
            }
            
            
            uMapCharacter centerCharacter = this.GetCenterCharacter();
            int showPictureCount = 0;
            
            // The picture count is the number of friends not standing visibly: all of them on the
            // player's stage, otherwise all but the one shown. Three friends elsewhere give 2.
            if (stageId == UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_)
            {
                showPictureCount = dicCreatedStageFriendCharacter_.Count;
            }
            else
            {
                showPictureCount = dicCreatedStageFriendCharacter_.Count - 1;
            }

            centerCharacter.SetActiveFriendPictureRoot(showPictureCount > 0 ? true : false);
            centerCharacter.TurnOnOtherStageFriendPicture(showPictureCount);

        }

        // 스테이지 오픈 여부를 확인해 스테이지 이미지를 갱신한다
        public void UpdateOpenState()
        {
            int lastOpenedStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
            // Stages up to and including the last opened ID count as open.
            stageOpened_ = (stageId <= lastOpenedStageID);
            UpdateStageImage(stageOpened_);

        }
        /// <summary>
        /// Sets the cleared-grade sprite directly without touching stageOpened_, so clicks are
        /// still governed by the last UpdateOpenState.
        /// </summary>
        public void UpdateStageImage_Cleared(int _stageClearGrade)
        {

            string spriteName = string.Empty;
            Color spriteColor = Color.white;
            GetClearedStageImage(_stageClearGrade, out spriteName, out spriteColor);
            stageBtn_.normalSprite = spriteName;

            stageNum_.color = spriteColor;
            stageNum_.fontSize = 21;
        }

        // 스테이지에 보이는 이미지를 갱신한다
        public void UpdateStageImage(bool _isOpened)
        {
            string spriteName = string.Empty;
            Color spriteColor = Color.white;

            if (_isOpened == true)
            {
                int clearGrade = UserInfoManager.Instance.UserInfo.stageInfo_.GetStageClearGrade(stageId);
                // Open stages take their sprite and label colour from the stored clear grade.
                GetClearedStageImage(clearGrade, out spriteName, out spriteColor);
            }
            else
            {
                bool isQuestLocation = false;
                try
                {
                    // The stage counts as a quest location when the quest lookup has a first
                    // entry. An empty result throws on [0], and the catch leaves the flag false.
                    MyData.Data.MST_QUEST mstQuest = MyData.Data.DataManager.GetMST_QUEST_location(stageId)[0];
                    if (mstQuest != null)
                    {
                        isQuestLocation = true;
                    }
                }
				catch {
					;
				} 
                 

                if (false == isQuestLocation)
                {
                    // Closed stages use the plain or the quest off sprite. Each has a matching
                    // label colour given as 0–255 components scaled to the 0–1 range.
                    spriteName = StageOffImageName;
                    spriteColor = new Color(230.0f / 255.0f, 204.0f / 255.0f, 103.0f / 255.0f);
                }
                else // 퀘스트 미션이 있는 장소
                {
                    spriteName = StageOffImageName_Quest;
                    spriteColor = new Color(151.0f / 255.0f, 207.0f / 255.0f, 1.0f);
                }

            }

            stageBtn_.normalSprite = spriteName;
            stageNum_.color = spriteColor;
            stageNum_.fontSize = 21;
        }

        // 스테이지 버튼 클릭시
        public void OnClickBtn()
        {
            if (stageOpened_ == false) return;

            muMainMenu.Instance.OnClickStageBtn(this);
        }

        /// <summary>
        /// 스테이지에 동료 캐릭터를 펼칩니다.
        /// </summary>
        public void ExpandStageFriend()
        {
            // Does nothing without friends. Otherwise it hides the picture badge and slides each
            // friend other than the centre one to expand slots 0, 1, 2. Skipping the centre
            // character keeps the slot numbers consecutive.
            if (dicCreatedStageFriendCharacter_.Count <= 0) return;

            
            uMapCharacter centerCharacter = GetCenterCharacter();
            centerCharacter.SetActiveFriendPictureRoot(false);

            int idx = 0;            
            foreach (uMapCharacter mapChar in dicCreatedStageFriendCharacter_.Values)
            {
                if (centerCharacter == mapChar) continue;

                Vector3 slideToPos = centerCharacter.GetFriendCharExpandPos(idx);
                mapChar.SlideToPos(slideToPos);
                idx++;
            }
        }

        /// <summary>
        /// 스테이지에 펼쳐진 동료 캐릭터를 띄긋습니다.
        /// </summary>
        public void ContractStageFriend()
        {
            if (dicCreatedStageFriendCharacter_.Count <= 0) return;

            // 해당 캐릭터 위치로 되돌립니다.
            uMapCharacter centerCharacter = GetCenterCharacter();
            centerCharacter.SetActiveFriendPictureRoot(true);

            foreach (uMapCharacter mapChar in dicCreatedStageFriendCharacter_.Values)
            {
                if (centerCharacter == mapChar) continue;

                // Each friend slides back to the centre character. On arrival the callback snaps
                // it exactly onto that position and hides it, which restores the state
                // InitStageFriendMapCharacter left.
                mapChar.SlideToPos(centerCharacter.transform.localPosition, (__char) =>
                {
                    __char.transform.localPosition = centerCharacter.transform.localPosition;
                    __char.gameObject.SetActive(false);
                });
            }

        }

        /// <summary>
        /// 스테이지 인포 셋팅
        /// </summary>
        public void SetInfo(MapPiece _parentMapPiece, int _stageIndexInChapter)
        {
            parentMapPiece_ = _parentMapPiece;

            // Stage IDs run in blocks of 20 per chapter: chapter 3 with index 4 gives (3 - 1) × 20
            // + 4 + 1 = 45. MapStageTable.InitCurStage uses the same formula.
            int STAGE_COUNT_IN_CHAPTER = 20; // 한 챕터에 있는 스테이지의 개수

            // 전체 챕터 중에 몇 번째인지 알아냄
            int stageId = ((_parentMapPiece.GetChapterID() - 1) * STAGE_COUNT_IN_CHAPTER) + _stageIndexInChapter + 1;

            // 스테이지 정보를 변수에 저장함
            this.stageId = stageId;
            stageIndexInChapter = _stageIndexInChapter; // 챕터 안에서의 위치

            // 스테이지 번호를 표시
            stageNum_.text = stageId.ToString();
            // The ID is also shown on the label and used to rename the object, for example
            // "Stage_45".
            this.transform.name = string.Format("Stage_{0}", stageId);
        }

    }
}
