/*
 * Holds the static server addresses used to build request URLs and asset bundle download
 * locations. ServerUrl and ServerAssetBundleUrl start from built-in defaults and are replaced at
 * run time by ChangeServerIP and ChangeAssetBundleIP. MakeServerUrl joins ServerUrl, a page name
 * and the .php extension.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    //WWW Util Class
    //실제 통신을 할때 URL, Version Data 등을 설정하여 baseprotocolMetod 의 Send 에 파라메터로 넘겨주기 위한 util class

    public class WWWUtil
    {
        //Version
        public static string ServerVersion { get; set; }
        public static string ServerPageExtention = ".php";
        public static string ServerDNS= "https://game-server.example";
        /// <summary>
        /// Computed once from the initial ServerDNS; assigning ServerDNS later does not update it.
        /// </summary>
        public static string ServerUrl = ServerDNS + "/front_server/";
        public static string ServerAssetBundleUrl = "http://203.0.113.62/ab_down/test/down/ads/118/";

        /// <summary>
        /// Rejects only null or empty input; any other string, even one without a scheme, becomes
        /// the new base.
        /// </summary>
        public static bool ChangeServerIP(string ip)
        {
            if (!string.IsNullOrEmpty(ip))
            {
                ServerUrl = ip;

            }
            else
            {
                return false;
            }

            Debug.Log("Change IP : " + ServerUrl);

            return true;
        }

        public static string MakeServerUrl(string pagename)
        {
            // No separator is added, so ServerUrl must end with a slash, e.g. a base ending in
            // /front_server/ with page "Base" gives /front_server/Base.php.
            return ServerUrl + pagename + ServerPageExtention;
        }

        //에셋번들 받는곳 주소 변경
        public static bool ChangeAssetBundleIP(string ip)
        {
            if (!string.IsNullOrEmpty(ip))
            {
                ServerAssetBundleUrl = ip;

            }
            else
            {
                return false;
            }

            Debug.Log("Set AssetBundle IP : " + ServerAssetBundleUrl);

            return true;
        }

        public static string GetAssetBundleURL
        {
            get
            {
                return ServerAssetBundleUrl;
            }
        }

        public static string GetAssetBundleName
        {
            get
            {
                // Returns Android on every platform.
                string plat = "Android";

                return plat;
            }
        }

        public static string chageURLWithNoSSL(string strURL)
        {

            string hhtpsString = "https://";
            if (strURL.Contains(hhtpsString))
            {
                strURL = strURL.Remove(0, hhtpsString.Length);
                return "http://" + strURL;
            }
            else
            {
                return strURL;
            }
        }


        public WWWUtil()
        {
        }
    }
}
