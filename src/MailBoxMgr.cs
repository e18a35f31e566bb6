/*
 * Keeps a client-side copy of the mailbox in step with the server. Each Tx method sends a request
 * whose first three bytes are 0, 170 and a sub number. RxMailBox reads the sub number of each
 * reply and passes it to a matching Rx handler. The handlers update m_AllMails, the unread counter
 * and the official sender list, then raise the matching Subject. Start requests the mail as soon
 * as service 60903 is connected. The password flow runs from sub 100 replies, through OpenInputPsw
 * and the OK handler, to TxCheckPsw, and on success to OnPswSuccess.
 */
using System.Collections.Generic;
using UniRx;
using System;
using Utility;
using UnityEngine;

public class MailBoxMgr : MonoBehaviour
{
    public readonly string StrPlayerTitle = "【玩家信件】";                 //※玩家信為不變的【xxx】
    public ReactiveCollection<MailInfo> m_AllMails = new ReactiveCollection<MailInfo>();
    /// <summary>
    /// Static, so the value is shared by every instance and persists after this component is gone.
    /// OpenInputPsw only prompts for 13 or 14. Any other value, including the initial 0 and 99,
    /// shows the not-set message.
    /// </summary>
    public static int m_PasswordType = 0;
    public List<OfficialSender> m_AllOfficialSenders = new List<OfficialSender>();
    public Subject<bool> OnGetOfficialNamesEvent = new Subject<bool>();
    public Subject<bool> OnSendMailEvent = new Subject<bool>();
    public Subject<bool> OnDelAllReadEvent = new Subject<bool>();
    public event Action OnPswSuccess;
    /// <summary>
    /// Adjusted step by step by the Rx handlers rather than recounted, so every change to a mail's
    /// status or to list membership has to adjust it as well.
    /// </summary>
    ReactiveProperty<int> m_UnReadCount = new ReactiveProperty<int>(0);
    public IReadOnlyReactiveProperty<int> UnReadCount { get { return m_UnReadCount; } }

    public MailSenderType GetOfficialSenderType(string senderName)
    {
        // Exact-name match that returns the type of the first matching entry, or None when the
        // name is unknown.
        int index = m_AllOfficialSenders.FindIndex(x => x.Name == senderName);
        if (index != -1)
            return m_AllOfficialSenders[index].Type;
        return MailSenderType.None;
    }

    public void SortMail()
    {
        // Unread mail sorts before read mail, then by earlier deadline. For example, an unread
        // mail due on day 5 comes before a read mail due on day 1. Two mails in the same state
        // with equal deadlines compare as 0.
        m_AllMails.Sort((MailInfo x, MailInfo y) =>
        {
            bool bStatusUnRead_x = x.Status.Value == MailStatus.UnRead;
            bool bStatusUnRead_y = y.Status.Value == MailStatus.UnRead;
            if (bStatusUnRead_x != bStatusUnRead_y)
                return bStatusUnRead_x ? -1 : 1;
            return x.m_deadline.CompareTo(y.m_deadline);
        });
    }

    public void OpenInputPsw()
    {
        if (m_PasswordType == 13)
        {
            UIInputMsgBox.Show("請輸入交易密碼", OnClickOk_InputPsw, null, UIInput.Validation.None, 50, UIInput.InputType.Password);
        }
        else if (m_PasswordType == 14)
        {
            UIInputMsgBox.Show("請輸入寶物密碼", OnClickOk_InputPsw, null, UIInput.Validation.None, 50, UIInput.InputType.Password);
        }
        else
        {
            UIMsgBox.Show("尚未設定密碼");
        }
    }

    private void Start()
    {
        if (XMain.isDestroy)
            return;

        // If the service is already up, the mail is requested now. Otherwise the request waits for
        // the connected event.
        if (XMain.instance.IsMultiServiceConnected(60903))
        {
            TxGetMail();
        }
        else
        {
            // Removing the handler before adding it keeps it registered only once, even if this
            // runs again.
            XMain.instance.MultiServiceConnectedEvent -= OnMultiServiceConnected;
            XMain.instance.MultiServiceConnectedEvent += OnMultiServiceConnected;
        }
    }

    void OnMultiServiceConnected(int serviceId)
    {
        if (XMain.isDestroy)
            return;
        if (serviceId == 60903)
        {
            // A one-shot handler, so later connect events for this service do not re-request the
            // mail.
            XMain.instance.MultiServiceConnectedEvent -= OnMultiServiceConnected;
            TxGetMail();
        }
    }

    private void OnDestroy()
    {
        if (XMain.isDestroy)
            return;

        XMain.instance.MultiServiceConnectedEvent -= OnMultiServiceConnected;
    }

    void OnClickOk_InputPsw(UnityEngine.GameObject go, string InputValue)
    {
        if (string.IsNullOrEmpty(InputValue))
        {
            UIMsgBox.Show("密碼不能是空白");
            return;
        }
        // The loading indicator stays up until a sub 100 reply closes it in RxHandlePsw.
        XMain.instance.ShowLoading();
        TxCheckPsw(InputValue);
    }

    #region Receive

    /// <summary>
    /// Bytes 0 and 1 are skipped and byte 2 is the sub number, which matches the third header byte
    /// written by the Tx methods. Unknown sub numbers are ignored and the method still returns
    /// true.
    /// </summary>
    public bool RxMailBox(ref byte[] Data)
    {
        ByteArray bt = new ByteArray(Data);
        bt.position = 2;

        int subNo = bt.readUnsignedByte();

        switch (subNo)
        {
            case 1: RxGetMail(bt); break;
            case 2: RxReadMail(bt); break;
            case 3: RxDeleteMail(bt); break;
            case 4: RxSendMail(bt); break;
            case 6: RxDeleteAllRead(bt); break;
            case 100: RxHandlePsw(bt); break;
            case 101: RxGetOfficialNames(bt); break;
            default: break;
        }

        return true;
    }

    /// <summary>
    /// Fields are read in wire order: id, sender, deadline as a Windows file time (converted to
    /// local time), title, info, link, a 2-byte item type, a 4-byte count and a status byte. Any
    /// status byte other than UnRead counts as Read.
    /// </summary>
    void RxGetMail(ByteArray bt)
    {
        MailInfo mail = new MailInfo();
        mail.m_stid = bt.readLong();
        mail.m_sender = bt.readStringIncludeLength(2);
        mail.m_deadline = DateTime.FromFileTime(bt.readLong());
        mail.m_sTitle = bt.readStringIncludeLength(2);
        mail.m_sInfo = bt.readStringIncludeLength(2);
        mail.m_sLink = bt.readStringIncludeLength(2);
        mail.m_itemType = bt.readInt(2);
        mail.m_itemCount = bt.readInt(4);
        mail.Status.Value = (bt.readUnsignedByte() == (uint)MailStatus.UnRead) ? MailStatus.UnRead : MailStatus.Read;
        // A mail whose id is already held replaces the stored one at the same position. A new id
        // is inserted at the front, so the order holds only after SortMail is called.
        int index = m_AllMails.FindIndex(0, (MailInfo a) => { return a.m_stid == mail.m_stid; });
        if (index != -1)
        {
            // The counter changes only on a status transition. For example, a stored UnRead mail
            // replaced by a Read copy lowers the count by 1.
            if (m_AllMails[index].Status.Value != mail.Status.Value)
            {
                if (mail.Status.Value == MailStatus.Read)
                    m_UnReadCount.Value--;
                else
                    m_UnReadCount.Value++;
            }
            m_AllMails[index] = mail;
        }
        else
        {
            if (mail.Status.Value == MailStatus.UnRead)
                m_UnReadCount.Value++;
            m_AllMails.Insert(0, mail);
        }
    }

    void RxReadMail(ByteArray bt)
    {
        long stid = bt.readLong();
        MailStatus status = (bt.readUnsignedByte() == (uint)MailStatus.UnRead ? MailStatus.UnRead : MailStatus.Read);
        string errMsg = bt.readStringIncludeLength(2);

        int index = m_AllMails.FindIndex((MailInfo a) => { return a.m_stid == stid; });
        if(index != -1)
        {
            if(m_AllMails[index].Status.Value != status)
            {
                if (status == MailStatus.Read)
                    m_UnReadCount.Value--;
                else
                    m_UnReadCount.Value++;
            }
            // Sets the status on the existing object instead of replacing it, so anything watching
            // that mail's Status sees the change.
            m_AllMails[index].Status.Value = status;
        }

        // The error text is shown even when no mail with that id is held.
        if (!String.IsNullOrEmpty(errMsg))
            UIMsgBox.Show(errMsg);
    }

    void RxDeleteMail(ByteArray bt)
    {
        long stid = bt.readLong();

        int index = m_AllMails.FindIndex((MailInfo a) => { return a.m_stid == stid; });
        if (index != -1)
        {
            // Removing an unread mail must also lower the counter to keep it in step.
            if(m_AllMails[index].Status.Value == MailStatus.UnRead)
                m_UnReadCount.Value--;
            m_AllMails.RemoveAt(index);
        }
    }

    void RxSendMail(ByteArray bt)
    {
        bool bSucess = (bt.readUnsignedByte() == 1);
        string errMsg = bt.readStringIncludeLength(2);

        if (!String.IsNullOrEmpty(errMsg))
            UIMsgBox.Show(errMsg);

        OnSendMailEvent.OnNext(bSucess);
    }

    void RxDeleteAllRead(ByteArray bt)
    {
        bool bSucess = (bt.readUnsignedByte() == 1);
        string errMsg = bt.readStringIncludeLength(2);

        if(bSucess)
        {
            // The index moves on only when nothing was removed, because RemoveAt shifts the next
            // mail into slot i. For [Read, Read, UnRead], the loop removes at 0 twice, then sees
            // UnRead at 0 and stops at i = 1. The unread count is untouched because only Read
            // mails go.
            for(int i = 0; i < m_AllMails.Count; )
            {
                if (m_AllMails[i].Status.Value == MailStatus.Read)
                    m_AllMails.RemoveAt(i);
                else
                    i++;
            }
        }

        if (!String.IsNullOrEmpty(errMsg))
            UIMsgBox.Show(errMsg);

        OnDelAllReadEvent.OnNext(bSucess);
    }

    void RxHandlePsw(ByteArray bt)
    {
        string errMsg = string.Empty;
        // The first byte selects the reply kind. 0 carries an on-demand flag and the password
        // type. 1 shows system message 529 plus any server text. 2 marks the password as entered
        // and raises OnPswSuccess.
        switch (bt.readUnsignedByte())
        {
            case 0:
                bool bCheckOndemand = (bt.readUnsignedByte() == 1);
                m_PasswordType = bt.readUnsignedByte();
                // The loading indicator is closed before the prompt opens. If the flag is off, the
                // type is only stored.
                if (bCheckOndemand)
                {
                    XMain.instance.DestroyLoading();
                    OpenInputPsw();
                }
                break;
            case 1:
                XMain.instance.DestroyLoading();
                UIMsgBox.Show( Utility.RentetiaUtility.GetSystemMsg(529));
                errMsg = bt.readStringIncludeLength(2);
                break;
            case 2:
                XMain.instance.DestroyLoading();
                m_PasswordType = 99;//設定為99,代表已經輸入過寶物密碼無須再詢問了
                errMsg = bt.readStringIncludeLength(2);
                if (OnPswSuccess != null)
                    OnPswSuccess();
                break;
            default:
                break;
        }
        if (!String.IsNullOrEmpty(errMsg))
            UIMsgBox.Show(errMsg);
    }

    void RxGetOfficialNames(ByteArray bt)
    {
        // The list is rebuilt from scratch and read until the buffer is exhausted. Each entry is a
        // type byte followed by a length-prefixed name.
        m_AllOfficialSenders.Clear();
        while (bt.available > 0)
        {
            OfficialSender sender = new OfficialSender();
            int serderType = bt.readUnsignedByte();
            if(serderType == 1)
            {
                sender.Type = MailSenderType.ZalvaVio;
            }
            else if (serderType == 2)
            {
                sender.Type = MailSenderType.EVRELIX;
            }
            else
            {
                sender.Type = MailSenderType.None;
            }
            sender.Name = bt.readStringIncludeLength(2);
            // If a name repeats within one reply, the later entry overwrites the earlier one in
            // place.
            int index = m_AllOfficialSenders.FindIndex(x => x.Name == sender.Name);
            if (index != -1)
                m_AllOfficialSenders[index] = sender;
            else
                m_AllOfficialSenders.Add(sender);
        }

        // Raised with true after every reply, even when no entries were read.
        OnGetOfficialNamesEvent.OnNext(true);
    }
    #endregion

    #region Send
    public void TxGetMail()
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 1 });
        bool ret = XMain.instance.send(bytes.ToArray());
    }

    public void TxReadMail(long stid)
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 2 });
        bytes.AddRange(A.NetUtil.long_to_bytes(stid));
        bool ret = XMain.instance.send(bytes.ToArray());
    }

    public void TxDeleteMail(long stid)
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 3 });
        bytes.AddRange(A.NetUtil.long_to_bytes(stid));
        bool ret = XMain.instance.send(bytes.ToArray());
    }

    /// <summary>
    /// Each string is written as its byte length followed by its bytes, then the item type and the
    /// number.
    /// </summary>
    public void TxSendMail(string sender, string title, string content, int itemType, int number)
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 4 });
        byte[] senderBts = A.NetUtil.string_to_bytes(sender);
        bytes.AddRange(A.NetUtil.int_to_bytes(senderBts.Length));
        bytes.AddRange(senderBts);
        byte[] titleBts = A.NetUtil.string_to_bytes(title);
        bytes.AddRange(A.NetUtil.int_to_bytes(titleBts.Length));
        bytes.AddRange(titleBts);
        byte[] contentBts = A.NetUtil.string_to_bytes(content);
        bytes.AddRange(A.NetUtil.int_to_bytes(contentBts.Length));
        bytes.AddRange(contentBts);
        bytes.AddRange(A.NetUtil.int_to_bytes(itemType));
        bytes.AddRange(A.NetUtil.double_to_bytes(number));
        bool ret = XMain.instance.send(bytes.ToArray());
    }

    public void TxDeleteAllRead()
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 6 });
        bool ret = XMain.instance.send(bytes.ToArray());
    }

    public void TxCheckPsw(string sPsw)
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 100 });
        byte[] Psw = A.NetUtil.string_to_bytes(sPsw);
        // The password uses the same length-then-bytes layout as the strings in TxSendMail.
        bytes.AddRange(A.NetUtil.int_to_bytes(Psw.Length));
        bytes.AddRange(Psw);
        bool ret = XMain.instance.send(bytes.ToArray());
    }

    public void TxGetOfficialNames()
    {
        List<byte> bytes = new List<byte>();
        bytes.AddRange(new byte[] { 0, 170, 101 });
        bool ret = XMain.instance.send(bytes.ToArray());
    }
    #endregion
}
