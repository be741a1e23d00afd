/*
 * An IUserInfo implementation whose login, selected character and stage fields are plain
 * auto-properties that callers set after construction.
 */
using UnityEngine;


namespace EveryPang.OutGame {
	public class DummyUserinfo : IUserInfo
	{
		public DummyUserinfo (int uid, int ukey)
		{
		
		}

		// 로그인정보 1
		public int ukey { get; set; }
		public int uid { get; set; }

		// 로그인정보 2
		public string NickName { get; set; }

		// 로그인정보 3
		public int SelectCharIDX { get; set; }
		public int SelectCharMIDX { get; set; }

		// 게임정보
		public string StageStartKey { get; set; }
		public int LastPlayStageId { get; set; }
	}
}
