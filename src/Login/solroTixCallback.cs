/*
 * Receives login results through the SolroTixApi callback interface and drives the login UI.
 * Errors containing MAJ0501 start the login again up to twice before being shown, and a first
 * login key ends the wait and opens the UI.
 */
namespace Login
{
    using System;
    using Yago;
    using UnityEngine;

    public class solroTixCallback : SolroTixApi.ISolroTixApiCallBack
    {
        public int retryTimes;

        public void onErrorLog(string sLog)
        {
            if (sLog.Contains("MAJ0501"))
            {
                if (!XMain.isDestroy)
                {
                    if (XMain.instance.login != null)
                    {
                        // Worked count: the first and second MAJ0501 errors call doSolroTixLogin
                        // again; the third resets retryTimes to 0 and falls through to show the
                        // error.
                        retryTimes++;
                        if (retryTimes < 3)
                        {
                            XMain.instance.login.doSolroTixLogin();
                            return;
                        }
                        retryTimes = 0;
                    }
                }
            }

            // While a retry is pending the count is non-zero, so other errors arriving in that
            // time are not shown.
            if (retryTimes == 0)
            {
                XMain.instance.DestroyLoading();
                if (XMain.instance.login != null)
                {
                    XMain.instance.login.InitUI(true);
                }
                if (!string.IsNullOrEmpty(sLog))
                {
                    UIMsgBox.Show("solroTix App Error: " + getErrorLogTW(sLog));
                }
            }
        }

        private string getErrorLogTW(string a_log)
        {
            return a_log;
        }

        public void onLoginLog(string sLog) { Debug.Log("solroTixCallback::onLoginLog: " + sLog); }
        public void onFirstLoginKey(string sFlk)
        {
            // Resets the retry count so a later MAJ0501 error again gets two retries.
            retryTimes = 0;
            XMain.instance.DestroyLoading(); // 連過 server 後關閉轉轉
            if (XMain.instance.login != null)
            {
                XMain.instance.login.InitUI(false);
            }
        }
        public void onLoginKey(string sLoginKey) { Debug.Log("solroTixCallback::onLoginKey received"); }
    }
}
