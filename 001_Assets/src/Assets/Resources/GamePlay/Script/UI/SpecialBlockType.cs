namespace EveryPang.Game
{
	// 이전 버전의 블록 이름: 지금의 BlockInfo 값
	public static class BlockType
	{
		// 블록 종류는 그대로 두고 스페셜만 붙이는 블록 (스테이지 파일의 RANDOM 블록처럼)
		public const BlockInfo.Type SPECIAL_ITEM = BlockInfo.Type.RANDOM;
	}

	public static class SpecialBlockType
	{
		public const BlockInfo.Special NONE = BlockInfo.Special.NONE;
	}
}
