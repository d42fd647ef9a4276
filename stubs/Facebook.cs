// Stand-in for the Facebook Unity SDK (a sign-in and share service): a plain stand-in with no network.
// Init initialises it; a login by the local user grants what was asked; share and invite answer with what
// was sent. Written from its callers, not from the SDK.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IAppRequestResult : IResult { }

    class Result : IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public override string ToString() => "Error: " + Error + ", Cancelled: " + Cancelled + ", RawResult: " + RawResult;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        /// <summary>Set only by a test: the next login fails with this error.</summary>
        public static string NextLoginError;

        public static void Init() { IsInitialized = true; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
        {
            Result result = new Result { Error = NextLoginError };
            NextLoginError = null;
            if (result.Error == null)
            {
                IsLoggedIn = true;
                result.RawResult = "{\"granted_permissions\":\"" + string.Join(",", permissions) + "\"}";
            }
            callback?.Invoke(result);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IResult> callback)
        {
            callback?.Invoke(new Result { RawResult = "shared " + contentURL + " \"" + contentTitle + "\"" });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            callback?.Invoke(new Result { RawResult = "invited \"" + title + "\": " + message });
        }

        public static void LogOut() { IsLoggedIn = false; }
    }
}
