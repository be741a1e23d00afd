/*
 * Runs the stage-clear result sequence: the score counts up, medals spin in one at a time, the
 * character's experience fills the gauge with level-ups, and any reward mail is shown as popups
 * before the buttons accept input. Enable(bool, StageClearInfo, char_info) loads the earned values
 * and the old level and experience, then parks the step machine at step 0. EnableEnd starts it at
 * step 1, and Update then advances _step frame by frame, with _stepTime timing each step. The
 * score count runs alongside the steps every frame. ChangeMedal is public and not called in this
 * class; it raises _currentMedalGrade, which step 4 compares with the earned grade.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class UIStageClearDialog : UIDialogBase
	{
		public Transform characterRoot;
		public GameObject medalSpinEffectObject;
		public GameObject expGaugeEffectObject;
		public GameObject characterPieceIconObject;
		public MultipleNGUI2DSprite medalIcon;
		public NGUISpriteAnimation backEffect;
		public NGUISpriteAnimation starEffect;
		public GameObject medalEffect;
		public UIAddExpEffect addExpEffect;
		public GameObject addExpObject;
		public UISprite expGaugeSprite;
		public UILabel titleLabel;
		public UILabel scoreLabel;
		public UILabel bonusLabel;
		public UILabel levelLabel;
		public UILabel expLabel;
		public UILabel addExpLabel;
		public GameObject restartButtonObject;
		public GameObject nextButtonObject;
		public GameObject okButtonObject;
		public uRankingList rankingList;

		private GameCharacterBase _character;
		private Animator _medalSpinAnimator;
		private int _medalGrade = 1;							//< 메달 성취도
		private int _score;							//< 스테이지 스코어
		private int _bonusScore;					//< 스테이지 보너스 스코어
		private int _exp;							//< 경험치
					
		private int _currentMedalGrade;				//< 현재 메달 성취도
		private int _currentScore;					//< 현재 보여지는 점수
		private int _level = 1;						//< 레벨
		private int _currentLevel;					//< 현재 레벨
		private int _currentExp;					//< 현재 경험치
										
		private int _oldMedalGrade;					//< 기존 메달
		private int _maxLevel;						//< 리벨 최대치
		private int _maxExp;						//< 경험치 최대치

		private int _addExp;						//< 총 획득 경험치
		/// <summary>
		/// Experience points added per second during step 7; any fractional part is carried in
		/// _addExpFraction.
		/// </summary>
		private float _addExpUnit = 100f;			//< 경험치 증가 속도
		private float _addExpFraction;				//< 누적된 소수점 경험치

		/// <summary>
		/// Stays null when the clear info has no mail array; every reader checks for null first.
		/// </summary>
		private System.Collections.Generic.List<EveryPang.OutGame.mail_box_info> _mailBoxInfoList;

		/// <summary>
		/// Score counting state, read only by Update_ScoreCounting and started by step 1.
		/// </summary>
		private bool _enableScoreCounting;
		private float _scoreCountingTime;
		private float _currentScoreCountingTime;

		public const float gaugeWidth = 180f;


		protected override void Awake()
		{
			base.Awake();

			// Cached once here because step 2 replays this animator from the start for every
			// medal.
			_medalSpinAnimator = medalSpinEffectObject.GetComponent<Animator>();
		}


		protected override void Update()
		{
			base.Update();

			// Runs before the step switch on every frame, so the score keeps counting while the
			// medal steps play.
			Update_ScoreCounting();

			_stepTime += Time.deltaTime;
			switch (_step)
			{
			// Idle state set by Enable; EnableEnd moves it on to step 1.
			case 0: break;
			case 1:
				if(GameManager.I.characterPieceFindFlag == 1)
				{
					characterPieceIconObject.SetActive(true);
				}
				scoreLabel.gameObject.SetActive(true);

				_enableScoreCounting = true;
				// More medals give a longer count, matching the longer spin sequence: grade 3
				// gives 1.2 + 2 × 1 = 3.2 seconds.
				_scoreCountingTime = 1.2f + ((_medalGrade - 1) * 1f);
				_currentScoreCountingTime = 0f;
				backEffect.gameObject.SetActive(true);

				SetStep(2);
				break;
			case 2:
				// The static icon is hidden while the spin plays; ChangeMedal shows it again with
				// the next grade.
				medalIcon.gameObject.SetActive(false);
				medalSpinEffectObject.SetActive(true);
				_medalSpinAnimator.Play("Effect-MedalSpin", 0, 0f);

				SetStep(3);
				break;
			case 3:
				// Waits until the spin effect object has been deactivated; nothing in this class
				// deactivates it.
				if(!medalSpinEffectObject.activeSelf)
				{
					medalEffect.gameObject.SetActive(true);

					SetStep(4);
				}
				break;
			case 4:
				if(_stepTime >= 0.3f)
				{
					// Loops back to step 2 once per medal, so the number of spins follows how many
					// times _currentMedalGrade was raised.
					if(_currentMedalGrade < _medalGrade)
					{
						SetStep(2);
					}
					else
					{
						SetStep(5);
					}
				}
				break;
			case 5:
				if(_stepTime >= 0.2f)
				{
					// Sends the experience effect flying from its own position to the gauge; the
					// gauge starts filling 0.75 s later in step 7.
					addExpEffect.Init(addExpEffect.transform.position, expGaugeSprite.transform.position);

					SetStep(6);
					Evdanix.GameSoundManager.I.PlaySound("FX", "sweet");
				}
				break;
			case 6:
				if(_stepTime >= 0.75f)
				{
					// With no experience gained, the +N label and the gauge effect stay hidden.
					if(_addExp > 0)
					{
						addExpObject.SetActive(true);
						addExpLabel.text = string.Format("+{0}", _addExp);
						expGaugeEffectObject.SetActive(true);
					}

					SetStep(7);
				}
				break;
			case 7:
				// The fraction carries between frames: at 60 fps each frame adds about 1.67, so
				// frame one adds 1 and keeps 0.67, and frame two adds 2 and keeps 0.33.
				_addExpFraction += _addExpUnit * Time.deltaTime;
				_currentExp += (int)_addExpFraction;
				_addExpFraction -= (int)_addExpFraction;
				// A level-up needs the shown level to be below both the target level and the cap,
				// and the shown experience to have reached one level's worth. The overflow carries
				// over: with _maxExp 100, a shown value of 105 becomes the next level with 5.
				if(_currentLevel < _level && _currentLevel < _maxLevel && _currentExp >= _maxExp)
				{
					_currentLevel++;
					_currentExp = _currentExp - _maxExp;

					EveryPang.OutGame.char_info char_info = EveryPang.OutGame.UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromIdx( GameManager.I.characterIDX);
					OutGame.OutGameUIManager.Instance.OpenSubUI( eOutGameSubUIType.SU_CharacterGet, new suCharacterGetUIData(char_info, (chart_info) =>
					{
					}, true));

					_character.PlayAnimation("happy", true);
				}
				// Snaps to the exact targets, because per-frame additions can overshoot _exp.
				// Remaining mail goes to the popup steps; otherwise the buttons are enabled and
				// step 99, which no case handles, leaves the machine idle.
				if(_currentLevel >= _level && _currentExp >= _exp)
				{
					_currentLevel = _level;
					_currentExp = _exp;

					//모든 메일 획득 후 버튼 활성
					if(_mailBoxInfoList != null && _mailBoxInfoList.Count > 0)
					{
						SetStep(10);
					}
					else
					{
						EnableSelectable(true);
						SetStep(99);
					}
				}

				// Refreshed on every frame of step 7, so the label and gauge follow the count.
				levelLabel.text = string.Format("LV.{0}", _currentLevel);
				SetExp();
				break;
			case 10:
				if(_stepTime >= 0.5f)
				{
					// The first queued mail is shown. One specific tab and msg_idx pair gets a
					// one-button popup with fixed localized text. Every other mail gets an item
					// popup built from its goods fields. Both popup callbacks move on to step 11.
					EveryPang.OutGame.mail_box_info mail_box_info = _mailBoxInfoList[0];
					if(mail_box_info.tab == 2 && mail_box_info.msg_idx == 862)
					{
						string title = EveryPang.OutGame.StringLocalUtil.GetStrTable("everytown_pop_title");
						string message = EveryPang.OutGame.StringLocalUtil.GetStrTable("everytown_pop");
						OutGame.OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, new popOneBtnData(title, message, () =>
						{
							SetStep(11);
						}, string.Empty));
					}
					else
					{
						var goodsData = new OutGame.GoodsData((MyData.Data.eGoodsType)mail_box_info.goods_type, mail_box_info.goods_price, mail_box_info.goods_vol);
						OutGame.popItemGetData data = new OutGame.popItemGetData(goodsData);
						data.title_ = OutGame.StringLocalUtil.GetStrTable("clear_reward_pop_title");
						data.message_ = string.Format("{0}\n{1}", OutGame.StringLocalUtil.GetStrTable("clear_reward_pop"), OutGame.StringLocalUtil.GetStrTable("check_maill"));
						OutGame.OutGameUIManager.Instance.OpenPopUpUI(OutGame.eOutGamePopUpUIType.POP_ItemGet, data).onClosed_ = () =>
						{
							SetStep(11);
						};
					}

					// The entry is removed as soon as its popup opens. Step 99 then parks the
					// machine until the popup's callback sets step 11.
					_mailBoxInfoList.RemoveAt(0);
					SetStep(99);
				}
				break;
			case 11:
				// After each popup closes, shows the next mail through step 10, or enables the
				// buttons once the list is empty.
				if(_mailBoxInfoList != null && _mailBoxInfoList.Count > 0)
				{
					SetStep(10);
				}
				else
				{
					EnableSelectable(true);
					SetStep(99);
				}

				break;
			}
		}

		private void Update_ScoreCounting()
		{
			if(!_enableScoreCounting)
			{
				return;
			}

			_currentScoreCountingTime += Time.deltaTime;
			// The displayed score rises linearly with time: score 10000 over 1.2 s shows 5000 at
			// 0.6 s.
			float progress = _currentScoreCountingTime / _scoreCountingTime;
			if(progress < 1f)
			{
				_currentScore = (int)(_score * progress);
				scoreLabel.text = string.Format("{0:#,##0}", _currentScore);
			}
			else
			{
				// The count ends on the exact score, and then the bonus label pops in; the bonus
				// amount only appears in its own label and is not added to _currentScore.
				_currentScore = _score;
				scoreLabel.text = string.Format("{0:#,##0}", _currentScore);
				bonusLabel.gameObject.SetActive(true);
				bonusLabel.transform.DOPunchScale(new Vector3(0f, 0.5f, 0f), 0.3f, 6, 0.3f);

				_enableScoreCounting = false;
				_currentScoreCountingTime = 0f;
			}
		}

		protected override void OnEscapeClick()
		{
			OnCloseButtonDown();
		}

		// ##### Event
		public void OnCloseButtonDown()
		{
			if(!isEnable)
			{
				return;
			}
			if(!isEnableSelectable)
			{
				return;
			}

			// Close and Next differ only in the flag passed with the earned medal grade.
			GameManager.I.OnStageSuccess(_medalGrade, false);
		}

		public void OnRestartButtonDown()
		{
			EveryPang.OutGame.StageManager.Instance.OpenStageReadyFromCurrent();
		}

		public void OnNextButtonDown()
		{
			if(!isEnable)
			{
				return;
			}
			if(!isEnableSelectable)
			{
				return;
			}

			GameManager.I.OnStageSuccess(_medalGrade, true);
		}


		// ##### Implementation
		protected override void EnableStart()
		{
			base.EnableStart();

			rankingList.Init(GameManager.I.stageId, null);
		}

		protected override void EnableEnd()
		{
			// Enables the buttons early only when there is nothing left to animate in level and
			// the mail list exists and is empty. A null list leaves the buttons off here, and step
			// 7 enables them later.
			if(_currentLevel == _level &&
			   _mailBoxInfoList != null && _mailBoxInfoList.Count == 0)
			{
				EnableSelectable(true);
			}

			SetStep(1);
		}

		public void Enable(bool enable_, GameManager.StageClearInfo stage_clear_info, EveryPang.OutGame.char_info char_info_)
		{
			base.Enable(enable_);
			if(isEnable)
			{
				// Information
				SetCharacter(GameManager.I.characterMIDX);

				MyData.Data.mst_character mst_character = MyData.Data.DataManager.Getmst_character(GameManager.I.characterMIDX);

				float currentExp;
				EveryPang.OutGame.char_info char_info = EveryPang.OutGame.UserInfoManager.Instance.UserInfo.characterInfo.SearchCharInfoFromMIdx( GameManager.I.characterMIDX);
				currentExp = char_info.lv;
				
				float bonufPercent = (float)GameManager.I.bonusPercent;
				_score = (int)GameManager.I.score;
				_bonusScore = (int)GameManager.I.bonusScore;
				
				_medalGrade = (int)stage_clear_info.medalGrade;
				_level = char_info_.lv;
				_exp = char_info_.exp;
				
				_currentScore = 0;
				
				_currentMedalGrade = 0;
				// The animation starts from the level and experience recorded before the clear and
				// counts toward the new values in char_info_.
				_currentLevel = stage_clear_info.oldLevel;
				_currentExp = stage_clear_info.oldExp;
				
				_oldMedalGrade = stage_clear_info.oldMedalGrade;
				_maxLevel = mst_character.lv_max;
				// One experience cap per character grade, used for every level.
				_maxExp = MyData.Data.DataManager.Getmst_character_exp(mst_character.grade).exp;
				
				// Total experience shown as gained: old level 3 with 80 and new level 4 with 30,
				// at _maxExp 100, gives 1 × 100 + (30 − 80) = 50.
				_addExp = ((_level - _currentLevel) * _maxExp) + (_exp - _currentExp);

				if(stage_clear_info.mailBoxInfoArray != null)
				{
					// Copied into a list so that step 10 can remove each entry as its popup is
					// shown.
					_mailBoxInfoList = stage_clear_info.mailBoxInfoArray.ToList();
				}

				MyData.Data.mst_stage[] mst_stages = MyData.Data.DataManager.Getmst_stages();
				MyData.Data.mst_stage last_mst_stage = mst_stages[mst_stages.Length - 1];

				int user_last_opened_stage_id = 0;
				int user_last_clear_stage_id = 0;
				user_last_opened_stage_id = EveryPang.OutGame.UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_;
				user_last_clear_stage_id = EveryPang.OutGame.UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_;
				// Next appears only when this stage comes before the last stage in the master
				// table and the character's standing stage is behind the last opened one;
				// otherwise OK is shown.
				if(GameManager.I.stageId < last_mst_stage.stage_index && user_last_clear_stage_id < user_last_opened_stage_id)
				{
					nextButtonObject.SetActive(true);
					okButtonObject.SetActive(false);
				}
				else
				{
					nextButtonObject.SetActive(false);
					okButtonObject.SetActive(true);
				}

				// UI
				titleLabel.text = string.Format("STAGE {0}", GameManager.I.stageId);
				scoreLabel.text = string.Format("{0:#,##0}", _currentScore);
				bonusLabel.text = string.Format("BONUS({0:0.0}%)   +{1:#,##0}", bonufPercent, _bonusScore);
				levelLabel.text = string.Format("LV.{0}", _currentLevel);
				SetExp();
				
				// Hidden here and revealed later by steps 1 and 6 and by the end of the score
				// count.
				addExpObject.gameObject.SetActive(false);
				scoreLabel.gameObject.SetActive(false);
				bonusLabel.gameObject.SetActive(false);

				SetStep(0);
			}
		}

		private void SetCharacter(int character_midx)
		{
			GameObject obj = OutGame.ResourceManager.Instance.InstantiateSpin( character_midx, 13, "UI");
			
			obj.transform.SetParent(characterRoot);
			obj.transform.position = characterRoot.position;
			// The negative x scale mirrors the character horizontally.
			obj.transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
			NGUITools.SetLayer(obj, LayerMask.NameToLayer("UI"));

			_character = obj.GetComponent<GameCharacterBase>();
			_character.PlayAnimation("joy", true);
		}

		private void SetExp()
		{
			// At the level cap the gauge is shown full whatever the experience; otherwise 45 of
			// 100 gives a fill of 0.45 and the label "45%".
			if(_currentLevel == _maxLevel)
			{
				expGaugeSprite.fillAmount = 1f;
			}
			else
			{
				expGaugeSprite.fillAmount = (float)_currentExp / (float)_maxExp;
			}

			expLabel.text = string.Format("{0}%", (int)(expGaugeSprite.fillAmount * 100));
		}

		public void ChangeMedal()
		{
			// Each call shows the next medal grade and plays the sound named after it.
			_currentMedalGrade++;

			medalIcon.SetSprite(_currentMedalGrade);
			medalIcon.gameObject.SetActive(true);

			Evdanix.GameSoundManager.I.PlaySound("FX", string.Format("{0}_star", _currentMedalGrade));

			// The star effect marks only medals beyond the stage's previous best: with an old
			// grade of 1, it first appears at grade 2.
			if(_currentMedalGrade > _oldMedalGrade)
			{
				starEffect.gameObject.SetActive(true);
			}
		}
	}
}
