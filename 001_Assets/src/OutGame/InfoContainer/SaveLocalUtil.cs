using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 로컬 저장 (PlayerPrefs)
    /// </summary>
    public static class SaveLocalUtil
    {
        /// <returns>저장된 값이 있으면 true (없으면 _defaultValue)</returns>
        public static bool GetValue<T>(string _key, out T _value, T _defaultValue = default(T))
        {
            if (!PlayerPrefs.HasKey(_key))
            {
                _value = _defaultValue;
                return false;
            }

            object value;
            if (typeof(T) == typeof(int))
                value = PlayerPrefs.GetInt(_key);
            else if (typeof(T) == typeof(float))
                value = PlayerPrefs.GetFloat(_key);
            else
                value = Convert.ChangeType(PlayerPrefs.GetString(_key), typeof(T));

            _value = (T)value;
            return true;
        }

        public static void SaveValue<T>(string _key, T _value)
        {
            object value = _value;
            if (value is int)
                PlayerPrefs.SetInt(_key, (int)value);
            else if (value is float)
                PlayerPrefs.SetFloat(_key, (float)value);
            else
                PlayerPrefs.SetString(_key, Convert.ToString(value));

            PlayerPrefs.Save();
        }

        public static int DateTimeToUnixTimeSeconds(DateTime _dateTime)
        {
            return (int)(_dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// 초 -> "00:00:00"
        /// </summary>
        public static string SecondToTimeStr(int _second)
        {
            _second = Mathf.Max(0, _second);
            return string.Format("{0:00}:{1:00}:{2:00}", _second / 3600, _second / 60 % 60, _second % 60);
        }
    }
}
