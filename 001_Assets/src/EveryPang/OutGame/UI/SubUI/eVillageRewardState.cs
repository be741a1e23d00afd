namespace EveryPang.OutGame
{
	// village_restore_info.reward_flag (ServerDefine.VillageRestoreState 와 같은 값)
	public enum eVillageRewardState
	{
		NotGetYet = 0,	// 복구 진행 중, 보상 못 받음
		GetReward = 1,	// 복구 완료, 보상 받을 수 있음
		UseComplete = 2,	// 보상 받음
	}
}
