/*
 * A generic packet that posts to WWWUtil.MakeServerUrl(PageName) and reports results through a
 * DelegateSet<TResponse>. The defaults use the Base page and send no form. GetWWW caches one WWW,
 * Repeat replaces it with a request carrying repeatcount, and Clear drops it. After AbPacket
 * parses a reply, CheckError treats null or a positive error code as failure. OnCompleted or
 * OnError then calls the delegates that are set, in a fixed order.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class BasePacket<TResponse> : AbPacket<TResponse> where TResponse : BaseProtocolClient
    {
        protected WWW _www;
        protected DelegateSet<TResponse> _delegateSet;

        public void SetDelegateSet(DelegateSet<TResponse> delegateset)
        {
            _delegateSet = delegateset;
        }

        public override string PageName
        {
            get
            {
                return "Base";
            }

        }

        public override WWWForm MakeWWWForm()
        {
            return null;
        }

        public override WWW GetWWW()
        {
            //캐싱
            if (_www == null)
            {
                // ServerUrl is read when the request is first built, so ChangeServerIP affects
                // requests built later, not one already cached.
                string url = WWWUtil.MakeServerUrl(PageName);
                WWWForm form = MakeWWWForm();
                // With a form the WWW posts the form fields; without one it is a plain GET.
                if (form != null)
                {
                    Debug.Log("<color=green>" + this.PageName + " : " + url + "?" + System.Text.Encoding.UTF8.GetString(form.data) + "</color>");
                    _www = new WWW(WWWUtil.chageURLWithNoSSL(url), form);
                }
                else
                {
                    _www = new WWW(WWWUtil.chageURLWithNoSSL(url));
                }
            }
            return _www;
        }

        /// <summary>
        /// Rebuilds from a fresh MakeWWWForm call; repeatcount is added only when a form exists, so
        /// a form-less packet retries with an identical GET.
        /// </summary>
        public override WWW Repeat(int count)
        {
            if (_www != null)
            {
                _www = null;
            }

            if (_www == null)
            {
                string url = WWWUtil.MakeServerUrl(PageName);
                WWWForm form = MakeWWWForm();
                if (form != null)
                {
                    form.AddField("repeatcount", count);
                    Debug.Log("<color=green>" + this.PageName + " : " + url + "?" + System.Text.Encoding.UTF8.GetString(form.data) + "</color>");
                    _www = new WWW(WWWUtil.chageURLWithNoSSL(url), form);
                }
                else
                {
                    _www = new WWW(WWWUtil.chageURLWithNoSSL(url));
                }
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
        /// Codes of 0 or below count as success, e.g. error -1 reaches OnCompleted while error 3
        /// goes to OnError.
        /// </summary>
        public override bool CheckError(BaseProtocolClient data)
        {
            if (data == null)
                return true;

            return data.error > 0;
        }

        public override void OnCompleted(TResponse data)
        {
            if (_delegateSet == null)
                return;

            if (_delegateSet.complateDataDel != null)
                _delegateSet.complateDataDel(data);

            if (_delegateSet.complateAddDataDel != null)
                _delegateSet.complateAddDataDel(data);

            if (_delegateSet.completeDel != null)
                _delegateSet.completeDel();
        }

        /// <summary>
        /// Null data gives "Empty Result". Otherwise, when IsErrorDel is false, a popup shows the
        /// enum name of the code; when it is true, the localized text comes from ProcotolError.
        /// </summary>
        public override void OnError(BaseProtocolClient data)
        {
            string errorString = string.Empty;


            if (data == null)
            {
                errorString = "Empty Result";            
            }
            else if (_delegateSet != null)
            {
                if (_delegateSet.IsErrorDel == false)
                {
                    Debug.Log(data.error);
                    // Casting keeps codes the enum does not define, and ToString then yields the
                    // number itself, e.g. an undefined 57 shows as "57".
                    WWWDefine.ErrorType c = (WWWDefine.ErrorType)data.error;
                    Debug.Log(c);

                    errorString = c.ToString();

                    OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), errorString);
                }
                else
                {
                    
                    errorString = StringLocalUtil.ProcotolError(data.error);
                }

            }

            // Without a delegate set nothing is reported, and for non-null data no popup is shown
            // either.
            if (_delegateSet == null)
                return;

            if (_delegateSet.errorstringDel != null)
                _delegateSet.errorstringDel(errorString);

            // errorclassDel receives the data as given, which may be null.
            if (_delegateSet.errorclassDel != null)
                _delegateSet.errorclassDel(data);

            if (_delegateSet.errorDel != null)
                _delegateSet.errorDel();
        }
    }
}
