namespace MyData.Data
{
    using System;

    public enum eStageKind
    {
        None,
        Score,
        Drop,
        Collection,
        RemovePoison,
        Find,
		RemoveHypnosis,
		HitBoss,
		FindHay,
		RescueEggWorker,	// eStageKind.FindEggWorker 스테이지에서
		RemoveHay,			// eStageKind.FindHay 스테이지에서
		RemoveIce,
		FindIce,
		SpreadAntidotes,
    }

	/// <summary>
	/// 파일명 : eBlockKind <br/>
	/// 설명 : 생성될 블럭 종류
	/// </summary>
	public enum eBlockKind
	{
		
		/// <summary>
        /// 블럭이 없는 곳
		/// </summary>
        None,

		// 판별자 기준 순서
		#region First 캐릭터종류

		/// <summary>
		/// 랜덤해서 아무 블록
		/// </summary>
		Random,

		/// <summary>
		/// 곰(왓슨)
		/// </summary>
		Bear_Watson,

		/// <summary>
		/// 병아리(후드)
		/// </summary>
		Chick_Hood,

		/// <summary>
		/// 강아지(토토)
		/// </summary>
		Dog_Toto,

		/// <summary>
		/// 고양이(요요)
		/// </summary>
		Cat_Yoyo,

		/// <summary>
		/// 토끼(루나)
		/// </summary>		
		Rabbit_Luna,

		/// <summary>
		/// 양(쿠쿠)
		/// </summary>
		Sheep_Kuku,

		/// <summary>
		/// 올빼미(보보)
		/// </summary>
		Owl_Bobo,
		#endregion

		#region Second 캔디블록

		/// <summary>
		/// 사탕 줄무늬 블록
		/// </summary>
        Horizontal,

		/// <summary>
		/// 사탕 세로 줄무늬 블록
		/// </summary>
        Vertical,

		/// <summary>
		/// 사탕 큰 블록
		/// </summary>
        Big,
		#endregion

		#region Third 생명체캔디
		/// <summary>
		/// 사탕 나비
		/// </summary>
		Butterfly,

		/// <summary>
		/// 사탕 무늬 색종이 블록
		/// </summary>
        Rainbow,
		#endregion

		#region QuadrupleCandy
		/// <summary>
		/// 사탕 4개짜리
		/// </summary>
        Cross,

		/// <summary>
		/// 사탕
		/// </summary>
        BigCross,

		/// <summary>
		/// 사탕 5x5
		/// </summary>
        BigBig,

		/// <summary>
		/// 사탕 십자 레인보우
		/// </summary>
        CrossRainbow,

		/// <summary>
		/// 사탕
		/// </summary>
        BigRainbow,

		/// <summary>
		/// 사탕
		/// </summary>
        RainbowParty,

		/// <summary>
		/// 사탕
		/// </summary>
        ButterFlower,
		#endregion

		#region flyCandy
		/// <summary>
		/// 사탕
		/// </summary>
        HorizontalFly,

		/// <summary>
		/// 사탕
		/// </summary>
        VerticalFly,

		/// <summary>
		/// 사탕
		/// </summary>
        BigFly,

		/// <summary>
		/// 사탕
		/// </summary>
        RainbowFly,
		#endregion

		/// <summary>
		/// 독이 있는 버섯
		/// </summary>
        PoisonMushroom,

		/// <summary>
		/// 건초더미?
		/// </summary>
        Hay,

        /// <summary>
        /// 포이즌재료?
        /// </summary>
        BackPioson,

		/// <summary>
		/// 잠금
		/// </summary>
        Locked,

		/// <summary>
		/// 아이스
		/// </summary>
		Ice,

		/// <summary>
		/// 최면
		/// </summary>
		Hypnosis,

		/// <summary>
		/// 재료
		/// </summary>
		BlockMaterial,

        /// <summary>
        /// 숨겨진 재료
        /// </summary>
        HidingMaterial,

		/// <summary>
		/// 알 일꾼
		/// </summary>
		EggWorker,

		/// <summary>
		/// 왓슨
		/// </summary>
		AnimalBox,
		CharSpecialPiece,
		
		/// <summary>
		/// 거미줄
		/// </summary>
		SpiderWeb,

		/// <summary>
		/// 바위
		/// </summary>
		Rocks,

		/// <summary>
		/// 보스
		/// </summary>
		Boss,

		/// <summary>
		/// 보스공격 당한 블럭
		/// </summary>
		Hypnotics,

		/// <summary>
		/// 셀 스킬 쓸때 물 쓰는 용도의 노멀 블럭
		/// </summary>
		CellWater,

		/// <summary>
        /// 셀에서 사용하는 벽 블럭
		/// </summary>
		CellWall,

		/// <summary>
        /// 셀 포탈 생성시 포탈
		/// </summary>
        CellCreatePortal,

        /// <summary>
        /// 동물 복원의 부속 블럭(자물쇠템)
        /// </summary>
        AnimalLock,

        /// <summary>
        /// 해독제 채울 버섯
        /// </summary>
        BackAntidotes,

        /// <summary>
        /// 이동되는 과일 통조림의 시작블럭?
        /// </summary>
        WaterStart,

        /// <summary>
        /// 이동되는 과일 통조림의 끝 블럭?
        /// </summary>
        WaterFinish,

        /// <summary>
        /// 이동되는 과일 통조림의 이어지는 블럭?
        /// </summary>
        WaterContinue,

        /// <summary>
        /// 피버이펙트 눈
        /// </summary>
        Stun_1,

        Stun_2,

		/// <summary>
		/// 포탑
		/// </summary>
		Turret,

		/// <summary>
		/// 포탑 대포알, 폭발 블럭
		/// </summary>
		BlockRocks,

		/// <summary>
		/// 반환되는 엑기스 블럭
		/// </summary>
		AttackEgg,
    }
    

	/// <summary>
	/// eFact
	/// </summary>
	public enum eFact
	{
		None		= 0
		, True 		= 1
		, False		= 2
	}

	/// <summary>
	/// eGoodsType
	/// </summary>
	public enum eGoodsType
	{
		None					= 0
		, Cash
		, Ruby
		, Gold
		, Heart
		, InfiniteHeart
		, CapsuleTicket //캡슐 하나 뽑는 티켓
		, CouponNormal
		, CouponPremium
		, CouponClassFix
		, Character
		, Item
		, Exp
		, PackageItem
		, CharacterPiece
		, CharSpecialPiece
		, SpecialPackage
		, FREETICKET
	}

	public enum eMailMsgParameter
	{
		None = 0
		, NickName
		, Goods
		, GoodsVolume
		, GoodsName
		, UnpackedItem
		, MsgValue
	}

	#region ItemKind

	/// <summary>
	/// Item의 종류
	/// </summary>
	public enum eItemKind
	{
		None
		, Ready			// 준비 아이템
		, Ingame		// 인게임 아이템
	}

	#endregion

	#region Tutorial

	public enum eTutoTalkType
	{
		None
		, Center_Side
		, Bottom_Side
		, Center_Front
		, Bottom_Front
	}

	public enum eTutoBTNInfo
	{
		None
		, First_Building				// 1) 첫번째 지번 (클리어 전)
		, BuildInfo_Close				// 2) 건물 Info 닫기
		, Btn_Character					// 3) char Btn 클릭
		, Btn_Gacha						// 4) 캐릭터 뽑기 Btn 클릭
		, Btn_New_Char_Info				// 5) 캐릭터 정보
		, Btn_Char_Select				// 6) 선택 버튼
		, Btn_Puzzle					// 7)	퍼즐
		, Btn_Gold_Coupon				// 8)	캐릭터 뽑기 - 물약뽑기 - 골드쿠폰 
		, BuildInfo_Resources			// 9)	건물 복원 - 재료 입력
		, BuildInfo_Rward				// 10)	건물 복원 - 보상 받기
		, NeedScore_Building			// 11)	스코어 모자른 건물 최초 클릭시
		, First_Character				// 12)	캐릭터 선택은 퍼즐모드까지 비활성시키고, 최초보유 곰돌이를 클릭(8720)
		, BuildInfo_ConfirmBtn			// 13)	건물 복원 정보 팝업 닫기, 월드맵으로 돌아가는 버튼
		, Btn_Restore					// 14)	건물복원 아이콘 클릭
		, BuildInfo_RewardBtn			// 15)	건물복원 완료보상 받기
		, ItemGet_ConfirmBtn			// 16)	보상확인 팝업의 닫기
		, Character_Close				// 17) 캐릭터 정보 닫기 버튼
	}

	/// <summary>
	/// 튜토리얼 진행중 특정 이벤트 신호가 오기 전까지 다음 튜토리얼 진행불가 하게 하기
	/// </summary>
	public enum eTutoCompleteID
	{
		None
		, Use_Gold_Coupon				// 1) 두번째 뽑기 골드 쿠폰 사용시
		, Get_RestoreReward				// 2) 복원 보상 받을때 사용!
		, Click_RestorePopup_Confirm	// 3) 복원 후 재료 부족이나 보상 받았을때 월드맵 돌아가기!
	}

	public enum eTutoStepStartScene
	{
		None
		, Worldmap						// 월드맵 
		, Restore_Popup					// 복원 팝업
		, Character_List				// 캐릭터 리스트
		, Character_Gacha				// 캐릭터 뽑기
		, Character_Get_Popup			// 캐릭터 획득 팝업 
		, Character_Info				// 캐릭터 퍼즐 획득정보
		, Character_Puzzle				// 캐릭터 퍼즐 상태보기
		, ItemGet_Popup					// 보상 확인 팝업
	}

    // 2016-08-10 메인화면 지번 튜토리얼 이벤트 부분
    public enum eTutoStepStartEvent
    {
        None
        , After_RestoreEffect       // 지번당 최초 한번 복원 이펙트 후
        , After_Map_BuildEffect     // 최초 한클리어 후 지번 돌아왔을 때
        , After_Popup_BuildEffect   // 건물 정보 팝업 이펙트 후
		, Before_Map_BuildEffect	// 건물 복원 하러 가기전, 지번 건물 Touch Check할때
		, After_Map_NeedScore		// 특정 건물 복원시 필요한 스코어가 부족하면 UI_Map의 맨윗단 스코어가 Y축으로 확대되고 씬이 재진입 된다.
		, After_RestoreInfoPopup_OpenAnimEnd	// UI_Restore 이 팝업이 열리고 OpenAnim과 필요재료셋팅 이후에 스타드에 들어간다.
		, After_ItemGetPopup_OpenAnimEnd	// UI_ItemGet 보상획득창 열리고 화면에 보상이 다 붙고 나서...?
    }

    public enum eTutoOpenID
    {
        None
        , First_Restore_Effect_End        // 최초 복원 연출이 끝난 직후
        , First_Restore_Reward            // 최초 복원 보상 뽑기 이벤트 시작 후
        , Second_Restore_Reward           // 그 두번째 지번 복원 보상 받기 이벤트 시작점
        , Lack_Of_Score                   // 스코어 부족 지번 복원 시도
		, First_Tuto_Start					// 튜토리얼 마지막 단계
    }

	public enum eTutoNextScenes
	{
		None
	}

	public enum eTutoCloseScenes
	{
		None
		, Character_Get_Popup			// 캐릭터 획득 팝업 
	}

	public enum eTutoBTNCheck
	{
		None
		, BTNActive
		, BTNDisable
		, BTNAll
	}	

	#endregion

}
