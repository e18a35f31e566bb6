using UnityEngine;
using System.Collections;
using System.Text;
using System.IO;
using System;
using Utility;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class ErrorReport : MonoBehaviour
{
    #region 回傳速度

    private static string postURL = PlayerPrefs.GetString("ErrorReportURL", "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec");
    public static bool sendConnectSpeed = false;
    public static string serverAddress = string.Empty;
    public static int connectSpeed = 0;

    #endregion
    #region 重連

    private static string connectLog = string.Empty;
    private static string connectLogSendString = string.Empty;
    public static bool isSendConnectLog = false;
    #endregion

    public static int GetFreeMemory()
    {
        return 0;
    }

    void Awake()
    {
        mInstance = this;

        errorTag = string.Empty;
        errorMsg = string.Empty;

        errorReporter = new AndroidJavaObject("ErrorReportPlugin");

        SafeCall("init", this.name);

        Application.logMessageReceived += CaptureLog;
    }

    private void backCall(string msg)
    {
        UIMsgBox.Show("ErrorReport: " + msg);
    }

    private void SafeCall(string sMethod, params object[] args)
    {
        if (errorReporter != null) { errorReporter.Call(sMethod, args); }
    }

    private static ErrorReport mInstance = null;
    string errorTag; // 收到的 類型,condition字串
    string errorMsg; // 收到的 stacktrace
    string debugText = "AAABBBCCC"; // 裝置資訊,errorTag字串,errorMsg字串,中文已urlencode

    AndroidJavaObject errorReporter; // 與java溝通插件

    bool isSendDebugInfo; // 是否送出除錯訊息給server (一次只允許一個,以防連續送出錯誤訊息)

    private void getAndroidPhoneInfo(string s)
    {
        if (isSendDebugInfo) {
            return;
        }

        isSendDebugInfo = true;
        Coroutine co = StartCoroutine(SendDebugToServer(s));
    }

    IEnumerator SendDebugToServer(string s)
    {
        // 有 SIGILL 錯誤時不送出
        if (errorTag.Contains("SIGILL")) {
            onUnhandledErrorOccur();
            yield break;
        } else if (errorTag.Contains("TypeLoadException")
                || errorTag.Contains("SerializationException")
                || errorTag.Contains("MissingMethodException")
                || errorTag.Contains("InvalidProgramException")
                || errorTag.Contains("FileNotFoundException")
                || errorTag.Contains("Culture name zh-TW is not supported.")
                || errorTag.Contains("Illegal characters in path.")
                || errorMsg.Contains("Mono.Globalization.Unicode")
                || errorMsg.Contains("UnityEngine.UI.InputField")
                || errorMsg.Contains("UIPanel.LateUpdate")
                || errorMsg.Contains("UIDrawCall.OnWillRenderObject")
                || errorMsg.Contains("UIRect.Update")
                || errorMsg.Contains("UICamera.Update")
                || errorMsg.Contains("UITweener.Update")
                || errorMsg.Contains("NGUIText.WrapText")
                || errorMsg.Contains("AssetBundles.AssetBundleManager.RemapVariantName")
                || errorMsg.Contains("Facebook.Unity")) {
            onUnhandledErrorOccur();
            yield break;
        } else {
            if (errorTag.Contains("OutOfMemoryException")
                || errorTag.Contains("Thread creation failed.")) {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(260), XMain.instance.doAppQuit);
                yield break;
            }

            // 送出聯繫人清單無法登入的的時候不送出
            if (errorMsg.Contains("XMain:SendContactsToServer")) {
                yield break;
            }

            if (!string.IsNullOrEmpty(XMain._currentLoadSceneName)) {
                errorTag += Environment.NewLine;
                errorTag += "Current Load Scene Name:";
                errorTag += XMain._currentLoadSceneName;
            }
            if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName)) {
                errorTag += Environment.NewLine;
                errorTag += "Player Name:";
                errorTag += Uri.EscapeDataString(Lobby.BasicInfo.playerName);
            }

            debugText = "&ver0=game.rentetia.hd." + RentetiaUtility.appName + "&ver1=" + RentetiaUtility.appVer + "&phoneInfo=" + s + "&eTital=" + errorTag + "&eStackTrace=" + errorMsg;
            WWW dzz = new WWW(postURL, Encoding.UTF8.GetBytes(debugText));

            yield return dzz;
        }

        PlayerPrefs.Save();

        XMain.instance.doAppQuit(null);
    }

    /// <summary>
    /// Logs the handler.
    /// </summary>
    /// <param name="condition">Condition 可被顯判斷error型態.</param>
    /// <param name="stacktrace">Stacktrace.</param>
    /// <param name="type">Type log 類型.</param>
    void CaptureLog(string condition, string stacktrace, LogType type)
    {
        WriteToFile(condition, stacktrace, type);

        if (type == LogType.Exception) {
            errorTag = type.ToString() + "," + condition;
            errorMsg = stacktrace;
            this.SafeCall("getInfo");
        }
    }

    private static void WriteToFile(string condition, string stacktrace, LogType type)
    {
    }

    void FixedUpdate()
    {
        if (!isSendConnectSpeed && sendConnectSpeed) {
            isSendConnectSpeed = true;
            Coroutine co = StartCoroutine(SendConnectSpeed());
        }

        if (isSendConnectLog) {
            isSendConnectLog = false;
            Coroutine co = StartCoroutine(IEnumSendConnectLog());
        }
    }

    bool isSendConnectSpeed = false;
    IEnumerator SendConnectSpeed()
    {
        if (connectSpeed > 0 && connectSpeed < 99999) {
            string s = "Scene: ";

            if (!string.IsNullOrEmpty(XMain._currentLoadSceneName)) {
                s = s + XMain._currentLoadSceneName;
            }

            debugText = "&ver0=ResponseTime&ver1=" + RentetiaUtility.getCRC32inVer("Ver") + "&phoneInfo=" + s + "&eTital=" + serverAddress + "&eStackTrace=" + connectSpeed;

            WWW dzz = new WWW(postURL, Encoding.UTF8.GetBytes(debugText));

            yield return dzz;

            connectSpeed = 0;
        }

        sendConnectSpeed = false;
        isSendConnectSpeed = false;
    }

    public static void AddConnectLog(string strLog)
    {
        if (string.IsNullOrEmpty(connectLog)) {
            connectLog = strLog;
        } else {
            connectLog = connectLog + Environment.NewLine + strLog;
        }
    }

    public static void AddReconnectString(string strAddress)
    {
        string strRESTART = "RECONNECT_START " + strAddress;

        if (connectLog.Contains(strRESTART)) {
            var LogSplit = connectLog.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);
            for (int i = 0; i < LogSplit.Length; i++) {
                if (LogSplit[i].Contains(strRESTART)) {
                    var split = LogSplit[i].Split(new char[] { '#' });
                    if (split.Length >= 2) {
                        int nValue;
                        if (int.TryParse(split[1], out nValue)) {
                            connectLog = connectLog.Replace(LogSplit[i], strRESTART + "#" + (nValue + 1));
                            break;
                        }
                    }
                }
            }
        } else {
            AddConnectLog(strRESTART + "#1");
        }
    }

    public static void SendConnectLog()
    {
        if (string.IsNullOrEmpty(connectLog)) {
            return;
        }

        if (isSendConnectLog) {
            return;
        }

        var LogSplit = connectLog.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);

        if (LogSplit.Length == 2) {
            if (LogSplit[0].StartsWith("RECONNECT_START")) {
                if (LogSplit[0].Contains("#1")) {
                    if (LogSplit[1].StartsWith("34")) {
                        // 如果沒有斷線過，也沒有重新連過，就不送出
                        return;
                    }
                }
            }
        }

        connectLogSendString = connectLog;
        connectLog = string.Empty;
        isSendConnectLog = true;
    }

    static IEnumerator IEnumSendConnectLog()
    {

        string s = "Current Load Scene Name:";
        string t = "Player Name:";

        if (!string.IsNullOrEmpty(XMain._currentLoadSceneName)) {
            s = s + XMain._currentLoadSceneName;
        }
        if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName)) {
            t = t + Uri.EscapeDataString(Lobby.BasicInfo.playerName);
        }

        string debugText = "&ver0=ReconnectInfo&ver1=1&phoneInfo=" + s + "&eTital=" + t + "&eStackTrace=" + connectLogSendString;

        WWW dzz = new WWW(postURL, Encoding.UTF8.GetBytes(debugText));

        yield return dzz;
    }

    /// <summary>
    /// Sends the exception log.
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="e">E.</param>
    public static void SendExceptionLog(string action, Exception e)
    {
        string s = string.Format("Device:{0}\nIMEI:{1}", SystemInfo.deviceModel, RentetiaUtility.IMEI_or_Serial);
        string d = string.Empty;

        if (e != null) {
            int hr = HResult.GetExceptionHResult(e);
            d = string.Format("HResult: {0}, Exception: {1} \n{2}", hr.ToString("x8"), e.Message, e.StackTrace);
        } else {
            d = string.Format("HResult: {0}, Exception: {1} \n{2}", -1, "Unknow", Environment.StackTrace);
        }

        SendDebugLog(s, action, d);
    }

    #region 遊戲Log
    public static void SendDebugLog(string a_log1, string a_log2, string a_log3, string ver = null)
    {
#if UNITY_WP8 || NETFX_CORE
        return;
#endif
        if (XMain.isDestroy)
        {
            return;
        }
        Coroutine co = XMain.instance.StartCoroutine(IEnumSendDebugLog(a_log1, a_log2, a_log3, ver));
    }

    static IEnumerator IEnumSendDebugLog(string a_log1, string a_log2, string a_log3, string ver)
    {
        if (!string.IsNullOrEmpty(XMain._currentLoadSceneName)) {
            a_log2 += Environment.NewLine;
            a_log2 += "Current Load Scene Name: ";
            a_log2 += XMain._currentLoadSceneName;
        }
        if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
        {
            a_log2 += Environment.NewLine;
            a_log2 += "Player Name: ";
            a_log2 += Uri.EscapeDataString(Lobby.BasicInfo.playerName);
        }
        string verScene = RentetiaUtility.getCRC32inVer(RentetiaUtility.m_UseStorePoint ? "Ver" : "VerFree");

        if (!string.IsNullOrEmpty(verScene))
        {
            a_log2 += Environment.NewLine;
            a_log2 += "SceneVer: ";
            a_log2 += verScene;
        }

        a_log2 += Environment.NewLine;
        a_log2 += "Platform : ";
        a_log2 += Application.platform;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            string debugLog = string.Format(
                    "Log1\n{0}\n----------------------------------------\n\nLog2\n{1}\n----------------------------------------\n\nLog3\n{2}\n----------------------------------------\n\n",
                    a_log1, a_log2, a_log3);
            if (mInstance != null)
            {
                Application.logMessageReceived -= mInstance.CaptureLog;
                Debug.LogWarning(debugLog);
                Application.logMessageReceived += mInstance.CaptureLog;
            }
        }
        string gid = "game.rentetia.hd." + RentetiaUtility.appName; // game id
        string gv = string.IsNullOrEmpty(ver) ? RentetiaUtility.appVer.ToString() : ver; // game ver

        // 送出格式
        string debugText = string.Format(
            "&ver0={0}&ver1={1}&phoneInfo={2}&eTital={3}&eStackTrace={4}",
            gid,
            gv,
            a_log1,
            a_log2,
            a_log3);
        WWW dzz = new WWW(postURL, Encoding.UTF8.GetBytes(debugText));

        yield return dzz;
    }
    #endregion

    static IEnumerator IEnumSendDownloadError(string a_log1, string a_log2, string a_log3)
    {
        if (!string.IsNullOrEmpty(XMain._currentLoadSceneName)) {
            a_log2 += Environment.NewLine;
            a_log2 += "Current Load Scene Name:";
            a_log2 += XMain._currentLoadSceneName;
        }
        if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName)) {
            a_log2 += Environment.NewLine;
            a_log2 += "Player Name:";
            a_log2 += Uri.EscapeDataString(Lobby.BasicInfo.playerName);
        }

        // 送出格式
        string debugText = "&ver0=CRC32Error." + RentetiaUtility.appName + "&ver1=" + RentetiaUtility.appVer + "&phoneInfo=" + a_log1 + "&eTital=" + a_log2 + "&eStackTrace=" + a_log3;
        WWW dzz = new WWW(postURL, Encoding.UTF8.GetBytes(debugText));

        yield return dzz;
    }

    public static void SendDownloadError(string a_log1, string a_log2, string a_log3)
    {
#if UNITY_WP8 || NETFX_CORE
        return;
#else
        if (XMain.isDestroy) { return; }
        Coroutine co = XMain.instance.StartCoroutine(IEnumSendDownloadError(a_log1, a_log2, a_log3));
#endif
    }

    /// <summary>
    /// 發生不明錯誤的提處理
    /// </summary>
    public static void onUnhandledErrorOccur()
    {
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(1043), XMain.instance.doAppQuit);
    }

    static string getDeviceId(string fileName, bool byURL)
    {
        try {
            // 取得DeviceID
            string didPath = Path.Combine("/sdcard/.RentetiaGame/uData", fileName);

            if (File.Exists(didPath)) {
                string didPwd = File.ReadAllText(didPath);
                if (!string.IsNullOrEmpty(didPwd)) {
                    if (byURL) {
                        string[] strReturn = RentetiaUtility.ShortUrl(didPwd);
                        return strReturn[0] + strReturn[1] + strReturn[2];
                    } else {
                        return RentetiaUtility.DecryptDES(didPwd);
                    }
                }
            }
        } catch (Exception e) {
            return e.ToString();
        }

        return string.Empty;
    }

    static IEnumerator IEnumSendDeviceID(string playerName)
    {
        if (string.IsNullOrEmpty(playerName)) {
            yield break;
        }

        string deviceName = "did" + RentetiaUtility.appName + ".txt";
        string deviceString = getDeviceId(deviceName, true);

        string deviceNameNEW = getDeviceId("didNew.txt", true);
        string deviceServer = getDeviceId("didServer.txt", false);

        // 送出格式
        string debugText = "&ver0=DeviceID&ver1=2&phoneInfo=" + Uri.EscapeDataString(playerName) + " " + deviceName + ": " + deviceString + "&eTital=didNew.txt: " + deviceNameNEW + "&eStackTrace=didServer.txt: " + deviceServer;
        WWW dzz = new WWW(postURL, Encoding.UTF8.GetBytes(debugText));
        yield return dzz;
        if (!string.IsNullOrEmpty(dzz.error)) {
            yield break;
        }
        PlayerPrefs.SetInt("LogDeviceID2", 1);
        PlayerPrefs.Save();
    }

    public static void SendDeviceID(string playerName)
    {
        if (XMain.isDestroy) { return; }

        if (PlayerPrefs.HasKey("LogDeviceID2")) {
            return;
        }

        Coroutine co = XMain.instance.StartCoroutine(IEnumSendDeviceID(playerName));
    }
}
