/*
 * Defines the error result handed to error callbacks and a generic bundle of completion, error and
 * start callbacks that request code receives. The static presets build a new instance on each
 * access, so a caller that adds handlers to one never changes the handlers another caller got. The
 * DefaultErrorParsing presets send class-typed errors to WWWResponse.DefaultErrorParsing.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class BaseProtocolClient
	{
		public int error;

		/// <summary>
		/// Each access returns a new instance, so a caller may change its error field without
		/// affecting anyone else's copy.
		/// </summary>
		public static BaseProtocolClient ERRORDEFAULT { get { return new BaseProtocolClient() { error = (int)WWWDefine.ErrorType.ERROR_NORMAL }; } }
        public static BaseProtocolClient ERRORJSONPARSIONG { get { return new BaseProtocolClient() { error = 172 }; } }
    }

	public class DelegateSet<T> where T : class
	{
		public System.Action completeDel { get; protected set; }
		public System.Action<T> complateDataDel { get; protected set; }
		public System.Action<T> complateAddDataDel { get; protected set; }
		public System.Action errorDel { get; protected set; }
		public System.Action<string> errorstringDel { get; protected set; }
		public System.Action< BaseProtocolClient > errorclassDel { get; protected set; }

		/// <summary>
		/// Lets callers tell whether a failure will be handled by any of the three error callback
		/// forms.
		/// </summary>
		public bool IsErrorDel { 
			get {
				return errorDel != null ||
							errorstringDel != null ||
							errorclassDel != null;
			} 
		}

		public System.Action<string> startWWW { get; protected set; }

		public void SetCompleteDel(System.Action del)
		{
			completeDel = del;
		}
		/// <summary>
		/// Uses += so that successive calls chain their handlers; complateDataDel, by contrast, is
		/// only set through the OnlyDataDel and ErrorNDataDel factories.
		/// </summary>
		public void AddCompleteDataDel(System.Action<T> del )
		{
			complateAddDataDel += del;
		}

		public void SetErrorDel(System.Action del)
		{
			errorDel = del;
		}
		public void SetErrorStringDel(System.Action<string> del)
		{
			errorstringDel = del;
		}
		public void SetErrorClassDel(System.Action<BaseProtocolClient> del)
		{
			errorclassDel = del;
		}
		/// <summary>
		/// Chains onto any existing class-error handler, such as the one the DefaultErrorParsing
		/// preset installs, instead of replacing it as SetErrorClassDel does.
		/// </summary>
		public void AddErrorClassDel(System.Action<BaseProtocolClient> del)
		{
			errorclassDel += del;
		}

        public static DelegateSet<T> None { get { return new DelegateSet<T>() { }; } }
        public static DelegateSet<T> DefaultErrorParsing { get { return new DelegateSet<T>() { errorclassDel = WWWResponse.DefaultErrorParsing }; } }
        public static DelegateSet<T> ErrorNDataDel(System.Action<T> datadel) { return new DelegateSet<T>() { errorclassDel = WWWResponse.DefaultErrorParsing, complateDataDel = datadel }; }
        public static DelegateSet<T> OnlyDataDel(System.Action<T> datadel) { return new DelegateSet<T>() { complateDataDel = datadel }; }
	}
}
