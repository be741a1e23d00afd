namespace EveryPang.Game
{
	// 이전 버전의 일반 파괴 방법 이름: 지금의 ObjectBase.DestroyKind 값
	public static class NormalDestroy
	{
		public static class Kind
		{
			public const ObjectBase.DestroyKind NONE = ObjectBase.DestroyKind.NONE;
		}
	}
}
