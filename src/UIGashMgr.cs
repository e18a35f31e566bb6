using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using System.Collections;

/// <summary>
/// The GASH top-up page (a uGUI Canvas): starts GASHAPI, shows the banner the service returns on
/// the normal page, and shows messages. CPID, GameID, the game's web service url and the server
/// type are set on the page object.
/// </summary>
public class UIGashMgr : MonoBehaviour
{
    /// <summary>
    /// Normal page: banner and GASH card password input
    /// </summary>
    [Serializable]
    public class NormalPage
    {
        public RawImage m_BannerImg;
        public InputField m_PswInput;
    }

    public NormalPage m_NormalPage = new NormalPage();

    public Text m_Message;

    /// <summary>
    /// gash CPID
    /// </summary>
    public string m_CPID;

    /// <summary>
    /// Cp Game ID
    /// </summary>
    public string m_GameID;

    /// <summary>
    /// WebService/服务器网络端url
    /// </summary>
    public string m_WebServiceUrl;

    public GASHAPI.GashSrvType m_SrvType;

    /// <summary>
    /// Asks GASH for the service info again; the banner is set when the answer arrives.
    /// </summary>
    public void CheckWebService()
    {
        InitGashAPI(m_WebServiceUrl);
    }

    /// <summary>
    /// 初始化GASHAPI; the Info answer carries the banner url.
    /// </summary>
    public void InitGashAPI(string WebServiceUrl)
    {
        GASHAPI.Instance.Init(m_CPID, m_GameID, String.Empty, OnInitSuccess, SetMessageText, WebServiceUrl, m_SrvType);
    }

    public void SetMessageText(string Message)
    {
        m_Message.text = Message;
    }

    private void OnInitSuccess(string Message)
    {
        var RcvInfo = JsonConvert.DeserializeObject<GASHAPI.Info>(Message);

        if (!String.IsNullOrEmpty(RcvInfo.Get_BannerImgURL))
        {
            StartCoroutine(LoadBanner(RcvInfo.Get_BannerImgURL));
        }//if(!String.IsNullOrEmpty(RcvInfo.Get_BannerImgURL))
    }

    private IEnumerator LoadBanner(string URL)
    {
        WWW BannerWWW = new WWW(URL);

        yield return BannerWWW;

        if (String.IsNullOrEmpty(BannerWWW.error))
        {
            m_NormalPage.m_BannerImg.texture = BannerWWW.texture;
        }
        else
        {
            SetMessageText(BannerWWW.error);
        }//if(String.IsNullOrEmpty(BannerWWW.error))
    }
}//public class UIGashMgr : MonoBehaviour
