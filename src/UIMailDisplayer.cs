/*
 * Shows the full content of the selected mail and handles the actions on it: delete after a
 * confirm box, claim an attached item, reply, or open a link. BindInfo with null shows the no-mail
 * label. Otherwise it fills the labels and subscribes to the mail's status so UpdateStatus runs
 * again whenever the status changes. It then calls HandleSenderType to choose between the reply
 * and link buttons. Server requests go out through m_MailBoxMain.MailBox using the mail's m_stid.
 */
using System;
using UnityEngine;
using UniRx;

public class UIMailDisplayer : MonoBehaviour
{
    [SerializeField] private MailBoxMain        m_MailBoxMain;
    [SerializeField] private GameObject         m_goRoot;
    [SerializeField] private UILabel            m_txtSender;
    [SerializeField] private UILabel            m_txtTitle;
    [SerializeField] private UILabel            m_txtContent;
    [SerializeField] private UILabel            m_txtNoMail;
    [SerializeField] private UIButton           m_BtnDelete;
    [SerializeField] private UIButton           m_BtnReply;
    [SerializeField] private UIButton           m_BtnLink;
    [SerializeField] private UIMailItem         m_MailItem;

    private MailInfo m_MailInfo;
    private IDisposable m_StatusSubs;
    private bool m_bIOS;
    /// <summary>
    /// Local position of the delete button. Only its x is changed, and only on iOS, depending on
    /// the sender type chosen in HandleSenderType.
    /// </summary>
    private Vector2 m_v2BtnDeletePos = new Vector2(90, 194);


    public void BindInfo(MailInfo Info)
    {
        UnBindInfo();

        m_MailInfo = Info;

        // A null mail is accepted and means there is nothing to show, so the content root is
        // hidden instead.
        if(m_MailInfo == null)
        {
            NGUITools.SetActive(m_goRoot, false);
            NGUITools.SetActive(m_txtNoMail.gameObject, true);
            return;
        }

        NGUITools.SetActive(m_goRoot, true);
        NGUITools.SetActive(m_txtNoMail.gameObject, false);

        m_txtSender.text = m_MailInfo.m_sender;
        m_txtTitle.text = m_MailInfo.m_sTitle;
        m_txtContent.text = m_MailInfo.m_sInfo;

        m_StatusSubs = m_MailInfo.Status.Subscribe(x => 
        {
            UpdateStatus();
        });

        HandleSenderType();
    }

    public void UnBindInfo()
    {
        if(m_StatusSubs != null)
        {
            m_StatusSubs.Dispose();
            m_StatusSubs = null;
        }
        if(m_MailInfo != null)
        {
            m_MailInfo = null;
        }
    }


    private void Awake()
    {
        EventDelegate.Add(m_BtnDelete.onClick, OnBtnDeleteClick);
        EventDelegate.Add(m_MailItem.OnBtnGetItemClick, OnBtnGetItemClick);

        EventDelegate.Add(m_BtnReply.onClick, OnBtnReplyClick);
        EventDelegate.Add(m_BtnLink.onClick, OnBtnLinkClick);

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            m_bIOS = true;
        }
        else
        {
            m_bIOS = false;
        }

        // On iPhone and the macOS editor the reply button is moved far off-screen rather than
        // deactivated. HandleSenderType then places the delete button at x 221 or 90.
        if(m_bIOS)
            m_BtnReply.transform.localPosition = new Vector2(30000, 30000);
    }

    private void UpdateStatus()
    {
        // With an attachment, an unread mail keeps delete disabled and the claim button enabled.
        // Once the mail is read, the claim button gets its received look and is disabled, and
        // delete becomes available.
        if(m_MailInfo.m_itemType != 0)
        {
            m_MailItem.gameObject.SetActive(true);
            m_MailItem.SetItem(m_MailInfo.m_itemType, m_MailInfo.m_itemCount);
            if (m_MailInfo.Status.Value == MailStatus.UnRead)
            {
                m_BtnDelete.isEnabled = false;
                m_MailItem.SetBtnType(false);
                m_MailItem.SetBtnEnabled(true);
            }
            else
            {
                m_BtnDelete.isEnabled = true;
                m_MailItem.SetBtnType(true);
                m_MailItem.SetBtnEnabled(false);
            }
        }
        else
        {
            m_MailItem.gameObject.SetActive(false);
            // Mail with no attachment sends the read request as soon as it is displayed, and
            // delete is available straight away.
            if (m_MailInfo.Status.Value == MailStatus.UnRead)
            {
                m_MailBoxMain.MailBox.TxReadMail(m_MailInfo.m_stid);
            }
            m_BtnDelete.isEnabled = true;
        }
    }

    private void HandleSenderType()
    {
        MailSenderType sender = m_MailBoxMain.MailBox.GetOfficialSenderType(m_MailInfo.m_sender);
        // An official sender whose title differs from the player-mail title is treated as a ZalvaVio
        // notice, so it gets the link button instead of reply.
        if (sender == MailSenderType.EVRELIX && !m_MailInfo.m_sTitle.Equals(m_MailBoxMain.MailBox.StrPlayerTitle))
        {
            sender = MailSenderType.ZalvaVio;
        }
        
        // Only EVRELIX mail that passed the title check above gets the reply button. Reply is
        // enabled only when the player's Level is above zero.
        if (sender == MailSenderType.EVRELIX)
        {
            if (m_bIOS)
            {
                m_v2BtnDeletePos.x = 221;
                m_BtnDelete.transform.localPosition = m_v2BtnDeletePos;
            }
            NGUITools.SetActive(m_BtnReply.gameObject, true);
            NGUITools.SetActive(m_BtnLink.gameObject, false);
            m_BtnReply.isEnabled = Lobby.BasicInfo.Level > 0;
        }
        else
        {
            if (m_bIOS)
            {
                m_v2BtnDeletePos.x = 90;
                m_BtnDelete.transform.localPosition = m_v2BtnDeletePos;
            }
            NGUITools.SetActive(m_BtnReply.gameObject, false);
            NGUITools.SetActive(m_BtnLink.gameObject, true);
            // The link button stays visible but is disabled when the mail carries no link.
            if (string.IsNullOrEmpty(m_MailInfo.m_sLink))
            {
                m_BtnLink.isEnabled = false;
            }
            else
            {
                m_BtnLink.isEnabled = true;
            }
        }
    }
    private void OnDestroy()
    {
        UnBindInfo();
    }

    private void OnBtnDeleteClick()
    {
        // Delete is disabled while the confirm box is open. Cancel enables it again, while OK
        // leaves it disabled and sends the delete request.
        m_BtnDelete.isEnabled = false;
        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(170007), OnBtnOk_Delete, OnBtnCancel_Delete, MsgBoxType.MsgBoxType_OkCancel);
    }

    private void OnBtnOk_Delete(GameObject go)
    {
        m_MailBoxMain.MailBox.TxDeleteMail(m_MailInfo.m_stid);
    }

    private void OnBtnCancel_Delete(GameObject go)
    {
        m_BtnDelete.isEnabled = true;
    }

    private void OnBtnGetItemClick()
    {
        // The claim button is disabled at once so it cannot be pressed twice. Claiming uses the
        // read request, and UpdateStatus switches the button to the received look when the status
        // turns to read.
        m_MailItem.SetBtnEnabled(false);
        m_MailBoxMain.MailBox.TxReadMail(m_MailInfo.m_stid);
    }
    
    private void OnBtnReplyClick()
    {
        // Switches to the write page first, then fills in this mail's sender as addressee. Init
        // with its default reset also refills the title and clears the content and amount.
        m_MailBoxMain.SwitchPage(MailBoxMain.MailBoxPage.Write);
        m_MailBoxMain.m_WriteMail.Init(m_MailInfo.m_sender);
    }

    private void OnBtnLinkClick()
    {
        Application.OpenURL(m_MailInfo.m_sLink);
    }
}
