/*
 * A debug panel that routes button clicks to one handler, which either initializes the GASH API or
 * requests authority using the password typed into the manager's normal page. Results are reported
 * through the manager's message text. m_UIGashMgr is hidden from the inspector, so other code must
 * assign it before any click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIDebugTools : MonoBehaviour
{
    public Button m_InitBtn;   
    public Button m_AuthorityBtn;
    public Button m_StoreBtn;
    public Text m_Message;
    [HideInInspector]
    public UIGashMgr m_UIGashMgr;

    private void Awake()
    {
        m_InitBtn.onClick.AddListener(() => { OnBtnClick(m_InitBtn.gameObject); });
        m_AuthorityBtn.onClick.AddListener(() => { OnBtnClick(m_AuthorityBtn.gameObject); });
        m_StoreBtn.onClick.AddListener(() => { OnBtnClick(m_StoreBtn.gameObject); });
    }

    /// <summary>
    /// Picks the action by comparing the sender's GameObject with each button's GameObject.
    /// </summary>
    void OnBtnClick(GameObject Sender)
    {
        if(Sender.Equals(m_InitBtn.gameObject))
        {
            m_UIGashMgr.InitGashAPI(string.Empty);
        }
        else if(Sender.Equals(m_AuthorityBtn.gameObject))
        {
            List<string> LoginMember = new List<string>();
            LoginMember.Add("456");
            // With an empty password field, the click does nothing.
            if (!string.IsNullOrEmpty(m_UIGashMgr.m_NormalPage.m_PswInput.text))
            {
                GASHAPI.Instance.Authority(m_UIGashMgr.m_NormalPage.m_PswInput.text,
                LoginMember, OnSuccess, OnFail);
            }
        }
    }
    /// <summary>
    /// Passed to Authority as its success callback. The prefix tells success apart from failure in
    /// the shared message text.
    /// </summary>
    void OnSuccess(string Message)
    {
        m_UIGashMgr.SetMessageText("Authority Success = " + Message);
    }

    void OnFail(string Message)
    {
        m_UIGashMgr.SetMessageText("Authority Fail = " + Message);
    }

    void OnStoreSuccess(string Message)
    {
        m_UIGashMgr.SetMessageText("Store Point Success = " + Message);
    }

    void OnStroeFail(string Message)
    {
        m_UIGashMgr.SetMessageText("Store Point Fail = " + Message);
    }
}
