/*
 * Tracks which stage the player has selected and drives the move between the map menu and a game.
 * Selecting a stage opens the ready screen, starting one sends a game-start request to the server,
 * and returning from a game records the result and refreshes map stages before reopening the main
 * menu. StartCurrentStage reads curSelectedStageID_, so a selection method has to run first.
 * lastPlayedStageResult_ keeps how the last game ended for other code to read.
 */
using UnityEngine;
using System.Collections;
using MyData.Data;
using EveryPang.Game.Effect;
using JalberixUtil;

namespace EveryPang.OutGame
{
	public class StageManager : MonoBehaviour
	{
		static StageManager instance_;
		public static StageManager Instance
		{
			get
			{
				// A scene search fills the field when it is read before Awake or after OnDestroy
				// cleared it.
				if (instance_ == null)
				{
					instance_ = FindObjectOfType<StageManager>();
				}

				return instance_;
			}
		}

		int curSelectedStageID_ = 1;

		public int CurSelectedStageID_
		{
			get
			{
				return curSelectedStageID_;
			}
			
			set
			{
				curSelectedStageID_ = value;
			}
		}

		void Awake()
		{
			instance_ = this;

			// NOT HAS STAGE
			if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				this.gameObject.SetActive(false);
			}
		}

		// Use this for initialization
		void Start()
		{

		}

		void OnDestroy()
		{
			instance_ = null;
		}

		public void OnSelectStage(int _stageId)
		{
			curSelectedStageID_ = _stageId;
			OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_StageReady);
		}

		public void OnSelectStage(MapStageInfo _stageInfo)
		{
			curSelectedStageID_ = _stageInfo.stageId;

			OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_StageReady);
		}

		public void OpenStageReadyFromCurrent()
		{
			OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_StageReady,
				new uiStageReadyControlOption(false,
				() =>
				{
					// Runs only through the ready screen's callback: it increments the success
					// count and then loads the Game scene directly.
					UserInfoManager.Instance.UserInfo.stageInfo_.stageSucceedCount++;
					UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
				}
				));
		}


		// ReadyUI에서 현재 저장된(최근에 성공한) 스테이지 정보를 기반으로 스테이지 정보를 세팅한다.
		public void SelectLastOpenedStage()
		{
			var lastStageID = UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;

			mst_stage stageInfo = null;
			// An exception from the lookup, including indexing an empty result at 0, is caught; in
			// that case the previous selection is kept.
			try
			{
				stageInfo = DataManager.Getmst_stage_stage_index(lastStageID)[0];
			}
			catch { }

			if (stageInfo == null)
			{
				return;
			}

			curSelectedStageID_ = lastStageID;
		}

		public int GetCurSelectedStageID()
		{
			return curSelectedStageID_;
		}

		// Stage Result
		StageResult lastPlayedStageResult_ = StageResult.None;
		public StageResult LastPlayedStageResult_
		{
			get
			{
				return lastPlayedStageResult_;
			}

			set
			{
				lastPlayedStageResult_ = value;
			}
		}

		public void StartCurrentStage(System.Action compleat)
		{
			DelegateSet<cs_game_start_c>
			del = DelegateSet<cs_game_start_c>.ErrorNDataDel(
				(cs_game_start_c _data) =>
				{
					// On a successful response the caller's callback runs first, then the start
					// data is stored in user info and all music and effects stop.
					if (compleat != null)
					{
						compleat();
					}
					UserInfoManager.Instance.SetGameStart(_data);

					UserInfoManager.Instance.OnStartStage();
					// BGM 처리
					SoundManager.Instance.StopBgm();

					SoundManager.Instance.StopFXAll();
				}
				);

			// Sends the currently selected stage id together with the items chosen on the ready
			// screen.
			NetworkManager.Instance.RequestGameStart(curSelectedStageID_, UserInfoManager.Instance.UserInfo.itemInfo.GetReadySelectItemList(), del);
		}

		public void StartTutorialStage()
		{
			// Temporaly Tutorial StageId = 0;
			curSelectedStageID_ = 0;

			// BGM 처리
			SoundManager.Instance.StopBgm();

			SoundManager.Instance.StopFXAll();

			// Caches are cleared and stage data reset before the fade reloads asset bundles and
			// starts the in-game load.
			ResourceManager.Instance.ClearAllTexture();

			MapStageTable.Instance.ClearStage();

			OutGameUIManager.Instance.FadeReloadAssetBundle(
				() =>
				{
					LoadingManager.InGameLoad();
				}
				);

			Resources.UnloadUnusedAssets();
		}

		public void OnStageSuccess(bool _showNextStageInfo)
		{
			if (_showNextStageInfo)
			{
				lastPlayedStageResult_ = StageResult.Success_Next;
			}
			else
			{
				lastPlayedStageResult_ = StageResult.Success;
			}
			// Resetting this flag makes the main menu replay its map initialisation effects after
			// the result.
			muMainMenu.IsAllMapInitEffectEnd_ = false;
			Debug.Log("<color=red>OnStageSuccess - muMainMenu.IsAllMapInitEffectEnd_ : </color>" + muMainMenu.IsAllMapInitEffectEnd_);
			MapStageTable.Instance.InitCurStage(UserInfoManager.Instance.LastPlayStageId);

			// The stage where the character stands is refreshed too when it differs from the stage
			// just played.
			if (UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ != UserInfoManager.Instance.LastPlayStageId)
			{
				MapStageTable.Instance.InitCurStage(UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_);
			}

			OpenMainMenuUI();
		}

		public void OnStageFail()
		{
			// 실패시 처리
			if (UserInfoManager.Instance.UserInfo.stageInfo_.stageSucceedCount == 0)
			{
				// A player with no successful stage yet gets Fail; otherwise the result is
				// recorded as Success and the map effects replay.
				lastPlayedStageResult_ = StageResult.Fail;
			}
			else
			{
				lastPlayedStageResult_ = StageResult.Success; // 튜토리얼 실패때 로비에 메세지만 보이게
				muMainMenu.IsAllMapInitEffectEnd_ = false;
				Debug.Log("<color=red>OnStageFail - muMainMenu.IsAllMapInitEffectEnd_ : </color>" + muMainMenu.IsAllMapInitEffectEnd_);
			}
			MapStageTable.Instance.InitCurStage(UserInfoManager.Instance.LastPlayStageId);

			if (UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_ != UserInfoManager.Instance.LastPlayStageId)
			{
				MapStageTable.Instance.InitCurStage(UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_);
			}

			OpenMainMenuUI();
		}

		public void OnStageRestart()
		{
			// RestartStage
			LoadGameScene();
		}

		void OpenMainMenuUI()
		{
			StartCoroutine(Co_OpenMainMenuUI());
		}

		System.Collections.IEnumerator Co_OpenMainMenuUI()
		{
			// 1.2. BGM 처리
			SoundManager.Instance.StopBgm();

			// Waits for the main menu to load and open, so the coroutine ends only after it is
			// shown.
			yield return MonoAppEvent<AppController>.Instance.LoadAndOpenMainUI(eOutGameMainUIType.MU_MainMenu, null);
		}

		void LoadGameScene()
		{
			LoadingManager.InGameLoad();
		}

		private void OnOutgameLoadingUIOpened()
		{
			Debug.Log("OnOutgameLoadingUIOpened()");

			OutGameUIManager.Instance.OutgameLoadingTexture_.StartDisapear(null, 0.1f);
		}
	}
}
