namespace EveryPang.OutGame
{
	public class ServerDefine
	{
		public ServerDefine()
		{

		}
		
		public enum QuestState
		{
			Progress = 0, // 진행 중
			Complete = 1, // 완료, 보상 안 받은 상태
			Rewarded = 2, // 보상 받은 상태
			None     = 3, // 무시되는 상태
			Play     = Progress, // 진행 중 (suQuest)
		}
		
		public enum QuestType
		{
			Game = 0, // 게임 내 조건
			Event = 1, // 이벤트 조건
			Tutorial = 2, // 튜토리얼 조건
			None = 3, // 무시되는 상태
		}

		public enum VillageRestoreState
		{
			Progress = 0, // 진행 중
			Complete = 1, // 완료, 보상 안 받은 상태
			Rewarded = 2, // 보상 받은 상태
			None     = 3, // 무시되는 상태
		}

		public enum MailMsgIdx
		{
			HeartDemand = 805,
		}

		public enum CharSkillType
		{
			Production = 1001, // 재화 생산 스킬 (skill_type 2000 미만)
		}
	}
}
