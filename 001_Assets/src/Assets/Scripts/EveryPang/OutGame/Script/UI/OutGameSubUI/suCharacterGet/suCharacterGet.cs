/*
 * Shows a character that has just been obtained or has levelled up. OnOpened reads the character
 * from the open option, spawns its model under charParent playing "happy", and fills in the name,
 * grade stars, bonus text and skill text. Level 1 counts as a new character. Any other level plays
 * an experience-bar sequence: the bar fills, the level label switches to the new level and pulses,
 * and the bar refills to the leftover ratio. cachedExpTween holds the tween that OnDisable stops.
 * cachedTableData is kept so the info button can open the detail view.
 */
using UnityEngine;
using DG.Tweening;

namespace EveryPang.OutGame
{
	public class suCharacterGet : uOutGameSubUIBase 
	{
		public GameObject backCollider;
		public Transform charParent;  
		public UILabel charNameLB;
		public uStarControl starControl;
		public UILabel charCurLvLB;
		public UILabel charMaxLvLB;
		public UIProgressBar expBar;
		public UILabel expLB;
		public UILabel descBonusLB;
		public UILabel descSkillLB;
		public GameObject stateNew;
		public GameObject stateLevelUp;
		public GameObject levelFXObj;

		suCharacterGetUIData cachedUIData;
		MyData.Data.mst_character cachedTableData;
		GameObject instanceChar;
		Tween cachedExpTween;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_CharacterGet;
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{            
			base.OnOpened(_optionBase);

			// The option must be a suCharacterGetUIData. Any other type makes the cast throw, and
			// a null option leaves cachedUIData null, so the next line throws.
			cachedUIData = (suCharacterGetUIData)_optionBase;

			Debug.Log(cachedUIData.chardata.char_midx);
			backCollider.SetActive(cachedUIData.IsBackShow);
			MyData.Data.mst_character tabledata = MyData.Data.DataManager.Getmst_character(cachedUIData.chardata.char_midx);
			cachedTableData = tabledata;

			// Destroys the model from an earlier open, so reopening the view does not leave two
			// models under charParent.
			if (instanceChar != null)
			{
				Destroy(instanceChar);
			}

			instanceChar = ResourceManager.Instance.InstantiateSpin(cachedUIData.chardata.char_midx, 120, "UI");

			if (instanceChar != null)
			{
				instanceChar.transform.SetParent(charParent);
				instanceChar.transform.localPosition = Vector3.zero;
				instanceChar.transform.localScale = Vector3.one;

				// Gives the whole model hierarchy charParent's layer, so it renders with the same
				// UI camera as its parent.
				NGUITools.SetLayer(instanceChar, charParent.gameObject.layer);

				instanceChar.GetComponent<EveryPang.Game.GameCharacterBase>().PlayAnimation("happy", true);
			}

			charNameLB.text = StringLocalUtil.MIDXToName(cachedUIData.chardata.char_midx);
			starControl.SetGrade(tabledata.grade);
				
			// A level other than 1 is treated as a level-up and shows the level effect. Level 1
			// shows the "new" state instead.
			levelFXObj.SetActive(cachedUIData.chardata.lv != 1);

			if (cachedUIData.chardata.lv != 1)
			{
				SoundManager.Instance.PlayFx("level-up");
                // The label starts at the previous level; the sequence's first tween switches it
                // to the real level when it completes.
                charCurLvLB.text = (cachedUIData.chardata.lv - 1).ToString();
				charMaxLvLB.text = tabledata.lv_max.ToString();

				MyData.Data.mst_character_exp expTable = MyData.Data.DataManager.Getmst_character_exp(tabledata.grade);
				// Example: exp 30 against a table exp of 120 gives 0.25, shown through
				// PercentToString(25).
				expBar.value = ((float)cachedUIData.chardata.exp / (float)expTable.exp);
				expLB.text = StringLocalUtil.PercentToString((int)(expBar.value * 100));

				stateNew.SetActive(false);
				stateLevelUp.SetActive(true);

				// Stays 0 at max level, so the bar stays full and no refill tween is appended.
				float lastValue = 0;
				if (cachedUIData.chardata.lv < tabledata.lv_max)
				{
					lastValue = expBar.value;
				}

				// Order: after a 0.5s delay the bar fills linearly to 1 over 1s, then the labels
				// update and the bar resets to 0 if below max. The level label then scales to 1.3
				// and back, and finally the bar refills to lastValue over 0.5s.
				var seq = DOTween.Sequence();
				seq.Append(
					cachedExpTween = DOTween.To(()=> expBar.value, x=> expBar.value = x, 1, 1f).
					SetEase(Ease.Linear).
					OnUpdate
					(
						()=>
						{
							expLB.text = StringLocalUtil.PercentToString((int)(expBar.value * 100));
						}
					).
					SetDelay(0.5f).
					OnComplete(()=>
					{
						charCurLvLB.text = cachedUIData.chardata.lv.ToString();
						charMaxLvLB.text = tabledata.lv_max.ToString();

						if (cachedUIData.chardata.lv < tabledata.lv_max)
						{
							expBar.value = 0;
							expLB.text = StringLocalUtil.PercentToString((int)(expBar.value * 100));
						}
					})
					);


				
				seq.Append(charCurLvLB.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.2f).SetEase(Ease.OutQuad));
				seq.Append(charCurLvLB.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));

				if(lastValue > 0)
				{					
					seq.Append(
						cachedExpTween = DOTween.To(()=> expBar.value,x=> expBar.value = x, lastValue, 0.5f).
						SetEase(Ease.Linear).
						OnUpdate
						(
							()=>
							{
								expLB.text = StringLocalUtil.PercentToString((int)(expBar.value * 100));
							}
						)
					);
					
				}
			}
			else
			{
				SoundManager.Instance.PlayFx("new-character");
				stateNew.SetActive(true);
				stateLevelUp.SetActive(false);
			}


			descBonusLB.text = StringLocalUtil.BouusTitle + " : " +StringLocalUtil.BonusInfo (tabledata, cachedUIData.chardata);
			descSkillLB.text = StringLocalUtil.SkillInfo (tabledata, cachedUIData.chardata);
		}

		/// <summary>
		/// Kill(false) stops only the exp tween assigned last, without jumping it to its end value.
		/// That is the refill tween when one was appended, otherwise the fill tween.
		/// </summary>
		void OnDisable()
		{
			if(cachedExpTween != null && cachedExpTween.IsPlaying())
			{
				cachedExpTween.Kill(false);
			}
		}

		#region 출구분리용 임시
		public void OnClickConfirm()
		{
			OutGameUIManager.Instance.CloseSubUI();
		}

		public void OnClickCharInfo()
		{
			OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharInfo, new popCharInfo.popCharInfoData(cachedTableData,cachedUIData.chardata));
		}
		#endregion

	}

	///<summary>
	/// open data
	///</summary>
	public class suCharacterGetUIData : OutGameUIOptionBase
	{
		public char_info chardata;
		/// <summary>
		/// Turns backCollider on or off when the view opens. It is false unless the constructor is
		/// given backshow true.
		/// </summary>
		public bool IsBackShow;

		public suCharacterGetUIData(char_info data, System.Action<char_info> showinfo = null, bool backshow = false)
		{
			chardata = data;
			IsBackShow = backshow;
		}
	}
}
