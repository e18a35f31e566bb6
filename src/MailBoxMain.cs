/*
 * Drives a two-page mail window: a read page with a mail list and a detail panel, and a write
 * page. Awake sends list selections to the detail panel, hooks up the buttons and subscribes to
 * the manager's reactive streams for send results, unread count, mail count and delete-all-read
 * results. OnDestroy disposes those subscriptions. Start shows the read page, then either fills
 * the list with sorted mails or closes the window when the lobby is unavailable. Pages and panels
 * are hidden by moving them to a far-off position, not by deactivating them.
 */
using UnityEngine;
using UniRx;


using Utility;

public class MailBoxMain : MonoBehaviour
{
    /// <summary>
    /// 目前两页，收件和撰写
    /// </summary>
	public enum MailBoxPage
	{
        /// <summary>
        /// 收件
        /// </summary>
        Read,
        /// <summary>
        /// 撰写
        /// </summary>
        Write,
	}


    #region dependence
	/// <summary>
	/// Its IsEditing flag decides whether closing the write page first asks for confirmation.
	/// </summary>
	public UIWriteMail m_WriteMail;
	
	[SerializeField]
	private UIMailBoxList m_MailBoxList;
	[SerializeField]
	private UIMailDisplayer m_MailDisplayer;

    [SerializeField]
    private UIButton m_btnWriteMail;
    [SerializeField]
    private UIButton m_btnDelRead;
    [SerializeField]
    private UIButton m_btnClose;
    [SerializeField]
    private UIButton m_btnCloseWrite;
    [SerializeField]
    private UILabel m_txtUnreadNum;
    
    [SerializeField]
    private Transform m_tmReadPage;
    [SerializeField]
    private Transform m_tmWritePage;
    [SerializeField]
    private Transform m_tmReadRoot;
    [SerializeField]
    private Transform m_tmNoMailTip;
    #endregion


    #region property
    MailBoxMgr m_MailBoxMgr;

    /// <summary>
    /// Handles returned by Subscribe in Awake; each one is disposed and nulled in OnDestroy, so
    /// manager events no longer reach a destroyed window.
    /// </summary>
    System.IDisposable m_UnReadCountSubs;
    System.IDisposable m_MailCountSubs;
    System.IDisposable m_GetOfficialNamesSubs;
    System.IDisposable m_SendMailSubs;
    System.IDisposable m_DelAllReadSubs;

	/// <summary>
	/// Far outside the visible area; anything placed here stays active but cannot be seen.
	/// </summary>
	Vector2 DisabledPos = new Vector2(30000, 0);

    /// <summary>
    /// Fetched from the lobby on first access and then cached. Awake uses it before Start checks
    /// XMain.instance and lobby for null, so those must already exist when the window wakes.
    /// </summary>
    public MailBoxMgr MailBox
    {
		get{
	        if (m_MailBoxMgr == null) 
			{
				m_MailBoxMgr = XMain.instance.lobby.MailBoxMgr;
	        }
	        return m_MailBoxMgr;
		}
    }

    #endregion

	public void Close()
	{
        Public.BundleLoader.Delete(gameObject);
        // Destroying the object triggers OnDestroy, which releases the manager subscriptions.
        DestroyImmediate (gameObject);
	}

    /// <summary>
    /// Exactly one page sits at the origin; the other is moved to DisabledPos.
    /// </summary>
    public void SwitchPage(MailBoxPage page)
    {
        switch (page)
        {

            case MailBoxPage.Read:
                m_tmReadPage.localPosition = Vector2.zero;
                m_tmWritePage.localPosition = DisabledPos;
                break;
            case MailBoxPage.Write:
                m_tmReadPage.localPosition = DisabledPos;
                m_tmWritePage.localPosition = Vector2.zero;
                break;
        }
    }

    #region monoscript
    void Awake()
    {
        m_MailBoxList.OnSelectedEvent += (object sender, MailInfo selected) =>
        {
            ToggleMailInfo(selected);
        };
		
		EventDelegate.Add(m_btnClose.onClick, Close);
        EventDelegate.Add(m_btnWriteMail.onClick, OnBtnWriteClick);
        EventDelegate.Add(m_btnCloseWrite.onClick, OnBtnCloseWriteClick);
        EventDelegate.Add(m_btnDelRead.onClick, OnBtnDelReadClick);
   
		m_SendMailSubs = MailBox.OnSendMailEvent.Subscribe(b=> HandleSendMail(b));
        m_UnReadCountSubs = MailBox.UnReadCount.Subscribe(value => HandleUnReadCount(value));
		// With true, the current count is sent at once on subscribe, so the list or the empty tip
		// is placed before any change happens.
		m_MailCountSubs = MailBox.m_AllMails.ObserveCountChanged(true).Subscribe(HandleMailCount);
        m_DelAllReadSubs = MailBox.OnDelAllReadEvent.Subscribe(b => HandleDelAllRead(b));

        // On the iPhone player and the OSX editor the write button is hidden and the delete-read
        // button is moved to a fixed spot.
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            m_btnDelRead.transform.localPosition = new Vector2(-302f,-2f);
            NGUITools.SetActive(m_btnWriteMail.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_btnWriteMail.gameObject, true);
        }
    }

	void Start () 
    {
        SwitchPage(MailBoxPage.Read);

        // Official names are requested and the list filled only when the main instance and lobby
        // are alive; otherwise the window closes itself.
        if (!XMain.isDestroy 
            && XMain.instance != null
            && XMain.instance.lobby != null)
        {
            MailBox.TxGetOfficialNames();// 取得官方的Name
            InitMailBox(true);
        }
        else
        {
            InitMailBox(false);
        }
	}

	void OnDestroy()
    {
        if (m_GetOfficialNamesSubs != null)
        {
            m_GetOfficialNamesSubs.Dispose();
            m_GetOfficialNamesSubs = null;
        }
        if (m_SendMailSubs != null)
        {
            m_SendMailSubs.Dispose();
            m_SendMailSubs = null;
        }
        if (m_UnReadCountSubs != null)
        {
            m_UnReadCountSubs.Dispose();
            m_UnReadCountSubs = null;
        }
        if (m_MailCountSubs != null)
        {
            m_MailCountSubs.Dispose();
            m_MailCountSubs = null;
        }
        if (m_DelAllReadSubs != null)
        {
            m_DelAllReadSubs.Dispose();
            m_DelAllReadSubs = null;
        }
    }
    #endregion

    #region private method

    private void InitMailBox(bool bInit)
    {
        if (bInit)
        {            
            MailBox.SortMail();
            m_MailBoxList.SetContents(MailBox.m_AllMails);

            // Writing is allowed only for a lobby level above zero.
            m_btnWriteMail.isEnabled = Lobby.BasicInfo.Level > 0;
        }
        else
        {
            Close();
        }
    }

    private void OnBtnWriteClick()
    {
        SwitchPage(MailBoxPage.Write);
        // The composer is re-initialised each time the write page opens.
        m_WriteMail.Init(string.Empty, true);
    }

    void OnBtnCloseWriteClick()
    {
        // Confirmation is asked only while something is being edited; OK returns to the read page,
        // and cancel passes null, so the write page stays.
        if (m_WriteMail.IsEditing)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(170006), OnBtnOK_CloseWrite, null, MsgBoxType.MsgBoxType_OkCancel);
        }
        else
            OnBtnOK_CloseWrite(null);
    }

    void OnBtnOK_CloseWrite(GameObject go)
    {
        SwitchPage(MailBoxPage.Read);
    }

    void OnBtnDelReadClick()
    {
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(170008), OnBtnOk_DelRead, null, MsgBoxType.MsgBoxType_OkCancel);
    }
    
    void OnBtnOk_DelRead(GameObject go)
    {
        // Disabled before the request so it can't be sent twice; it is re-enabled by
        // HandleDelAllRead on failure or by the count handlers.
        m_btnDelRead.isEnabled = false;
        MailBox.TxDeleteAllRead();
    }

    void ToggleMailInfo(MailInfo info)
    {
		m_MailDisplayer.BindInfo(info);
    }

    void HandleSendMail(bool bSuccess)
    {
        // The loading indicator is removed on both outcomes; on failure the user stays on the
        // write page.
        XMain.instance.DestroyLoading();
        if (bSuccess)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(170004), null, null, MsgBoxType.MsgBoxType_Ok);
            SwitchPage(MailBoxPage.Read);
        }
    }

    void HandleDelAllRead(bool bSuccess)
    {
        if (!bSuccess)
        {
            // Read mails equal total minus unread: 5 mails with 2 unread leaves 3 read, so the
            // button is enabled; 2 with 2 unread disables it.
            m_btnDelRead.isEnabled = MailBox.m_AllMails.Count- MailBox.UnReadCount.Value > 0;
        }
    }

    void HandleUnReadCount(int unreadCount)
    {
        m_txtUnreadNum.text = "未讀信件：" + unreadCount;
        // The button is enabled only while at least one read mail exists.
        m_btnDelRead.isEnabled = MailBox.m_AllMails.Count - unreadCount > 0;
    }

    void HandleMailCount(int mailCount)
    {
		// Zero mails shows the empty tip instead of the list and always disables the delete-read
		// button.
		if (mailCount > 0)
        {
			m_tmReadRoot.localPosition = Vector2.zero;
			m_tmNoMailTip.localPosition = DisabledPos;
            m_btnDelRead.isEnabled = mailCount - MailBox.UnReadCount.Value > 0;
		}
		else
		{
			m_tmReadRoot.localPosition = DisabledPos;
			m_tmNoMailTip.localPosition = Vector2.zero;
            m_btnDelRead.isEnabled = false;
        }
	}

    #endregion
}
