using Midavex.SDK.Internal;
using UnityEngine;

namespace Midavex.SDK
{
    /// <summary>
    /// [Unity UI OBJECT]<br/>
    /// 스마트폰의 시스템 정보입니다.
    /// <para>GameObject.SetActive() 메소드로 설정(그림을 보여주거나 2D Text의 Text속성을 변경)하여 사용하시면 됩니다.</para>
    /// </summary>
    public sealed class KGSystem
    {
        /// <summary>
        /// <para>단말의 장치 ID를 문자열 타입으로 반환합니다. Android에서 READ_PHONE_STATE의 권한이 필요합니다.</para>
        /// </summary>
        public static string deviceId
        {
            get
            {
                // Every getter in this class queries the native layer on each read, and nothing is
                // cached. Read the value once when you need it repeatedly.
                return InterfaceBroker.RequestGet<string>("Zinny://System.getDeviceId");
            }
        }

        /// <summary>
        /// <para>현재 단말의 네트워크 통신 방식을 문자열 타입으로 반환합니다.</para>
        /// </summary>
        public static string networkType
        {
            get
            {
                return InterfaceBroker.RequestGet<string>("Zinny://System.getNetworkType");
            }
        }

        /// <summary>
        /// <para>현재 단말에서 네트워크 통신 연결 여부를 Boolean 타입으로 반환합니다.</para>
        /// </summary>
        public static bool isNetworkConnected
        {
            get
            {
                // The value is a snapshot taken at the time of the read. It does not update by
                // itself when connectivity changes.
                return InterfaceBroker.RequestGet<bool>("Zinny://System.isNetworkConnected");
            }
        }

        /// <summary>
        /// <para>현재 단말의 국가 코드를 문자열 타입으로 반환합니다. (예: KR)</para>
        /// </summary>
        public static string countryCode
        {
            get
            {
                return InterfaceBroker.RequestGet<string>("Zinny://System.getCountryCode");
            }
        }

        /// <summary>
        /// <para>현재 단말의 언어 코드를 문자열 타입으로 반환합니다. (예: ko)</para>
        /// </summary>
        public static string languageCode
        {
            get
            {
                return InterfaceBroker.RequestGet<string>("Zinny://System.getLanguageCode");
            }
        }

        /// <summary>
        /// <para>현재 단말의 모델명을 문자열 타입으로 반환합니다.(예: m5note, iPhone5)</para>
        /// </summary>
        public static string deviceModel
        {
            get
            {
                return InterfaceBroker.RequestGet<string>("Zinny://System.getDeviceModel");
            }
        }

        /// <summary>
        /// <para>사용하는 OS의 종류를 문자열 타입으로 반환합니다.(예: android, ios)</para>
        /// </summary>
        public static string osName
        {
            get
            {
                // Android and iPhone get the fixed names "android" and "ios". Other platforms fall
                // back to the lowercased enum name, so WindowsEditor becomes "windowseditor".
                if (Application.platform == RuntimePlatform.Android)
                    return "android";
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    return "ios";

                // Computed in C# from Application.platform, without a native request.
                return Application.platform.ToString().ToLower();
            }
        }
    }
}
