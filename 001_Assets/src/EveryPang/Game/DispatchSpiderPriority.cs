namespace EveryPang.Game
{
	// 거미줄을 보낼 셀의 우선 순위 (FrontSpiderWeb.GetTargetCell)
	public enum DispatchSpiderPriority
	{
		E_FIRST_PRIORITY,		// 수집해야 할 블럭
		E_SECOND_PRIORITY,		// 카드 (스페셜 블럭)
		E_THIRD_PRIORITY,		// 일반 블럭
		E_FOURTH_PRIORITY,		// 상자와 뽑기기계와 알
		MAX,
	}
}
