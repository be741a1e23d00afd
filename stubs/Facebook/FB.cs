// Stands in for the Facebook SDK for Unity (Facebook.Unity): no Facebook here. Init succeeds (it is local);
// the player is not logged in, and a login answers cancelled, unless a test logs in through the stand-in-only
// members: FB.StandInUserId = "<id>" makes the next logins succeed as that user (the sign-in stand-in's Facebook
// login signs in that user too); FB.StandInGraph["/me/friends"] =
// "<json>" is what the Graph API answers for that path (without the query) while logged in, else an error;
// FB.StandInRequestTo lists the friends an app request dialog picks (null: the dialog is cancelled).
// Answers come inline, on the caller's thread.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    class Result : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public bool Cancelled { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public static class FB
    {
        public static string StandInUserId;
        public static readonly Dictionary<string, string> StandInGraph = new Dictionary<string, string>();
        public static List<string> StandInRequestTo;

        static string sUserId;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return sUserId != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var result = new Result();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else if (StandInUserId == null)
            {
                result.Cancelled = true;
            }
            else
            {
                sUserId = StandInUserId;
            }
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            sUserId = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var result = new Result();
            string path = query.Split('?')[0];
            string json;
            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
            }
            else if (!StandInGraph.TryGetValue(path, out json))
            {
                result.Error = "unknown path " + path;
            }
            else
            {
                result.ResultDictionary = (Dictionary<string, object>)MiniJson.Deserialize(json);
            }
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            var result = new Result();
            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
            }
            else if (StandInRequestTo == null)
            {
                result.Cancelled = true;
            }
            else
            {
                result.To = new List<string>(StandInRequestTo);
            }
            callback?.Invoke(result);
        }
    }
}
