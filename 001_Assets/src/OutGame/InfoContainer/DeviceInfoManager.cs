using System;
using System.Globalization;
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 기기 정보 (국가, 언어, 기기 id / 모델 / OS)
    /// </summary>
    public class DeviceInfoManager : Singleton<DeviceInfoManager>
    {
        // 언어 id 순서 (string_table_KO, EN, CN, TW, JP, TH, IO)
        private static readonly string[] languageCodes_ = new string[] { "ko", "en", "cn", "tw", "jp", "th", "io" };
        // 기기 언어 코드(ISO) -> 언어 코드
        private static readonly string[,] systemLanguageCodes_ = new string[,] { { "zh", "cn" }, { "ja", "jp" }, { "id", "io" } };

        public string cachedDeviceId { get; private set; }
        public string cachedDeviceModel { get; private set; }
        public string cachedOSName { get; private set; }
        public string cachedCountryCode { get; private set; }
        public string cachedLanguageCode { get; private set; }

        // 기기 언어의 id (지원하지 않는 언어면 영어)
        public int DefaultLanguageID { get { return SearchLanguageCodeToID(cachedLanguageCode); } }

        protected override void Init()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            cachedLanguageCode = culture.TwoLetterISOLanguageName;
            if (culture.Name == "zh-TW" || culture.Name == "zh-HK")
                cachedLanguageCode = "tw";

            cachedCountryCode = string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name) ? "us" : RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
            cachedDeviceModel = SystemInfo.deviceModel;
            cachedOSName = SystemInfo.operatingSystem;

            byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            cachedDeviceId = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }

        public int SearchLanguageCodeToID(string _languageCode)
        {
            string code = (_languageCode ?? string.Empty).ToLower();
            for (int i = 0; i < systemLanguageCodes_.GetLength(0); i++)
            {
                if (systemLanguageCodes_[i, 0] == code)
                    code = systemLanguageCodes_[i, 1];
            }

            int id = Array.IndexOf(languageCodes_, code);
            return id < 0 ? 1 : id;
        }

        public string SearchLanguageIDToCode(int _languageID)
        {
            return (_languageID >= 0 && _languageID < languageCodes_.Length) ? languageCodes_[_languageID] : languageCodes_[1];
        }
    }
}
