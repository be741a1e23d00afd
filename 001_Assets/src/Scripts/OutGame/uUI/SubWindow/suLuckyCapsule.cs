/*
 * Runs the lucky capsule purchase window. Each time it opens, and after each purchase, it picks
 * which free or ticket button to show. While the free capsule is unavailable, a countdown
 * coroutine runs until it becomes available again. The buy buttons check the cost through
 * IsHaveEnoughGoods and then call RequestBuyLuckyCapsule. When the server completes the purchase,
 * an input-blocked animation plays unless passCapsuleOpenEffect_ is set: the capsule effect, then
 * a blind fade-in, the reward popup trigger and a fade-out. After the reward popup closes, the
 * window is reopened if another sub-UI replaced it, the result is stored and the buttons are
 * rebuilt.
 */
using System;
using System.Collections;
using com.adjust.sdk;
using MyData.Data;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class suLuckyCapsule : uOutGameSubUIBase
	{
		[SerializeField]
		private uTweenStarter tweenStarter_;

		[SerializeField]
		private UILabel goldBuyBtnPrice_;
		[SerializeField]
		private UILabel rubyBuyBtnPrice_;
		[SerializeField]
		private UILabel nextFreeBuyTime_;

		[SerializeField]
		private GameObject buyBtn_Free_;
		[SerializeField]
		private GameObject buyBtn_Ticket_;
		[SerializeField]
		private GameObject freeBuyBtnBlocker_;

		[SerializeField]
		private GameObject nextFreeCapsuleTimeObj_;
		[SerializeField]
		private UILabel nextFreeCapsuleRemainTime_;

		private const string STRING_ID_NEXT_FREE = "capsule_03";
		private const string STRING_ID_NEXT_FREE_LESS_THAN_1_MIN = "capsule_04";

		[SerializeField]
		private UILuckyCapsuleObject capsuleEffect_;
		[SerializeField]
		private UISprite successEffectBlindImg_;
		[SerializeField]
		private float successEffectFadeInDuration_ = 0.25f;
		[SerializeField]
		private float successEffectFadeOutDuration_ = 0.25f;

		/// <summary>
		/// When true, a completed purchase skips the capsule animation and success fade and goes
		/// straight to OnCapsuleOpenEffectEnd.
		/// </summary>
		[SerializeField]
		private bool passCapsuleOpenEffect_ = false;

		/// <summary>
		/// RequestBuyLuckyCapsule compares the requested id with this value to decide whether a
		/// success consumes the free use.
		/// </summary>
		private const int FREE_CAPSULE_ID = 30001;

		public override eOutGameSubUIType GetUIType()
		{
			return eOutGameSubUIType.SU_LuckyCapsule;
		}

		#region SubWindow Event
		public override void OnClosed(OutGameUIOptionBase _optionBase = null)
		{
			base.OnClosed(_optionBase);
		}

		public override void OnOpened(OutGameUIOptionBase _optionBase = null)
		{
			base.OnOpened(_optionBase);
			Init();
		}
		#endregion

		private void Init()
		{
			InitButton();
			InitNextFreeCapsuleTime();
		}

		/// <summary>
		/// All three objects start hidden so repeated calls leave no stale button. The free button
		/// shows when the free capsule is usable. The ticket button shows when at least one capsule
		/// ticket is held. Otherwise the free button shows with its blocker over it.
		/// </summary>
		private void InitButton()
		{
			buyBtn_Free_.SetActive(false);
			buyBtn_Ticket_.SetActive(false);
			freeBuyBtnBlocker_.SetActive(false);

			if (UserInfoManager.Instance.UserInfo.goodsInfo.IsPossibleToUseFreeLuckyCapsule())
			{
				buyBtn_Free_.SetActive(true);
			}
			else
			{
				if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(eGoodsType.CapsuleTicket) > 0)
				{
					buyBtn_Ticket_.SetActive(true);
				}
				else
				{
					buyBtn_Free_.SetActive(true);
					freeBuyBtnBlocker_.SetActive(true);
				}
			}
		}

		private void InitNextFreeCapsuleTime()
		{
			if (UserInfoManager.Instance.UserInfo.goodsInfo.IsPossibleToUseFreeLuckyCapsule())
			{
				nextFreeCapsuleTimeObj_.SetActive(false);
			}
			else
			{
				nextFreeCapsuleTimeObj_.SetActive(true);
				StartCoroutine(Co_StartNextFreeCapsuleTimer());
			}
		}

		/// <summary>
		/// Polls GetRemainSecond every 0.1 s and formats it as hh:mm:ss, for example 3725.6 s
		/// truncates to 3725, giving 01:02:05. At zero or below it calls Init to re-pick the
		/// buttons and stops.
		/// </summary>
		private IEnumerator Co_StartNextFreeCapsuleTimer()
		{
			while (true)
			{
				float remainTimeSecond = UserInfoManager.Instance.UserInfo.goodsInfo.GetRemainSecond();

				if (remainTimeSecond <= 0)
				{
					Init();
					// 프리 뽑기 완료
					yield break;
				}
				else
				{
					TimeSpan remainTime = new TimeSpan(0, 0, (int)remainTimeSecond);
					nextFreeCapsuleRemainTime_.text = string.Format("{0}:{1}:{2}", remainTime.Hours.ToString("00"), remainTime.Minutes.ToString("00"), remainTime.Seconds.ToString("00"));
				}

				yield return new WaitForSeconds(0.1f);
			}
		}

		#region Button Event
		public override void OnClickClose()
		{
			base.OnClickClose();

			// CloseSubUI runs only in the completion callback, after the close tween has finished.
			tweenStarter_.PlayForward("close", () => OutGameUIManager.Instance.CloseSubUI(this));
		}

		public void OnClickBuyButton_Free()
		{
			// The free button can be visible under its blocker, so availability is checked again
			// before any request is sent.
			if (!UserInfoManager.Instance.UserInfo.goodsInfo.IsPossibleToUseFreeLuckyCapsule())
			{
				return;
			}

			RequestBuyLuckyCapsule(FREE_CAPSULE_ID);
		}

		public void OnClickBuyButton_Gold()
		{
			// The Adjust event is sent only after the goods check passes, so purchases stopped for
			// lack of currency are not tracked.
			int capsuleId = 32001;
			if (!IsHaveEnoughGoods(capsuleId))
			{
				return;
			}

			Adjust.trackEvent(new AdjustEvent("ADJUST_EVENT_TOKEN_GOLD"));
			Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_GOLD >>>");

			RequestBuyLuckyCapsule(capsuleId);
		}

		public void OnClickBuyButton_Ruby()
		{
			int capsuleId = 33001;
			if (!IsHaveEnoughGoods(capsuleId))
			{
				return;
			}

			Adjust.trackEvent(new AdjustEvent("ADJUST_EVENT_TOKEN_RUBY"));
			Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_RUBY >>>");

			RequestBuyLuckyCapsule(capsuleId);
		}

		public void OnClickBuyButton_Ticket()
		{
			// The ticket path checks goods like the others but sends no Adjust event.
			int capsuleId = 31001;
			if (!IsHaveEnoughGoods(capsuleId))
			{
				return;
			}

			RequestBuyLuckyCapsule(capsuleId);
		}
		#endregion

		private void StartCapsuleEffect(Action _onOpenCapsule)
		{
			SoundManager.Instance.PlayFx("lucky-capsule");

			// The capsule object receives _onOpenCapsule and decides when to call it.
			capsuleEffect_.GachaStart(_onOpenCapsule);
		}

		// 목표 재화가 충분한 지 검예후 팝업을 띄워준다.
		public bool IsHaveEnoughGoods(int _capsuleId)
		{
			// Cost type and amount come from the capsule's master row. The UI manager both checks
			// the amount and, when it is short, opens the recommend popup, so callers simply
			// return on false.
			mst_capsule capsuleInfo = DataManager.Getmst_capsule(_capsuleId);
			
			bool isHaveEnough = OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(capsuleInfo.goods_type, capsuleInfo.goods_vol);
			return isHaveEnough;
		}

		/// <summary>
		/// Only a completion handler is attached before the request is sent. On success, the free
		/// use is consumed first when the id equals FREE_CAPSULE_ID, then either the animated path
		/// or the direct reward handling runs.
		/// </summary>
		private void RequestBuyLuckyCapsule(int _luckyCapsuleId)
		{
			DelegateSet<cs_lucky_capsule_c> delegateSet = DelegateSet<cs_lucky_capsule_c>.None;
			delegateSet.AddCompleteDataDel((__data) =>
			{
				if (_luckyCapsuleId == FREE_CAPSULE_ID)
				{
					UserInfoManager.Instance.UserInfo.goodsInfo.OnUseFreeLuckyCapsule();
				}

				if (passCapsuleOpenEffect_ == false)
				{
					// This blocker is released at the end of Co_StartSuccessEffect with the same
					// key string, so both keys must stay identical.
					OutGameUIManager.Instance.SetInputBlocker(true, false, name + "-StartCapsuleEffect");

					StartCapsuleEffect(() =>
					{
						StartSuccessEffect(() =>
						{
							OnCapsuleOpenEffectEnd(__data);
						});
					});
				}
				else
				{
					OnCapsuleOpenEffectEnd(__data);
				}
			});

			WWWRequest.Requestlucky_capsule(delegateSet, _luckyCapsuleId);
		}

		private void OnCapsuleOpenEffectEnd(cs_lucky_capsule_c __data)
		{
			get_goods_info[] getGoodsInfo = __data.get_goods_info;
			mail_box_info[] getMailBoxInfo = __data.mail_box_info;
			char_info[] getCharInfo = __data.char_info;

			OutGameUIManager.Instance.CheckAllTypesRewardAndShowGetPopup(getGoodsInfo, getMailBoxInfo, getCharInfo, () =>
			{
				// The reward popup may have displaced this window as the current sub-UI, so it is
				// reopened before the result is stored and Init refreshes the buttons and timer.
				if (OutGameUIManager.Instance.CurSubUI_ == null || OutGameUIManager.Instance.CurSubUI_.GetUIType() != eOutGameSubUIType.SU_LuckyCapsule)
				{
					OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_LuckyCapsule);
				}

				UserInfoManager.Instance.SetLuckyCapsuleResultInfo(__data);

				Init();
			});
		}

		private void StartSuccessEffect(Action _onShowPopup)
		{
			StartCoroutine(Co_StartSuccessEffect(_onShowPopup));
		}

		private IEnumerator Co_StartSuccessEffect(Action _onShowPopup)
		{
			// The blind fades to opaque before GachaStop runs. Then the callback starts the reward
			// handling, and only after the fade-out are the blind hidden and input released.
			yield return StartCoroutine(Co_StartFadeInOutEffect(successEffectFadeInDuration_, 0, 1));
			capsuleEffect_.GachaStop();

			if (_onShowPopup != null)
			{
				_onShowPopup.Invoke();
			}

			yield return StartCoroutine(Co_StartFadeInOutEffect(successEffectFadeOutDuration_, 1, 0));
			successEffectBlindImg_.gameObject.SetActive(false);
			OutGameUIManager.Instance.SetInputBlocker(false, false, name + "-StartCapsuleEffect");
		}


		/// <summary>
		/// Alpha is lerped from elapsed real time, for example a duration of 0.25 with 0.125 s
		/// passed gives alpha 0.5 when fading 0 to 1. Mathf.Lerp clamps the rate, so the last frame
		/// lands exactly on the end alpha before the loop exits.
		/// </summary>
		private IEnumerator Co_StartFadeInOutEffect(float _duration, int _startAlpha, int _endAlpha)
		{
			float startTime = RealTime.time;
			successEffectBlindImg_.gameObject.SetActive(true);
			while (true)
			{
				float passedTime = RealTime.time - startTime;
				float rate = passedTime / _duration;

				Color originColor = successEffectBlindImg_.color;
				successEffectBlindImg_.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.Lerp(_startAlpha, _endAlpha, rate));

				if (rate >= 1)
				{
					yield break;
				}
				yield return null;
			}
		}
	}
}
