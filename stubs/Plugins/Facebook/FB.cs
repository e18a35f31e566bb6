// Stands in for the Facebook SDK for Unity (Facebook.Unity.FB): nobody is signed in.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void LogOut()
        {
        }
    }
}
