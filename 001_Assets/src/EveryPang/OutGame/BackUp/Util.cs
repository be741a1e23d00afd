/*
 * Static helpers for time arithmetic, date and hour text, and UI motion. The four
 * GetDateHourString overloads each build a DateTime and pass it to the DateTime overload, which
 * can convert it to local time and splits it into a short date and a 24-hour hour. The two
 * coroutines must be run through a MonoBehaviour's StartCoroutine. Each frame they lerp from start
 * to goal by elapsed time over duration, and once the rate reaches 1 they run an optional end
 * callback.
 */
using System;
using EveryPang.Game;
using UnityEngine;
using System.Collections;

namespace EveryPang.OutGame
{
	public class Util : MonoBehaviour
	{
		private const string idleAnimationName = "stand";
		/// <summary>
		/// Reactions picked at random by SpineRandomAnimationPlay, and only while the character is
		/// in the idle state.
		/// </summary>
		private static string[] animationNames = { "action", "happy", "joy" };

		#region 일반 Util 기능
		public static DateTime GetUtcTime(int _remainSecondsFromNow)
		{
			// Adds the seconds to the local clock from CurrentLocalUtcTime, so the result is a
			// local time; e.g. 90 gives a moment one and a half minutes from now.
			DateTime now = CurrentLocalUtcTime();
			DateTime endTime = now.AddSeconds(_remainSecondsFromNow);

			return endTime;
		}

		public static DateTime CurrentLocalUtcTime()
		{
			// Converts the current UTC instant through the system time zone, so the value returned
			// is the local wall-clock time.
			return TimeZone.CurrentTimeZone.ToLocalTime(DateTime.UtcNow);
		}

		public static TimeSpan GetRemainTimeSpan(float _endTimeSinceStartUp)
		{
			float remainTime = _endTimeSinceStartUp - Time.realtimeSinceStartup;

			// The int cast truncates to whole seconds; e.g. end 100.7 and now 40.2 give 60.5,
			// shown as 60 seconds, and an end already passed gives a negative span.
			TimeSpan timeSpan = new TimeSpan(0, 0, (int)remainTime);
			return timeSpan;
		}

		public static TimeSpan GetRemainTimeSpan(DateTime _endTime)
		{
			// _endTime is compared with local time, so it must also be local, such as a value from
			// GetEndTime; an end already passed yields a negative span.
			DateTime now = CurrentLocalUtcTime();

			TimeSpan timeSpan = _endTime.Subtract(now);
			return timeSpan;
		}

		/// <summary>
		/// 남은 초 받아서 EndTime 구하기
		/// </summary>
		/// <param name="_remainSecondsFromNow"></param>
		/// <returns></returns>
		public static DateTime GetEndTime(int _remainSecondsFromNow)
		{
			// Gives the same result as GetUtcTime: a local time that many seconds ahead.
			DateTime endTime = GetUtcTime(_remainSecondsFromNow);

			return endTime;
		}

		/// <summary>
		/// UTC시간에서 Hour만큼 해처서 나온 새로운 UTC시간을 해당 Timezone에 맞춰서 표기
		/// </summary>
		/// <param name="_isConvertToLocal"></param>
		/// <param name="_hour"></param>
		/// <param name="_hourString"></param>
		public static void GetDateHourString(bool _isConvertToLocal, int _hour, out string _hourString)
		{
			_hourString = string.Empty;

			DateTime date = DateTime.UtcNow;
			// Hours are added to the UTC clock before any local conversion; e.g. 22:00 UTC plus 5
			// gives 03:00 the next day, so the hour string is "3" when not converting. Only the
			// hour is returned and the date string is dropped.
			date = date.AddHours(_hour);

			string dateString = string.Empty;
			GetDateHourString(_isConvertToLocal, date, out dateString, out _hourString);
		}

		/// <summary>
		/// Date 타입
		/// </summary>
		/// <param name="_isConvertToLocal"></param>
		/// <param name="_day"></param>
		/// <param name="_dateString"></param>
		public static void GetDateHourString(bool _isConvertToLocal, string _day, out string _dateString)
		{
			_dateString = string.Empty;
			// DateTime.Parse uses the current culture and throws FormatException on text it can't
			// read; only the date string is returned.
			DateTime dateTime = DateTime.Parse(_day);

			string hourString = string.Empty;
			GetDateHourString(_isConvertToLocal, dateTime, out _dateString, out hourString);
		}

		/// <summary>
		/// Date타입에서 hour만큼 해처서 나온 시간
		/// </summary>
		/// <param name="_isConvertToLocal"></param>
		/// <param name="_day"></param>
		/// <param name="_hour"></param>
		/// <param name="_dateString"></param>
		/// <param name="_hourString"></param>
		public static void GetDateHourString(bool _isConvertToLocal, string _day, int _hour, out string _dateString, out string _hourString)
		{
			_dateString = string.Empty;
			_hourString = string.Empty;

			DateTime dateTime = DateTime.Parse(_day);
			// Added hours can roll past midnight, and then the date string shows the shifted day.
			dateTime = dateTime.AddHours(_hour);

			GetDateHourString(_isConvertToLocal, dateTime, out _dateString, out _hourString);
		}

		/// <summary>
		/// UTC타입
		/// </summary>
		/// <param name="_isConvertToLocal"></param>
		/// <param name="_date"></param>
		/// <param name="_dateString"></param>
		/// <param name="_hourString"></param>
		public static void GetDateHourString(bool _isConvertToLocal, DateTime _date, out string _dateString, out string _hourString)
		{
			_dateString = string.Empty;
			_hourString = string.Empty;

			if(_isConvertToLocal == true)
			{
				// ToLocalTime treats a value of Unspecified kind, such as one parsed from text
				// without an offset, as UTC, and leaves a Local value unchanged.
				_date = _date.ToLocalTime();
			}
			
			_dateString = _date.ToShortDateString();			//연월일.			
			// The hour is not zero-padded, so 9 o'clock gives "9".
			_hourString = _date.Hour.ToString();	//시 (24시간제)
		}
		#endregion

		#region UI연출

		public static IEnumerator Co_StartChangeAlpha(UIWidget _destTex, float _fromAlpha, float _toAlpha, float duration = 0.25f, AnimationCurve _curve = null, Action _onEnd = null)
		{
			float startTime = Time.time;
			
			// Only alpha changes; the widget's RGB at the start is used for both ends.
			Color originColor = _destTex.color;
			originColor.a = _fromAlpha;
			
			Color goalColor = _destTex.color;
			goalColor.a = _toAlpha;
			
			while(true)
			{
				// Time.time is scaled game time, so the fade stalls while Time.timeScale is 0.
				float passedTime = Time.time - startTime;
				float rate = passedTime / duration;
				
				if(_curve == null)
				{
					_destTex.color = Color.Lerp(originColor, goalColor, rate); 
				}
				else
				{
					_destTex.color = Color.Lerp(originColor, goalColor, _curve.Evaluate(rate)); 
				}
				
				// This frame's lerp runs before the check, so the goal value is applied on the
				// last pass before the loop exits.
				if(rate >= 1)
				{
					break;
				}
				
				yield return null;
			}
			
			if(_onEnd != null)
			{
				_onEnd();
			}
		}

		#endregion

		#region 개별 Util기능

		public static IEnumerator Co_StartChangeWorldPos(GameObject _obj, Vector3 _startPos, Vector3 _endPos, float _duration, AnimationCurve _curve, bool isRealTime, Action _onEnd)
		{
			float startTime = 0f;
			// isRealTime switches to realtimeSinceStartup, which keeps advancing while timeScale
			// is 0.
			if(!isRealTime)
			{
				startTime = Time.time;
			}
			else
			{
				startTime = Time.realtimeSinceStartup;
			}

			while(true)
			{
				float curTime = 0f;
				if(!isRealTime)
				{
					curTime = Time.time;
				}
				else
				{
					curTime = Time.realtimeSinceStartup;
				}

				float passedTime = curTime - startTime;
				float rate = passedTime / _duration;

				if(_curve == null)
				{
					_obj.transform.position = Vector3.Lerp(_startPos, _endPos, rate);
				}
				else
				{
					_obj.transform.position = Vector3.Lerp(_startPos, _endPos, _curve.Evaluate(rate));
				}

				if(rate >= 1)
				{
					break;
				}

				yield return null;
			}

			if(_onEnd != null)
			{
				_onEnd();
			}
		}

		public static void SpineRandomSoundPlay(GameCharacterBase spine)
		{
			// The int overload of Random.Range excludes the upper bound, so any index from 0 to
			// Length-1 can be picked; the array needs at least one clip.
			SoundManager.Instance.PlayFx(spine.audioClips[UnityEngine.Random.Range(0, spine.audioClips.Length)]);
		}

		/// <summary>
		/// Plays a random entry of animationNames only when the current animation is the idle one,
		/// so a reaction already playing isn't cut off.
		/// </summary>
		public static void SpineRandomAnimationPlay(GameCharacterBase spine)
		{
			// 지금 대기중이면
			if(spine.skeletonAnimation.AnimationName == idleAnimationName)
			{
				// 랜덤 에니메이션을 재생하자.
				spine.PlayAnimation(animationNames[UnityEngine.Random.Range(0, animationNames.Length)], false);
			}
		}
		#endregion
	}
}
