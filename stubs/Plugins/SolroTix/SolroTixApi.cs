// Stands in for the SolroTix sign-in SDK (Yago.SolroTixApi): the service is reachable and no account
// is signed in, so a login answers through the callback's error log.
namespace Yago
{
    public class SolroTixApi
    {
        public interface ISolroTixApiCallBack
        {
            void onErrorLog(string sLog);
            void onLoginLog(string sLog);
            void onFirstLoginKey(string sFlk);
            void onLoginKey(string sLoginKey);
        }

        public static void Login(ISolroTixApiCallBack callback)
        {
            callback.onLoginLog("SolroTix login requested");
            callback.onErrorLog("SolroTix: no account is signed in.");
        }
    }
}
