namespace EveryPang.Game
{
	// 이전 버전의 셀 종류 이름: 지금의 CellInfo.Type 값
	public static class eCellType
	{
		public const CellInfo.Type NOT_BROKEN = CellInfo.Type.EMPTY;	// 출입 불가능한 셀
	}
}
