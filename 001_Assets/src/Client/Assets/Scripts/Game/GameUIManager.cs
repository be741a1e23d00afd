/*
 * Holds the game screen's UI references and exposes them through a lazily found singleton, cleared
 * in OnDestroy so a later scene finds its own. The escape key and the pause button open the pause
 * dialog only in the USER game state, and escape is ignored during the boss tutorial. It also
 * swaps item windows, maps test toggles to item ids and converts positions between world space and
 * UI space.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class GameUIManager : EscapeKeyProcess
	{
		protected static GameUIManager _instance = null;

		public UICamera uiCamera;
		public Transform uiRoot;
		public Transform uiEffectRoot;
		public Transform uiNumberTextRoot;
		public UITurnInfo turnInfo;
		public UIMedalInfo medalInfo;
		public UISkillInfo skillInfo;
		public UICharacterPieceInfo characterPieceInfo;
		public UIHintObject hintObject;
		public GameObject pauseButton;
		public UIItemWindow itemWindow;
		public GameObject	testItemWindow;
		public UISmartBalanceDialog smartBalanceDialog;
		public UIMissionDialog missionDialog;
		public UITutorialDialog tutorialDialog;
		public UITutorialMessageDialog tutorialMessageDialog;
		public UIGamePauseDialog gamePauseDialog;
		public UIGameContinueDialog gameContinueDialog;
		public UIStageClearDialog stageClearDialog;
		public UIStageFailDialog stageFailDialog;
		public UIComboMessage comboMessage;
		public GameObject extraMoveMessage;
		public GameObject comboBonusMessage;
		public GameObject characterBonusMessage;
		public UIMessageBase shuffleMessage;
		public UIMessageBase noMatchBlockMessageMessage;
		public UIMessageBase stageClearMessage;
        public UIToggle[] testItemToggle = new UIToggle[5];

        public static GameUIManager I
		{
			get
			{
				return GetInstance();
			}
		}

		protected static GameUIManager GetInstance() {
			if(_instance == null) {
				_instance = FindObjectOfType<GameUIManager>();
			}

			return _instance;
		}

		void OnDestroy()
		{
			_instance = null;
		}

		void Start()
		{
		}

		protected override void Update() {
			base.Update();
		}

		protected override void OnEscapeClick() {
			if(GameManager.I.isBossTutorial) {
				return;
			}

			OnPauseButtonDown();
		}
		
		public void OnTestItemToggleChanged(int index_)
		{
			// Toggle indexes from the caller start at 1: index 1 reads testItemToggle[0] and
			// selects item id 1, and turning it off sets id 0, meaning no item.
			if(testItemToggle[index_ - 1].value)
			{
				GameManager.I.selectItemId = index_;
			}
			else
			{
				GameManager.I.selectItemId = 0;
			}
		}

		public void OnPauseButtonDown()
		{
			if(GameManager.I.state != GameManager.State.USER)
				return;
			
			gamePauseDialog.Enable(true);
		}

		public void OnItemChangeButtonDown()
		{
			// Windows can only be swapped while no item is selected.
			if(GameManager.I.selectItemId != 0)
				return;

			if(itemWindow.gameObject.activeSelf)
            {
				itemWindow.gameObject.SetActive(false);
				testItemWindow.SetActive(true);
            }
			else
            {
				itemWindow.gameObject.SetActive(true);
				testItemWindow.SetActive(false);
			}
		}

		/// <summary>
		/// Subtracts the main camera position and scales by uiRoot's local scale, keeping z.
		/// UIToWorld below reverses it: with camera x 2 and scale 100, world x 3 maps to UI x 100,
		/// and 100 / 100 + 2 maps back to 3.
		/// </summary>
		public static Vector3 WorldToUI(Vector3 pos_) {
			Vector3 pos131 = Camera.main.transform.position;
			return new Vector3((pos_.x - pos131.x) * I.uiRoot.transform.localScale.x, (pos_.y - pos131.y) * I.uiRoot.transform.localScale.y, pos_.z);
		}

		public static Vector3 UIToWorld(Vector3 pos_) {
			Vector3 pos131 = Camera.main.transform.position;
			return new Vector3(pos_.x / I.uiRoot.transform.localScale.x + pos131.x, pos_.y / I.uiRoot.transform.localScale.y + pos131.y, pos_.z);
		}
	}
}
