/*
 * Shows one mail as a row in the mailbox list: sender, title, a countdown to the mail's deadline,
 * read and attachment icons, and a selection toggle whose changes are passed on to listeners.
 * BindInfo is the entry point. It drops any earlier binding and fills the labels. It computes the
 * deadline from lobby server time, or from the local clock when no lobby exists, and recomputes it
 * on each lobby time event. It then subscribes to the mail's status so the icons follow the read
 * state. UnBindInfo removes both hooks, and it runs again when the object is destroyed.
 */
using System;
using UnityEngine;
using UniRx;
using Utility;

public class UIMailBoxListItem : MonoBehaviour
{
    /// <summary>
    /// Raised with this row as sender and the toggle's new value whenever the toggle's onChange
    /// fires.
    /// </summary>
    public event OnToggleEventHandler OnToggleEvent;
    public delegate void OnToggleEventHandler(object sender, bool value);

    [SerializeField] private UILabel m_txtSender;
    [SerializeField] private UILabel m_txtTitle;
    [SerializeField] private UILabel m_txtDeadline;
    [SerializeField] private UISprite m_spItem;
    [SerializeField] private UISprite m_spRead;
    [SerializeField] private UISprite m_spSelect;
    [SerializeField] private UIToggle m_toggle;

    private MailInfo m_MailInfo;
    public MailInfo Info { get { return m_MailInfo; } }

    /// <summary>
    /// Handle for the status subscription, kept so UnBindInfo can dispose it before the row is
    /// bound to another mail.
    /// </summary>
    private IDisposable m_StatusSubs;


    public void BindInfo(MailInfo Info)
    {
        // Unbinding first stops a reused row from keeping the earlier mail's status subscription
        // and stops a second time handler from being attached.
        UnBindInfo();

        m_MailInfo = Info;

        m_txtSender.text = m_MailInfo.m_sender;
        m_txtTitle.text = m_MailInfo.m_sTitle;

        if (!XMain.isDestroy && XMain.instance != null && XMain.instance.lobby != null)
        {
            UpdateDeadline(XMain.instance.lobby.ServerDateTime);
            // The handler stays attached until UnBindInfo, so the deadline text is redrawn each
            // time the lobby raises this event.
            XMain.instance.lobby.m_FUNDataTime += UpdateDeadline;
        }
        else
        {
            UpdateDeadline(DateTime.Now);
        }

        m_StatusSubs = m_MailInfo.Status.Subscribe(x =>
        {
            UpdateStatus();
        });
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
        if (!XMain.isDestroy && XMain.instance != null && XMain.instance.lobby != null)
        {
            XMain.instance.lobby.m_FUNDataTime -= UpdateDeadline;
        }
    }

    public void SetSelected(bool state, bool notify)
    {
        // Acts only on a real change. instantTween is forced on for the Set call and then
        // restored, so the toggle snaps to its new state instead of animating.
        if (m_toggle.value != state)
        {
            var temp = m_toggle.instantTween;
            m_toggle.instantTween = true;
            m_toggle.Set(state, notify);
            m_toggle.instantTween = temp;
        }
    }

    public void SetSelectable(bool value)
    {
    }

    private void Awake()
    {
        EventDelegate.Add(m_toggle.onChange, OnToggle);
    }

    private void OnToggle()
    {
        if (OnToggleEvent != null)
        {
            OnToggleEvent(this, m_toggle.value);
        }
    }

    /// <summary>
    /// Picks text and colour from the time left before m_deadline. Negative time shows the overdue
    /// text in red. Under one day shows hours in red, or a fixed text when under one hour. Under
    /// two days shows days in red, and anything longer shows days in an orange tint.
    /// </summary>
    private void UpdateDeadline(DateTime serverTime)
    {
        var Delta = m_MailInfo.m_deadline - serverTime;
        if(Delta.TotalDays < 0)
        {
            m_txtDeadline.color = Color.red;
            m_txtDeadline.text = "已逾時";
        }
        else if(Delta.TotalDays < 1)
        {
            m_txtDeadline.color = Color.red;
            if (Delta.TotalHours < 1)
            {
                m_txtDeadline.text = "剩餘1小時內";
            }
            else
            {
                // N0 rounds to a whole number, so 5.6 hours shows as 6 and 23.7 hours as 24.
                m_txtDeadline.text = "剩餘" + Delta.TotalHours.ToString("N0") + "小時";
            }
        }
        else
        {
            if (Delta.TotalDays < 2)
            {
                m_txtDeadline.color = Color.red;
            }
            else 
            {
                m_txtDeadline.color = new Color(232.0f / 255.0f, 125.0f / 255.0f, 60.0f / 255.0f);
            }
            // Rounding applies here as well, so 1.5 days shows as 2 in red and 3.4 days shows as 3
            // in orange.
            m_txtDeadline.text = "剩餘" + Delta.TotalDays.ToString("N0") + "日";
        }

    }

    private void UpdateStatus()
    {
        // Read mail fades the unread marker. The paperclip shows only when m_itemType is positive,
        // using a different sprite for read and unread mail.
        if (m_MailInfo.Status.Value == MailStatus.Read)
        {
            m_spRead.alpha = 0.01f;
            if (m_MailInfo.m_itemType > 0)
            {
                m_spItem.alpha = 1f;
                m_spItem.spriteName = "Icon_Paperclip2";
            }
            else
            {
                m_spItem.alpha = 0.01f;
            }
        }
        else
        {
            m_spRead.alpha = 1f;
            if (m_MailInfo.m_itemType > 0)
            {
                m_spItem.alpha = 1f;
                m_spItem.spriteName = "Icon_Paperclip1";
            }
            else
            {
                m_spItem.alpha = 0.01f;
            }
        }
    }
    private void OnDestroy()
    {
        UnBindInfo();
    }
}
