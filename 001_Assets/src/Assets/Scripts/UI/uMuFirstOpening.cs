/*
 * Plays the first-run intro. Opening it applies the saved music setting to the intro audio, starts
 * the intro animation, tracks an event and stores the current time in PlayerPrefs. When the intro
 * ends, character select opens, and its callback starts the current stage. Once the stage start
 * finishes, the BGM stops, sub UI closes, and a fade reload clears textures and stage data before
 * in-game loading.
 */
using UnityEngine;
using System;
using LitJson;
using MyData.Data;
using com.adjust.sdk;

namespace EveryPang.OutGame
{
	public class muFirstOpening : uOutGameMainUIBase
	{
		[SerializeField]
		private UIIntroAnimation introAnimation_;

		//본 스크립트로 볼륨 조절
		public AudioSource _soundtarget;

		public override eOutGameMainUIType GetUIType()
		{
			return eOutGameMainUIType.MU_FirstOpening;
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			int music;
			// Music defaults to 1, meaning on; 0 mutes.
			SaveLocalUtil.GetValue("setting:music", out music, 1);
			_soundtarget.mute = music == 0 ? true : false;

			base.OnOpened(_optionBase);

			introAnimation_.Init();
			introAnimation_.IntroStart(OnEnd);
			
			Adjust.trackEvent(new AdjustEvent("qo09u7"));
			Debug.Log("Adjust Tracked <<< qo09u7 >>>");

			var createTimeKey = string.Format("{0}_createTime", "UID");
			PlayerPrefs.SetString(createTimeKey, DateTime.Now.ToString());
			PlayerPrefs.Save();
		}
		static Action akm = null;
		void OnEnd()
		{
			OutGameUIManager.Instance.OpenMainUI(eOutGameMainUIType.MU_CharacterSelect,
				new CharacterSelectData(()=>StageManager.Instance.StartCurrentStage( StageStartEnd)));
		  

		}
		void StageStartEnd()
		{

			SoundManager.Instance.StopBgm();
			OutGameUIManager.Instance.CloseSubUI();

			OutGameUIManager.Instance.FadeReloadAssetBundle(() =>
			{
				ResourceManager.Instance.ClearAllTexture();
				MapStageTable.Instance.ClearStage();
				LoadingManager.InGameLoad();
				Resources.UnloadUnusedAssets();
			});
		}
	}
   
}
