using UnityEngine.SceneManagement;

namespace EveryPang.OutGame
{
	// 씬 전환 : 아웃게임(OutgameUI) -> 인게임(Game), 인게임 결과 -> 아웃게임 월드맵
	public static class LoadingManager
	{
		const string inGameScene = "Game";

		public enum LOAD_STATE
		{
			None = 0,
			StageSuccess = 1,
			StageFail = 2,
		}

		public static void InGameLoad()
		{
			SceneManager.LoadScene(inGameScene);
		}

		// 월드맵을 다시 여는 것은 StageManager 가 한다 (AppController.LoadAndOpenMainUI 가 OutgameUI 씬을 로드)
		public static void OutGameLoad(LOAD_STATE _state, bool _showNextStageInfo)
		{
			if (_state == LOAD_STATE.StageSuccess)
			{
				StageManager.Instance.OnStageSuccess(_showNextStageInfo);
			}
			else
			{
				StageManager.Instance.OnStageFail();
			}
		}

		public static void OutGameLoad(int _state, bool _showNextStageInfo)
		{
			OutGameLoad((LOAD_STATE)_state, _showNextStageInfo);
		}
	}
}
