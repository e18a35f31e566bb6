/*
 * Runs a payment flow: Init posts an Info request and caches the returned items, Authority posts a
 * PIN and on success asks the user through MsgBox to confirm before OnStorePointClick posts the
 * Store request to the game web service URL, and BuyItem posts a purchase for a cached item and
 * opens the returned URL. All requests go through the PostJson coroutine, which sends a struct as
 * JSON and picks its response handler from m_PostType. Update times requests out using these
 * shared fields, so only one may be pending. Init must run first, as it sets the server URL, IDs
 * and header later calls reuse.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 游戏测试:http://203.0.113.10:40005,
/// stage:https://stage-gpsv4.gashplus.com:40004,
/// 正式环境:https://gpsv4.gashplus.com:40004
/// </summary>
public class GASHAPI : MonoBehaviour
{
    /// <summary>
    /// 回傳success/失败訊息/返回成功/失败信息
    /// </summary>
    /// <param name="Message">
    ///JsonData/返回信息;
    /// </param>
    public delegate void CallbackDelegate(String Message);

    /// <summary>
    /// gash伺服器返琎/gash服务器地址
    /// </summary>
    public enum GashSrvType
    { 
        Test, //游戏测试
        Stage, //stage
        Normal //正式环境
    }

    /// <summary>
    /// 失败Callback/失败返回函数
    /// </summary>
    private CallbackDelegate m_OnFail = null;

    /// <summary>
    /// 成功Callback/成功返回函数
    /// </summary>
    private CallbackDelegate m_OnSuccess = null;

    /// <summary>
    /// GashAPI
    /// </summary>
    private static GASHAPI m_GashAPI = null;

    /// <summary>
    ///UI Event System
    /// </summary>
    public GameObject m_EventSystem;

    /// <summary>
    ///MsgBox prefab
    /// </summary>
    public GameObject m_MsgBoxPrefab;

    /// <summary>
    /// POST type
    /// </summary>
    [HideInInspector]
    public PostType m_PostType;

    /// <summary>
    /// Request timeout in seconds passed to PostJson. Init resets it to 300 and OnStorePointClick
    /// sets it to 25, which then also applies to later Authority and BuyItem calls until Init runs
    /// again.
    /// </summary>
    private int DefaultTimeout = 300;

    /// <summary>
    /// WWW
    /// </summary>
    private WWW m_WWW = null;

    /// <summary>
    /// POST url:Info vs AuthoritySet vs BuyItem
    /// </summary>
    private string m_PostURL = String.Empty;

    /// <summary>
    /// Backing field of m_bStartTimeoutCountdown. Assign through the property so that turning it on
    /// also records the start time that Update measures from.
    /// </summary>
    private bool bStartTimeoutCountdown = false;

    /// <summary>
    /// Seconds allowed for the pending request, copied from PostJson's Timeout argument.
    /// </summary>
    private float m_Timeout;

    /// <summary>
    /// Time.realtimeSinceStartup when the countdown last started. Real time is used, so a
    /// Time.timeScale of zero does not pause the timeout.
    /// </summary>
    private float m_ConnectStartTime;

    /// <summary>
    /// GameWebService url;
    /// </summary>
    private string m_GameWebSrvUrl = String.Empty;

    /// <summary>
    /// CPID
    /// </summary>
    private string m_CPID;

    /// <summary>
    /// 遊戲 ID
    /// </summary>
    private string m_GameID;

    /// <summary>
    /// Post ExKeyValue
    /// </summary>
    private List<string> m_CustomPara = new List<string>();

    /// <summary>
    /// Raw Store response shown in the message box. Whichever button is clicked hands it to
    /// m_OnSuccess or m_OnFail and then clears it.
    /// </summary>
    private string m_RcvGameWebSrvMsg;

    /// <summary>
    /// POST標頭/POST标头
    /// </summary>
    private Dictionary<string, string> m_Headers = new Dictionary<string, string>();

    /// <summary>
    /// GASHAPI.com的伺服器URL/gash官方服务器地址
    /// </summary>
    private String GashSrvURL = String.Empty;

    /// <summary>
    /// Items from the last successful Info response. BuyItem looks items up here, so it finds
    /// nothing until Init has succeeded.
    /// </summary>
    private List<Res> m_ResItemData = new List<Res>();

    /// <summary>
    /// Request body for the Store step, built from the Authority response and sent by
    /// OnStorePointClick if the user confirms.
    /// </summary>
    private CpPin StoreSendData;

    /// <summary>
    /// Suffix for the timeout message: _I for Info, _C for Store, _U for Authority. These are the
    /// same letters PostJson appends to other failures.
    /// </summary>
    private string TimeOutMSG = string.Empty;

    /// <summary>
    /// Return GashAPI's Instance
    /// </summary>
    public static GASHAPI Instance
    {
        // Set by Awake and cleared by OnDestroy, so it is null before this component wakes and
        // after it is destroyed. MsgBox relies on it to find its prefab and parent.
        get
        {
            return m_GashAPI;
        }
    }

    /// <summary>
    /// Setting true stamps m_ConnectStartTime so that Update measures from now; setting false only
    /// stops the countdown.
    /// </summary>
    private bool m_bStartTimeoutCountdown
    {
        get
        {
            return bStartTimeoutCountdown;
        }
        set
        {
            bStartTimeoutCountdown = value;
            if (bStartTimeoutCountdown == true)
            {
                m_ConnectStartTime = Time.realtimeSinceStartup;
            }
        }
    }

    /// <summary>
    /// Each endpoint is the base URL chosen by Init's SrvType followed by a path, e.g. Info
    /// requests go to the base URL plus /Info.
    /// </summary>
    private String InfoURL
    {
        get
        {
            return GashSrvURL + "/Info";
        }
    }

    private String AuthorityURL
    {
        get
        {
            return GashSrvURL + "/UserPin";
        }
    }

    private String BuyItemURL
    {
        get
        {
            return GashSrvURL + "/ResBuy";
        }
    }

    /// <summary>
    /// POST type
    /// </summary>
    public enum PostType
    {
        /// <summary>
        /// Read by PostJson when the response arrives, not when the request starts, so it must not
        /// change while a request is pending. It also picks the _I, _U or _C suffix of failure
        /// messages.
        /// </summary>
        Info,
        Authority,
        Store,
        BuyItem
    }

    /// <summary>
    /// EDC,Info value
    /// </summary>
    public struct Info
    {
        /// <summary>
        /// Newtonsoft.Json serializes these field names as the JSON keys. Set_ fields are filled
        /// before sending, while Get_ fields are sent empty and read back. A RetID of 1 marks
        /// success in each response PostJson deserializes.
        /// </summary>
        public string Set_CPID;
        public string Set_GameID;
        public string Get_BannerImgURL;
        public string Get_BannerLinkURL;
        public Res[] Get_Res;
        public string ClinetIP;
        public int RetID;
        public string RetStr;
        public int Millisecond;
    }

    /// <summary>
    /// Res struct
    /// </summary>
    public struct Res
    {
        /// <summary>
        /// One purchasable item. BuyItem matches Item exactly against the name it is given and
        /// sends the whole cached entry back in Set_Res.
        /// </summary>
        public string Item;
        public string Name;
        public string Currency;
        public decimal Price;
        public PA[] Open_PA;
        public string About;
        public int Count;
    }

    /// <summary>
    /// PA struct
    /// </summary>
    public struct PA
    {
        public string ID;
        public string Name;
        public string Currency;
    }

    /// <summary>
    /// EDCauthority value
    /// </summary>
    public struct UserPin
    {
        /// <summary>
        /// Authority sends the PIN with UData1 and UData2 taken from the custom parameters. On
        /// success, Get_OTP, Get_TID and ClinetIP are copied into the CpPin for the Store step, and
        /// Get_CPPoint is only shown in the confirm box.
        /// </summary>
        public string Set_CPID;
        public string Set_GameID;
        public string Set_Pin;
        public string Set_UData1;
        public string Set_UData2;
        public Res Get_Res;
        public decimal Get_Exchange;
        public Double Get_CPPoint;
        public Int64 Get_TID;
        public string Get_OTP;
        public string ClinetIP;
        public int RetID;
        public string RetStr;
        public int Millisecond;
    }

    /// <summary>
    /// storeCpPIN value
    /// </summary>
    public struct CpPin
    {
        /// <summary>
        /// Body of the Store request, posted to the game web service URL rather than the base
        /// server. Set_UIP carries the client IP reported by the server, and ClinetIP carries the
        /// address from NetworkUtils.
        /// </summary>
        public string Set_CPID;
        public string Set_UIP;
        public string Set_OTP;
        public Int64 Set_TID;
        public string Set_CPData1;
        public string Set_CPData2;
        public double Get_CPPoint;
        public string Get_PAID;
        public string Get_UData1;
        public string Get_UData2;
        public Res[] Get_Res;
        public string Get_StoreTime;
        public string ClinetIP;
        public int RetID;
        public string RetStr;
        public int Millisecond;
    }

    /// <summary>
    /// EDC購買/购买
    /// </summary>
    public struct ResBuy
    {
        /// <summary>
        /// Set_Res holds exactly one item from BuyItem. On success, Get_URL is opened with
        /// Application.OpenURL.
        /// </summary>
        public string Set_CPID;
        public string Set_GameID;
        public string Set_CPReturnURL;
        public string Set_PAID;
        public Res[] Set_Res;
        public string Set_UData1;
        public string Set_UData2;
        public string Get_URL;
        public string ClinetIP;
        public int RetID;
        public string RetStr;
        public int Millisecond;
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Registers this component as the shared instance; a later Awake on another GASHAPI
        // replaces it.
        m_GashAPI = this;
    }

    /// <summary>
    /// Disposes any pending request and clears Instance.
    /// </summary>
    private void OnDestroy()
    {
        if (m_WWW != null)
        {
            m_WWW.Dispose();
        }

        m_GashAPI = null;
    }

    /// <summary>
    /// Checks the countdown every frame. Example: a Store request started at 10.0 s with a 25 s
    /// timeout fails on the first frame after 35.0 s, calling m_OnFail with "time out_C".
    /// </summary>
    private void Update()
    {
        if (m_bStartTimeoutCountdown)
        {
            if(Time.realtimeSinceStartup - m_ConnectStartTime > m_Timeout)
            {
                // Stopped first so the failure is reported only once.
                m_bStartTimeoutCountdown = false;

                if (m_PostType == PostType.Info)
                {
                    TimeOutMSG = "_I";
                }
                else if (m_PostType == PostType.Store)
                {
                    TimeOutMSG = "_C";
                }
                else if (m_PostType == PostType.Authority)
                {
                    TimeOutMSG = "_U";
                }

                // Disposing and clearing m_WWW makes PostJson's null check fail if it resumes, so
                // the late response is not also reported.
                if (m_WWW != null)
                {
                    m_WWW.Dispose();
                    m_WWW = null;
                }

                if (m_EventSystem != null)
                {
                    m_EventSystem.SetActive(true);
                }

                if (m_OnFail != null)
                {
                    // The UI event system was turned off when the request started, and it is
                    // turned back on above.
                    m_OnFail("time out" + TimeOutMSG);
                }
            }//if(Time.realtimeSinceStartup - m_ConnectStartTime > m_Timeout)
        }

       
    }



    /// <summary>
    /// Post Json資料
    /// </summary>
    /// <param name="URL">
    /// URL
    /// </param>
    /// <param name="Data">
    /// Json byte data
    /// </param>
    /// <param name="Headers">
    /// POST標頭
    /// </param>
    /// <param name="Timeout">
    /// 逹過該時間代表Timeout
    /// </param>
    /// <param name="OnSuccess">
    /// 成功Callback
    /// </param>
    /// <param name="OnFail">
    /// 失败Callback
    /// </param>
    /// <returns></returns>
    private IEnumerator PostJson(string URL, byte[] Data, Dictionary<string, string> Headers, float Timeout, CallbackDelegate OnSuccess, CallbackDelegate OnFail)
    {
        // The request, the timeout and m_OnFail live in shared fields read by Update,
        // OnCancelStorePoint and OnClickMsgCancel, so later steps still report to this caller's
        // failure callback. m_OnSuccess is set separately by EDCAuthority.
        m_WWW = new WWW(URL, Data, Headers);

        m_OnFail = OnFail;
        m_Timeout = Timeout;
        // Starts the timeout clock through the property, which records the current real time.
        m_bStartTimeoutCountdown = true;

        if(m_EventSystem != null)
        {
            // The event system stays off while waiting, blocking UI input until a callback path or
            // message box turns it back on.
            m_EventSystem.SetActive(false);
        }

        // Resumes once the request finishes; a failed request sets error.
        yield return m_WWW;

        // m_WWW is null if Update already timed the request out and reported it.
        if(m_WWW != null && m_WWW.isDone)
        {
            String SuccessMsg = String.Empty;
            String ErrorMsg = String.Empty;
            bool bWaitMsgBox = false;

            if (!String.IsNullOrEmpty(m_WWW.error))
            {
                ErrorMsg = m_WWW.error;
            }
            else
            {
                // An empty body with no error still counts as a failure, reported with a fixed
                // message plus the type suffix.
                if (m_WWW.bytes.Length == 0 || String.IsNullOrEmpty(m_WWW.text))
                {
                    ErrorMsg = "無回應資料。";
                }
                else
                {
                    try
                    {
                        String ResponseText = String.Empty;

                        // The local functions below are declared after the switch but can be
                        // called from it. They write SuccessMsg, ErrorMsg and bWaitMsgBox, which
                        // decide the callback after the try.
                        switch (m_PostType)
                        {
                            case PostType.Info:
                                EDCInfo();
                                break;
                            case PostType.Authority:
                                EDCAuthority();
                                break;
                            case PostType.Store:
                                Store();
                                break;
                            case PostType.BuyItem:
                                EDCBuyItem();
                                break;
                        }//switch (m_PostType)

                        void EDCInfo()
                        {
                            ResponseText = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
                            var RcvInfo = JsonConvert.DeserializeObject<Info>(ResponseText);

                            // Only a RetID of 1 replaces the cached items. A failed Info keeps the
                            // old list and reports RetStr, e.g. RetStr "X" reaches OnFail as
                            // "X_I".
                            if (RcvInfo.RetID == 1)
                            {
                                m_ResItemData.Clear();

                                if (RcvInfo.Get_Res != null && RcvInfo.Get_Res.Length > 0)
                                {
                                    m_ResItemData.AddRange(RcvInfo.Get_Res);
                                }//if(RcvInfo.Get_Res != null && RcvInfo.Get_Res.Length > 0)

                                // The raw JSON, not the parsed struct, is what OnSuccess receives.
                                SuccessMsg = ResponseText;
                            }
                            else
                            {
                                ErrorMsg = RcvInfo.RetStr;
                            }//if(RcvInfo.RetID == 1)
                        }//void EDCInfo()

                        void EDCAuthority()
                        {
                            ResponseText = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
                            var RcvPin = JsonConvert.DeserializeObject<UserPin>(ResponseText);

                            // Cleared first so that a failed Authority leaves no success callback
                            // for a later message box click.
                            m_OnSuccess = null;

                            if (RcvPin.RetID == 1)
                            {
                                // Carries the one-time values from this response into the Store
                                // request.
                                StoreSendData = new CpPin()
                                {
                                    Set_CPID = m_CPID,
                                    Set_UIP = RcvPin.ClinetIP,
                                    Set_OTP = RcvPin.Get_OTP,
                                    Set_TID = RcvPin.Get_TID,
                                    Set_CPData1 = String.Empty,
                                    Set_CPData2 = String.Empty,

                                    Get_CPPoint = 0,
                                    Get_PAID = String.Empty,
                                    Get_UData1 = String.Empty,
                                    Get_UData2 = String.Empty,
                                    Get_Res = null,
                                    Get_StoreTime = String.Empty,
                                    ClinetIP = NetworkUtils.localAddress.ToString(),
                                    RetID = 0,
                                    RetStr = String.Empty,
                                    Millisecond = 0
                                };//new CpPin()

                                // Kept for OnStorePointClick and OnClickMsgSure, because this
                                // coroutine returns before the Store response arrives.
                                m_OnSuccess = OnSuccess;

                                // The point count is shown only when positive. Either box leads to
                                // OnStorePointClick or OnCancelStorePoint.
                                if (RcvPin.Get_CPPoint > 0)
                                {
                                    MsgBox.Instance.Show("點數:" + RcvPin.Get_CPPoint + "\n確定儲值?", OnStorePointClick, OnCancelStorePoint);
                                }
                                else
                                {
                                    MsgBox.Instance.Show("確定儲值?", OnStorePointClick, OnCancelStorePoint);
                                }

                                if (m_EventSystem != null)
                                {
                                    m_EventSystem.SetActive(true);
                                }//if(m_EventSystem != null)

                                // The countdown stops while the user decides, and bWaitMsgBox
                                // makes PostJson return without a callback; the flow resumes from
                                // the message box.
                                m_bStartTimeoutCountdown = false;
                                bWaitMsgBox = true;
                            }
                            else
                            {
                                ErrorMsg = RcvPin.RetStr;
                            }//if(RcvPin.RetID == 1)
                        }//void EDCAuthority()

                        void Store()
                        {
                            ResponseText = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
                            // Store responses are not parsed. The raw text is shown to the user,
                            // and their choice decides whether it goes to the success or the
                            // failure callback.
                            m_RcvGameWebSrvMsg = ResponseText;
                            MsgBox.Instance.Show(ResponseText, OnClickMsgSure, OnClickMsgCancel);

                            if (m_EventSystem != null)
                            {
                                m_EventSystem.SetActive(true);
                            }//if(m_EventSystem != null)

                            m_bStartTimeoutCountdown = false;
                            bWaitMsgBox = true;
                        }//void Store()

                        void EDCBuyItem()
                        {
                            ResponseText = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
                            var RcvResBuy = JsonConvert.DeserializeObject<ResBuy>(ResponseText);

                            if (RcvResBuy.RetID == 1)
                            {
                                SuccessMsg = ResponseText;
                                // Opens the returned page in the system browser; success is also
                                // reported with the raw JSON.
                                Application.OpenURL(RcvResBuy.Get_URL);
                            }
                            else
                            {
                                ErrorMsg = RcvResBuy.RetStr;
                            }//if(RcvResBuy.RetID == 1)
                        }//void EDCBuyItem()
                    }
                    catch (Exception E)
                    {
                        // Any exception in a handler, such as malformed JSON, becomes a failure
                        // carrying the exception message. SuccessMsg is cleared so that OnSuccess
                        // is not called.
                        SuccessMsg = String.Empty;
                        ErrorMsg = E.Message;
                    }
                }//if (m_WWW.bytes.Length == 0 || String.IsNullOrEmpty(m_WWW.text))
            }//if (!String.IsNullOrEmpty(m_WWW.error))

            // Authority success and every Store response end here; the message box buttons
            // continue the flow.
            if (bWaitMsgBox)
            {
                yield break;
            }

            ///Callback Success or Fail
            if (m_EventSystem != null)
            {
                m_EventSystem.SetActive(true);
            }

            // Only a non-empty SuccessMsg counts as success. A failed Info with an empty RetStr
            // reaches OnFail as just "_I".
            if (!String.IsNullOrEmpty(SuccessMsg))
            {
                m_bStartTimeoutCountdown = false;

                if (OnSuccess != null)
                {
                    OnSuccess(SuccessMsg);
                }//if(OnSuccess != null)

            }
            else
            {
                if (OnFail != null)
                {
                    // BuyItem failures get no suffix.
                    if(m_PostType == PostType.Authority)
                    {
                        ErrorMsg += "_U";
                    }
                    else if(m_PostType == PostType.Store)
                    {
                        ErrorMsg += "_C";
                    }
                    else if(m_PostType == PostType.Info)
                    {
                        ErrorMsg += "_I";
                    }

                    OnFail(ErrorMsg);
                    m_bStartTimeoutCountdown = false;
                }//if(OnFail != null)
            }//if(!String.IsNullOrEmpty(SuccessMsg))
        }//if(m_WWW != null && m_WWW.isDone)
    }//private IEnumerator PostJson(string URL, byte[] Data, Dictionary<string, string> Headers, float Timeout, CallbackDelegate OnSuccess, CallbackDelegate OnFail)

    /// <summary>
    /// 儲值點數
    /// </summary>
    private void OnStorePointClick()
    {
        // Sure button of the Authority confirm box. It posts the saved CpPin to the game web
        // service with a 25 s timeout, reusing the callbacks captured during Authority, and
        // Store() then handles the response.
        DefaultTimeout = 25;

        m_PostType = PostType.Store;
        m_PostURL = m_GameWebSrvUrl;

        StartCoroutine(PostJson(m_PostURL, System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(StoreSendData)), m_Headers, DefaultTimeout, m_OnSuccess, m_OnFail));
    }

    /// <summary>
    /// Cancel on the confirm box reports a fixed cancel message to the Authority caller's failure
    /// callback; nothing is sent.
    /// </summary>
    private void OnCancelStorePoint()
    {
        if (m_OnFail != null)
        {
            m_OnFail("取消儲值!");
        }//if (m_OnFail != null)
    }

    /// <summary>
    /// Sure on the Store response box passes the raw response to the success callback saved by
    /// EDCAuthority.
    /// </summary>
    private void OnClickMsgSure()
    {
        if (m_OnSuccess != null)
        {
            m_OnSuccess(m_RcvGameWebSrvMsg);
        }//if (m_OnSuccess != null) 
        m_RcvGameWebSrvMsg = String.Empty;
    }

    /// <summary>
    /// Cancel passes the same text to the failure callback, so the caller gets the server's message
    /// either way.
    /// </summary>
    private void OnClickMsgCancel()
    {
        if (m_OnFail != null)
        {
            m_OnFail(m_RcvGameWebSrvMsg);
        }

        m_RcvGameWebSrvMsg = String.Empty;
    }

    /// <summary>
    /// Get product item in gash service
    /// </summary>
    /// <returns>
    /// List(Struct data);
    /// </returns>
    public List<Res> GetResItemData()
    {
        // Returns the live cached list, not a copy; a later successful Info clears and refills it
        // in place.
        return m_ResItemData;
    }


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="CPID">
    /// gash CPID
    /// </param>
    /// <param name="GameID">
    /// Cp Game ID
    /// </param>
    /// <param name="CurrencyType">
    /// Currency type code
    /// </param>
    /// <param name="OnSuccess">
    /// 成功Callback
    /// </param>
    /// <param name="OnFail">
    /// 失败Callback
    /// </param>
    /// <param name="WebServiceUrl">
    /// WebService/服务器网络端url
    /// </param>
    /// <param name="SrvType">
    /// 伺服器/服务器類型
    /// </param>
    public void Init(string CPID, string GameID, string CurrencyType, CallbackDelegate OnSuccess, CallbackDelegate OnFail, string WebServiceUrl, GashSrvType SrvType)
    {
        // Resets per-session state and sends the Info request. On success the caller receives the
        // raw JSON, and GetResItemData then returns the parsed items.
        m_CPID = CPID;
        m_GameID = GameID;
        m_CustomPara?.Clear();
        DefaultTimeout = 300;

        // An SrvType outside the three cases leaves GashSrvURL as it was.
        switch (SrvType)
        {
            case GashSrvType.Test:
                GashSrvURL = "http://203.0.113.10:40005";
                break;
            case GashSrvType.Stage:
                GashSrvURL = "https://stage-gpsv4.gashplus.com:40004";
                break;
            case GashSrvType.Normal:
                GashSrvURL = "https://gpsv4.gashplus.com:40004";
                break;
        }//switch(SrvType)

        m_GameWebSrvUrl = WebServiceUrl;

        Info GameInfo = new Info()
        {
            Set_CPID = m_CPID,
            Set_GameID = m_GameID,
            Get_BannerImgURL = String.Empty,
            Get_BannerLinkURL = String.Empty,
            Get_Res = null,
            ClinetIP = NetworkUtils.localAddress.ToString(),
            RetID = 0,
            RetStr = String.Empty,
            Millisecond = 0
        };//new Info()

        m_Headers.Clear();
        // m_Headers is cleared and refilled here, then reused by Authority, BuyItem and the Store
        // request.
        m_Headers.Add("Content-Type", "application/json");

        m_PostType = PostType.Info;
        m_PostURL = InfoURL;
        StartCoroutine(PostJson(m_PostURL, System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(GameInfo)), m_Headers, DefaultTimeout, OnSuccess, OnFail));
    }

    /// <summary>
    /// UserPin
    /// </summary>
    public void Authority(string Psw, List<string> CustomPara, CallbackDelegate OnSuccess, CallbackDelegate OnFail)
    {
        // A successful Authority does not call OnSuccess yet; it opens a confirm box, and
        // OnSuccess is only called later with the Store response.
        UserPin SendAuthorityData = new UserPin()
        {
            Set_CPID = m_CPID,
            Set_GameID = m_GameID,
            Set_Pin = Psw,
            Set_UData1 = String.Empty,
            Set_UData2 = String.Empty
        };//new SendAuthorityData()

        m_CustomPara = CustomPara;

        bool bNotCustomPara = false;

        // CustomPara must be non-null with a non-empty first element, which becomes UData1; an
        // optional second element becomes UData2. Example: ["A"] sends UData1 "A" and an empty
        // UData2, while ["", "B"] fails without sending.
        if (CustomPara != null)
        {
            if (CustomPara.Count > 0)
            {
                SendAuthorityData.Set_UData1 = CustomPara[0];

                if (String.IsNullOrEmpty(SendAuthorityData.Set_UData1))
                {
                    bNotCustomPara = true;
                }
                else
                {
                    if (CustomPara.Count > 1)
                    {
                        SendAuthorityData.Set_UData2 = CustomPara[1];
                    }
                }
            }
            else
            {
                bNotCustomPara = true;
            }
        }
        else
        {
            bNotCustomPara = true;
        }//if (CustomPara != null)

        if (bNotCustomPara)
        {
            // Failure is reported synchronously through OnFail, and no request or timeout is
            // started.
            if (OnFail != null)
            {
                OnFail("暱稱取得失敗");//暱稱取得失敗/昵称取得失败
            }

            return;
        }

        SendAuthorityData.Get_Exchange = 0;
        SendAuthorityData.Get_CPPoint = 0;
        SendAuthorityData.Get_TID = 0;
        SendAuthorityData.Get_OTP = String.Empty;
        SendAuthorityData.ClinetIP = NetworkUtils.localAddress.ToString();
        SendAuthorityData.RetID = 0;
        SendAuthorityData.RetStr = String.Empty;
        SendAuthorityData.Millisecond = 0;

        m_PostType = PostType.Authority;
        m_PostURL = AuthorityURL;
        StartCoroutine(PostJson(m_PostURL, System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(SendAuthorityData)), m_Headers, DefaultTimeout, OnSuccess, OnFail));
    }

    public void BuyItem(string ItemName, string PAID, List<string> CustomPara, CallbackDelegate OnSuccess, CallbackDelegate OnFail)
    {
        // Looks the item up by exact, case-sensitive name in the cached Info list. A missing item
        // fails immediately through OnFail with a fixed message.
        int FindIndex = m_ResItemData.FindIndex(a => a.Item.Equals(ItemName));

        if (FindIndex != -1)
        {
            List<Res> TempRes = new List<Res>();
            // Only the matching cached entry is sent, as a one-element array.
            TempRes.Add(m_ResItemData[FindIndex]);

            ResBuy SendResBuy = new ResBuy()
            {
                Set_CPID = m_CPID,
                Set_GameID = m_GameID,
                Set_CPReturnURL = String.Empty,
                Set_PAID = PAID,
                Set_Res = TempRes.ToArray(),
                Set_UData1 = String.Empty,
                Set_UData2 = String.Empty
            };//new SendResBuy()

            m_CustomPara = CustomPara;

            // Unlike Authority, custom parameters are optional here: null or empty leaves both
            // UData fields empty.
            if (CustomPara != null)
            {
                if (CustomPara.Count > 0)
                {
                    SendResBuy.Set_UData1 = CustomPara[0];

                    if (CustomPara.Count > 1)
                    {
                        SendResBuy.Set_UData2 = CustomPara[1];
                    }
                }            
            }//if(CustomPara != null)

            SendResBuy.Get_URL = String.Empty;
            SendResBuy.ClinetIP = NetworkUtils.localAddress.ToString();
            SendResBuy.RetID = 0;
            SendResBuy.RetStr = String.Empty;
            SendResBuy.Millisecond = 0;

            m_PostType = PostType.BuyItem;
            m_PostURL = BuyItemURL;
            StartCoroutine(PostJson(m_PostURL, System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(SendResBuy)), m_Headers, DefaultTimeout, OnSuccess, OnFail));
        }
        else
        {
            if (OnFail != null)
            {
                OnFail("無此品項!!!");
            }
        }
    }//public void BuyItem(...)

}//public class GASHAPI : MonoBehaviour
