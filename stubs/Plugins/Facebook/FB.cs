// Stands in for the Facebook SDK for Unity (Facebook.Unity.FB): nobody is signed in, and a sign-in
// is refused with an error, as a device with no Facebook account answers.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public string TokenString { get; private set; }
    }

    public static class FB
    {
        sealed class LoginResult : ILoginResult
        {
            public string Error { get; set; }
            public AccessToken AccessToken { get { return null; } }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>
        /// The sign-in: refused here, so the callback gets an error and no token.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
                callback(new LoginResult { Error = "No Facebook account is signed in on this device." });
        }

        public static void LogOut()
        {
        }
    }
}
