namespace EveryPang.OutGame
{
	using UnityEngine;

	#region Main_SubUI

	/// <summary>
	/// Max is last and equals the entry count including None, here 9, so new types go before it.
	/// </summary>
	public enum eOutGameMainUIType
	{
		None					= 0
		, MU_Intro 				// 인트로
		, MU_MainMenu           // 메인 메뉴
		, MU_IngameLoading		// 인게임 로딩
		, MU_OutgameLoading     // 아웃게임 로딩
		, MU_Character			// 캐릭터 정보
		, MU_CharacterSelect    // 캐릭터 나감
		, MU_CharGacha			// 캐릭터 뽑기
		, MU_FirstOpening       // 최초 오프닝
		
		, Max
	}

	/// <summary>
	/// Max is last and equals the entry count including None, here 16, so new types go before it.
	/// </summary>
	public enum eOutGamePopUpUIType
	{
		None					= 0
		, POP_OneBtn		    // (Confirm)			
		, POP_TwoBtn			// (Yes | No)		
		, POP_BuyItem			// (Buy | Close)	
		, POP_ItemGet			// (Confirm)
		, POP_MonthlyGet        // (Confirm)
		, POP_SpecialPuzzleDesc // (Confirm | Close)
        , POP_AttendanceEvent	// 출첵보상	(Confirm|Close)	
        , POP_LoginReward       // 로그인보상 (Confirm)
        , POP_ReviewRequest     // 리뷰 요 청 (Yes | No)
		, POP_FirstChapterReward// 첫 챕터 완료 시 루비보상지급
		, POP_BuildingRewardDesc// 건물 보상 요청
		, POP_RubyShop			// 루비 샵
		, POP_HeartCharge		// 하트 충전 팝업
		, POP_Friend			// 친구 초대 (Invite Btn || Show Btn) // 2016-10-10 카카오친구 제거
		, POP_FriendObnenix		// 친구 초대 (Send Btn || Show Btn)
		, Max
	}

	/// <summary>
	/// Max is last and equals the entry count including None, here 19, so new types go before it.
	/// </summary>
	public enum eOutGameSubUIType
	{
		None	= 0
		, SU_Mail					// 서브UI_메일함
		, SU_Achieve				// 서브UI_업적
		, SU_Option					// 서브UI_옵션
		, SU_StageReady				// 서브UI_스테이지 준비
		, SU_Quest					// 서브UI_Quest
		, SU_UserInfo				// 서브UI_유저 정보
		, SU_UserCharList			// 서브UI_유저 보유 캐릭터 리스트
		, SU_BuildingRestoreEffect	// 서브UI_건물복원 연출
		, SU_CharacterPuzzle		// 서브UI_캐릭터 퍼즐
		, SU_BuildingRestoreInfoPopup// 서브UI_복원하기 정보팝업
		, SU_CharacterGet			// 서브UI_캐릭터 획득 연출
		, SU_BuildingRestoreCompleteEffect // 서브UI_복원 완료 연출
		, SU_LuckyCapsule			// 서브UI_  행운의 캡슐 
		, SU_GoldCharge				// 서브UI_	  친구 초대 ( 골드충전 팝업 )
		, SU_ChapterOpenDialogue	// 서브UI_챕터 Open 대사 
		, SU_ChestOpenEffect		// 서브UI_초코 상자 2단계 연출 
		, SU_ImageNotice			// 서브UI_공지 이미지 		
		, SU_CharInfo				// 서브UI_CharInfo
		, Max
	}


	#endregion

	/// <summary>
	/// END is not last, because DATAPATCHCHECK through ATTENDANCEEVENTINFO follow it, so only MAX
	/// bounds the whole set.
	/// </summary>
	public enum SequenceType
	{
		INTROSTATE
		, SQLDATACHECKSTATE
		, SERVERSTATE
		, JOINCHECK
		, CHARACTERINFO
		, CHARACTERPIECE
		, PLATFORMFRIEND
		, INVITEFRIEND
		, GAMEFRIEND
		, QUESTINFO
		, ITEMINFO
		, STAGEINFO
		, MAILINFO
		, ETCINFO
		, SETTING
		, TUTORIAL
		, IMAGENOTICE
		, LOGINREWARDINFO
		, WAIT
		, END
		, DATAPATCHCHECK
		, DATAPATCH
		, DATALOAD
		, DATAPATCHEND
		, INAPPCHECK
		, GAMEDATALOAD
		, MONTHLYINFO
		, CHECKPUSH
		, OPENEVENT
		, CHARACTERPACKAGE
		, ATTENDANCEEVENTINFO
		, MAX
	}

	/// <summary>
	/// None is zero, the default for an unassigned field.
	/// </summary>
	public enum StageResult
	{
		None
		, Success
		, Success_Next
		, Fail
	}
	
	/// <summary>
	/// Values are pinned explicitly, so reordering members leaves them unchanged.
	/// </summary>
	public enum MapBuildingRestoreEffectType
	{
		None					= 0
		, InsertResourceNGoldMedal = 1
		, Building				= 2
	}

	public enum MainMenuDirectionType
	{
		Notice
		, Daily
		, LoginReward
		, SpecialGoods
		, Restore
	}

	// 2017-03-20 커뮤니티 친구 프로세스 추가
	public enum SelectableFriendType
	{
		/// <summary>
		/// None is zero, the default for an unassigned field.
		/// </summary>
		None
		, GameFriend
		, InviteFriend
	}
}
