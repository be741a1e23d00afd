namespace Evdanix
{
	public static class VALUE
	{
		// 스테이지 파일 복호화 키 (Util.Decrypt)
		public const string SECRET_KEY = "EveryPangStage01";
	}
}
