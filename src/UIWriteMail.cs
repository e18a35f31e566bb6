/*
 * A form for writing a mail to another player, with an optional amount of money attached. Init
 * fills in the addressee and, unless reset is false, restores the standard player-mail title and
 * clears the content and amount. The input change handlers keep Send enabled only while addressee,
 * title and content all hold text. Sending runs the amount checks in OnBtnSendMailClick, then a
 * confirm box showing amount and fee, then SendMail. SendMail either opens the password input or
 * sends the request, and the mailbox's OnPswSuccess event calls SendMail again.
 */
using System;
using UnityEngine;
using UniRx;


public class UIWriteMail : MonoBehaviour
{
    [SerializeField] private MailBoxMain        m_MailBoxMain;
    [SerializeField] private UIMailFriendList   m_MailFriendList;

    [SerializeField] private UIButton           m_btnFriend;
    [SerializeField] private UIButton           m_btnSendMail;
    [SerializeField] private UIButton           m_btnHelp;
    [SerializeField] private UIInput            m_inputAddressee;
    [SerializeField] private UIInput            m_inputTitle;
    [SerializeField] private UIInput            m_inputContent;
    [SerializeField] private UIInput            m_inputItemCount;
    [SerializeField] private GameObject         m_goMask;
    [SerializeField] private GameObject         m_goHelpPage;
    [SerializeField] private GameObject         m_goItem;

    private UIWidget        m_wdInputContent;
    private UIWidget m_wdBtnHelp;
    private long lMoney;
    private int Fee;

    /// <summary>
    /// Grey used as the default text colour for the content and amount inputs while they are empty.
    /// </summary>
    private Color m_defaultColor = new Color(0.69803923f, 0.69803923f, 0.69803923f);

    /// <summary>
    /// True when the addressee, content or amount field holds any text. The title is not checked.
    /// </summary>
    public bool IsEditing
    {
        get
        {
            if (m_inputAddressee.value.Length > 0) return true;
            if (m_inputContent.value.Length > 0) return true;
            if (m_inputItemCount.value.Length > 0) return true;
            return false;
        }
    }

    public void Init(string sAddressee, bool reset = true)
    {
        m_inputAddressee.value = sAddressee;
        // The friend picker calls Init with reset false, so choosing a friend changes only the
        // addressee and keeps the rest of the draft.
        if(reset)
        {
            m_inputTitle.value = m_MailBoxMain.MailBox.StrPlayerTitle;
            m_inputContent.value = string.Empty;
            m_inputItemCount.value = string.Empty;
        }
        // Checks the send button and content colour again against the values just set.
        OnInputValueChanged();
        NGUITools.SetActive(m_MailFriendList.gameObject, false);
    }

    private void Awake()
    {
        m_wdBtnHelp = m_btnHelp.GetComponent<UIWidget>();
        m_wdInputContent = m_inputContent.GetComponent<UIWidget>();

        EventDelegate.Add(m_inputItemCount.onChange, OnInputItemCountChanged);
        EventDelegate.Add(m_inputAddressee.onChange, OnInputValueChanged);
        EventDelegate.Add(m_inputTitle.onChange, OnInputValueChanged);
        EventDelegate.Add(m_inputContent.onChange, OnInputValueChanged);

        EventDelegate.Add(m_btnSendMail.onClick, OnBtnSendMailClick);
        EventDelegate.Add(m_btnFriend.onClick, OnBtnFriendClick);
        EventDelegate.Add(m_btnHelp.onClick, OnBtnHelpClick);

        // Removing first means this SendMail is attached at most once.
        m_MailBoxMain.MailBox.OnPswSuccess -= SendMail;
        m_MailBoxMain.MailBox.OnPswSuccess += SendMail;
    }

    private void OnEnable()
    {
        // On iPhone and the macOS editor the money area is hidden and the content box is made
        // taller. Elsewhere, while the player's Level is below 50, the mask is shown and the help
        // button is drawn above it.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            NGUITools.SetActive(m_goItem, false);
            m_wdInputContent.height = 338;
        }
        else
        {
            m_wdInputContent.height = 228;
            bool isPlez = Lobby.BasicInfo.Level < 50;
            NGUITools.SetActive(m_goMask, isPlez);
            m_wdBtnHelp.depth = isPlez ? 101 : 4;
        }
        NGUITools.SetActive(m_goHelpPage, false);
    }


    private void OnDestroy()
    {
        m_MailBoxMain.MailBox.OnPswSuccess -= SendMail;
    }

    private void OnInputValueChanged()
    {
        if (m_inputAddressee.value.Length > 0 && m_inputTitle.value.Length > 0 && m_inputContent.value.Length > 0)
        {
            m_btnSendMail.isEnabled = true;
        }
        else
        {
            m_btnSendMail.isEnabled = false;
        }
        if(!string.IsNullOrEmpty(m_inputContent.value))
        {
            m_inputContent.defaultColor = Color.white;
        }
        else
        {
            m_inputContent.defaultColor = m_defaultColor;
        }
    }

    void OnInputItemCountChanged()
    {
        if (!string.IsNullOrEmpty(m_inputItemCount.value))
        {
            long iItem = 0;
            long.TryParse(m_inputItemCount.value, out iItem);
            // Rewriting a positive value normalizes it, so 007 becomes 7. Zero, negative or
            // unparseable text stays as typed.
            if (iItem > 0) { m_inputItemCount.value = iItem.ToString(); }
            m_inputItemCount.defaultColor = Color.white;
        }
        else
        {
            m_inputItemCount.defaultColor = m_defaultColor;
        }
    }

    private void SendMail()
    {
        int iItem = 0;
        bool isItem = int.TryParse(m_inputItemCount.value, out iItem);

        // The password is asked for only when money is attached and m_PasswordType is not 99.
        // Otherwise the request is sent at once, with the loading indicator shown.
        if (iItem > 0 && MailBoxMgr.m_PasswordType != 99)
        {
            m_MailBoxMain.MailBox.OpenInputPsw();
        }
        else
        {
            XMain.instance.ShowLoading(null);
            m_MailBoxMain.MailBox.TxSendMail(m_inputAddressee.value, m_inputTitle.value, m_inputContent.value, 1, iItem);
        }
    }

    public void OnBtnHelpClick()
    {
        NGUITools.SetActive(m_goHelpPage, true);
    }

    public void OnBtnHelpCloseClick()
    {
        NGUITools.SetActive(m_goHelpPage, false);
    }

    public void OnBtnSendMailClick()
    {
        // Sending to yourself is refused before any amount checks.
        if(m_inputAddressee.value.Equals(Lobby.BasicInfo.playerName))
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(170003), null, null, MsgBoxType.MsgBoxType_Ok);
            return;
        }

        string sMoney = m_inputItemCount.value;
        lMoney = 0;
        Fee = 0;
        // An empty or unparseable amount leaves lMoney at 0 and skips these checks. Otherwise the
        // amount is rejected if it is above the int maximum, at least Money plus 30000, or below
        // 10000. Each rejection clears the field and shows a message.
        if (long.TryParse(sMoney, out lMoney) && lMoney != 0)
        {
            if(sMoney.Substring(0, 1) == "0")
            {
                sMoney = sMoney.Substring(1);
                long.TryParse(sMoney, out lMoney);
            }

            if (lMoney > 2147483647)
            {
                m_inputItemCount.value = string.Empty;
                UIMsgBox.Show("超過上限!", null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            if (lMoney >= (Lobby.BasicInfo.Money + 30000))
            {
                m_inputItemCount.value = string.Empty;
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(288), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            if (lMoney < 10000)
            {
                m_inputItemCount.value = string.Empty;
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(170009), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            // The fee is 2% rounded. For example, 50000 gives a fee of 1000, and the check below
            // then requires Money minus 51000 to stay above 30000, so Money must exceed 81000.
            Fee = Mathf.RoundToInt(lMoney * 0.02f);

            if ((Lobby.BasicInfo.Money - (lMoney + Fee)) <= 30000)
            {
                m_inputItemCount.value = string.Empty;
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(288), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }
        }

        // Any amount that passed the checks goes through a confirm box showing addressee, amount
        // and fee. A zero amount sends directly.
        if (lMoney > 0)
        {
            string msg = string.Format(Utility.RentetiaUtility.GetSystemMsg(170005), m_inputAddressee.value, lMoney.ToString(), Fee.ToString());
            UIMsgBox.Show(msg, OnBtnOK_SendMail, null, MsgBoxType.MsgBoxType_OkCancel);
        }
        else
        {
            SendMail();
        }   
    }

    private void OnBtnFriendClick()
    {
        m_MailFriendList.Open();
    }

    private void OnBtnOK_SendMail(GameObject go)
    {
        SendMail();
    }
}
