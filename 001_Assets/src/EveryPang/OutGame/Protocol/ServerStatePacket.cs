/*
 * Requests cs_version from the front server with the display version, the device country code and
 * the user's language. On a valid reply it points WWWUtil at the returned game server and asset
 * bundle addresses. GetWWW caches one WWW, Repeat rebuilds it with repeatcount, and Clear drops
 * it. OnSuccess checks parsing, the error code and both addresses before changing either global,
 * and the completion delegates run only after both are stored.
 */
using UnityEngine;
using System;

namespace EveryPang.OutGame
{
    //단일 프로토콜 처리
    public class ServerStatePacket : Packet
    {
        protected WWW _www;
        /// <summary>
        /// OnSuccess reads this in its error branches, so it has to be set before a response
        /// arrives.
        /// </summary>
        protected DelegateSet<cs_version_c> _delegateSet;

        public void SetDelegateSet(DelegateSet<cs_version_c> delegateset)
        {
            _delegateSet = delegateset;
        }

        public override string PageName
        {
            get
            {
                return "cs_version";
            }

        }

        public override WWW GetWWW()
        {
            //캐싱
            if (_www == null)
            {
                // Uses ServerDNS directly, so this request does not depend on ServerUrl, which
                // this packet's reply replaces.
                string url = WWWUtil.ServerDNS + "/front_server/cs_version.php";
                // Reads DeviceInfoManager and UserInfoManager, so both must exist, with UserInfo
                // and its settingInfo_ filled in, before the first GetWWW or Repeat.
                cs_version_s s_user = new cs_version_s(StringLocalUtil.ViewVersion
                    , 0,
                    Singleton<DeviceInfoManager>.Instance.cachedCountryCode,
                    UserInfoManager.Instance.UserInfo.settingInfo_.languageCode_);
                _www = new WWW(WWWUtil.chageURLWithNoSSL(url), s_user.ToForm());
                Debug.Log(string.Concat("CS_Version : ", url, "?", System.Text.Encoding.UTF8.GetString(s_user.ToForm().data)));
            }
            return _www;
        }
        /// <summary>
        /// Always starts a new request from the current country and language values and adds
        /// repeatcount, e.g. Repeat(1) adds repeatcount=1.
        /// </summary>
        public override WWW Repeat(int count)
        {
            if (_www != null)
            {
                _www = null;
            }
            if (_www == null)
            {
                string url = WWWUtil.ServerDNS + "/front_server/cs_version.php";
                cs_version_s s_user = new cs_version_s(StringLocalUtil.ViewVersion
                   , 0,
                    Singleton<DeviceInfoManager>.Instance.cachedCountryCode,
                    UserInfoManager.Instance.UserInfo.settingInfo_.languageCode_);
                WWWForm form = s_user.ToForm();
                form.AddField("repeatcount", count);
                _www = new WWW(WWWUtil.chageURLWithNoSSL(url), form);
                Debug.Log(string.Concat("CS_Version : ", url, "?", System.Text.Encoding.UTF8.GetString(form.data)));
            }
            return _www;
        }

        //패킷 지우기
        public override void Clear()
        {
            if (_www != null)
            {
                _www = null;
            }
        }

        /// <summary>
        /// Returns null; the request form for this page is built in GetWWW and Repeat from
        /// cs_version_s.
        /// </summary>
        public override WWWForm MakeWWWForm()
        {
           return null;
         }


        public override void OnSuccess(string text)
        {
            // Stores the raw text as cachedResult before parsing, so it is kept even when parsing
            // fails.
            base.OnSuccess(text);

            cs_version_c info = null;
            Debug.Log("OnSucess : " + text);
            //Json 파싱하는 그곳 try catch block 에 감싸서 파싱 에러시 error
            try
            {
                info = LitJson.JsonMapper.ToObject<cs_version_c>(text);
            }
            catch (Exception e)
            {
                Debug.Log("Json Parsing Error : " + text);
                Debug.Log("Json Parsing Error Exception : " + e.Message);
                //StartPage 에 error 체크
                if(_delegateSet.errorclassDel != null)
                    _delegateSet.errorclassDel.Invoke(BaseProtocolClient.ERRORJSONPARSIONG);
                return;
            }

            // Any nonzero code fails here, negative ones included, unlike BasePacket.CheckError,
            // which fails only on positive codes.
            if (info.error != 0)
            {

                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();

                return;
            }

            // Both addresses are checked before either is applied, so a reply missing one of them
            // changes neither global.
            if (string.IsNullOrEmpty(info.con_url))
            {
                Debug.Log("Server Ip Is Empty");
                if (_delegateSet.errorstringDel != null)
                    _delegateSet.errorstringDel("Server Ip Is Empty");

                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();

                return;
            }
            if (string.IsNullOrEmpty(info.ab_down_url))
            {
                Debug.Log("AssetBundleUrl is Empty");
                if (_delegateSet.errorstringDel != null)
                    _delegateSet.errorstringDel("AssetBundleUrl is Empty");

                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();
                return;
            }

            // ChangeServerIP replaces WWWUtil.ServerUrl, which MakeServerUrl and therefore
            // BasePacket requests built afterwards use.
            if (!WWWUtil.ChangeServerIP(info.con_url))
            {
                Debug.Log("Game Server Url Is Not Set");
                if (_delegateSet.errorstringDel != null)
                    _delegateSet.errorstringDel("Game Server Url Is Not Set");

                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();
                return;
            }
            // If this branch is taken, the game server URL has already been changed and only the
            // asset bundle address keeps its old value.
            if (!WWWUtil.ChangeAssetBundleIP(info.ab_down_url))
            {
                Debug.Log("AssetBundle Url Is Not Set");
                if (_delegateSet.errorstringDel != null)
                    _delegateSet.errorstringDel("AssetBundle Url Is Not Set");

                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();

                return;
            }
            //ChangeAssetBundleUrl 를 받으면 여기다가 넣어준다

            Debug.Log("Server Url Change Success : " + WWWUtil.ServerUrl);
            Debug.Log("Set AssetBundle Url : " + WWWUtil.ServerAssetBundleUrl);

            // Completion delegates fire in a fixed order: typed data, additional data, then
            // completeDel.
            if (_delegateSet.complateDataDel != null)
                _delegateSet.complateDataDel(info);

            if (_delegateSet.complateAddDataDel != null)
                _delegateSet.complateAddDataDel(info);

            if (_delegateSet.completeDel != null)
                _delegateSet.completeDel();

        }
    }
}
