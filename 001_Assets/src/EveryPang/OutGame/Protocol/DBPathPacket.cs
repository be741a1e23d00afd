/*
 * Requests the cs_string_url page from the front server and, on a valid reply, changes the global
 * asset bundle address in WWWUtil before notifying the delegate set. GetWWW builds one WWW and
 * returns it on every later call. Repeat discards it and builds a new one with a repeatcount
 * field, and Clear drops it. OnSuccess stores the raw text through the base class, then parses it.
 * A parse error, a server error code, an empty address or a rejected address each go to the error
 * delegates. The completion delegates run only when all of these checks pass.
 */
using UnityEngine;
using System;

namespace EveryPang.OutGame
{
    //단일 프로토콜 처리
    public class DBPathPacket : Packet
    {
        protected WWW _www;
        /// <summary>
        /// OnSuccess reads this in its error branches, so it has to be set before a response
        /// arrives.
        /// </summary>
        protected DelegateSet<cs_string_url_c> _delegateSet;

        public void SetDelegateSet(DelegateSet<cs_string_url_c> delegateset)
        {
            _delegateSet = delegateset;
        }

        public override string PageName
        {
            get
            {
                return "cs_string";
            }

        }

        /// <summary>
        /// Builds the request on the first call and returns the same WWW afterwards, until Repeat
        /// or Clear resets it.
        /// </summary>
        public override WWW GetWWW()
        {
            //캐싱
            if (_www == null)
            {
                string url = WWWUtil.ServerDNS + "/front_server/cs_string_url.php";
                // The form carries the display version and a fixed 0; the URL uses ServerDNS
                // directly rather than ServerUrl, so ChangeServerIP does not redirect this
                // request.
                cs_string_url_s s_user = new cs_string_url_s(StringLocalUtil.ViewVersion
                    , 0);
                _www = new WWW(WWWUtil.chageURLWithNoSSL(url), s_user.ToForm());
                Debug.Log("cs_string : " + url + "?" + System.Text.Encoding.UTF8.GetString(s_user.ToForm().data));
            }
            return _www;
        }
        /// <summary>
        /// Always throws away the cached request and builds a new one, e.g. Repeat(2) posts the
        /// same version fields plus repeatcount=2; a later GetWWW returns this retry request.
        /// </summary>
        public override WWW Repeat(int count)
        {

            if (_www != null)
            {
                _www = null;
            }
            if (_www == null)
            {
                string url = WWWUtil.ServerDNS + "/front_server/cs_string_url.php";
                cs_string_url_s s_user = new cs_string_url_s(StringLocalUtil.ViewVersion
                   , 0);
                WWWForm form = s_user.ToForm();
                form.AddField("repeatcount", count);
                _www = new WWW(WWWUtil.chageURLWithNoSSL(url), form);
                Debug.Log("cs_string : " + url + "?" + System.Text.Encoding.UTF8.GetString(form.data));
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
        /// Returns null; the request form for this page is built directly in GetWWW and Repeat.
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

            cs_string_url_c info = null;
            Debug.Log("OnSucess : " + text);
            //Json 파싱하는 그곳 try catch block 에 감싸서 파싱 에러시 error
            try
            {
                info = LitJson.JsonMapper.ToObject<cs_string_url_c>(text);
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

            // Any nonzero code goes only to errorDel, with no message string.
            if (info.error != 0)
            {
                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();
                return;
            }
            // A missing or empty download address counts as a failure and reports both a message
            // and errorDel.
            if (string.IsNullOrEmpty(info.ab_down_url))
            {
                Debug.Log("AssetBundleUrl is Empty");
                if (_delegateSet.errorstringDel != null)
                    _delegateSet.errorstringDel("AssetBundleUrl is Empty");

                if (_delegateSet.errorDel != null)
                    _delegateSet.errorDel();
                return;
            }

            // On success this has already overwritten the static WWWUtil.ServerAssetBundleUrl,
            // which GetAssetBundleURL then returns.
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

            Debug.Log("Set AssetBundle Url : " + WWWUtil.ServerAssetBundleUrl);

            if (_delegateSet == null)
                return;

            // Completion delegates fire in a fixed order: typed data, additional data, then the
            // argument-less completeDel.
            if (_delegateSet.complateDataDel != null)
                _delegateSet.complateDataDel(info);

            if (_delegateSet.complateAddDataDel != null)
                _delegateSet.complateAddDataDel(info);

            if (_delegateSet.completeDel != null)
                _delegateSet.completeDel();

        }
    }
}
