// Stand-in for the Facebook SDK (Facebook.Unity): initialising, logging in and sharing succeed at once and print
// what they did. Not the SDK: just enough for the game's scripts to run here.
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

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public static class FB
    {
        private sealed class Result : ILoginResult, IShareResult
        {
            public string Error { get { return null; } }
            public bool Cancelled { get { return false; } }
            public string RawResult { get; set; }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("Facebook: initialised");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Login succeeds even if Init was never called, unlike the SDK, which rejects calls
            // made before FB.Init.
            IsLoggedIn = true;
            UnityEngine.Debug.Log("Facebook: logged in");
            if (callback != null) callback(new Result { RawResult = "{\"access_token\":\"stand-in\"}" });
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            UnityEngine.Debug.Log("Facebook: shared \"" + linkDescription + "\" (" + link + ")");
            if (callback != null) callback(new Result { RawResult = "{\"id\":\"stand-in\"}" });
        }

        internal static void Reset()
        {
            IsInitialized = false;
            IsLoggedIn = false;
        }
    }
}
