namespace EveryPang.Game
{
	// BlockSpecialEffectBase.RemoveObject 의 결과 값
	public static class eResult
	{
		public const int Fail = 2;		// 체널 타입에 의해 제거가 불가능한 경우
	}
}
