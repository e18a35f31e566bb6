/*
 * Drives one NGUI message box that stacks requests and displays the last one. Show and TeachShow
 * build a MsgBoxInfo from a message, its callbacks and the one-shot title and alignment in
 * m_ExtraSetting. They push it onto m_AllMsgInfo, or park it in a queue while the lobby loads.
 * SetMessageInfo binds the top entry's text, captions, buttons and callbacks. A button press pops
 * that entry, runs its callback, may record the show-again date, and RefreshMsgBox shows the next
 * entry or hides the box. Timed entries count down once per second through Invoke, and setPanel
 * reference-counts requests to disable the panel.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UniRx;
using Utility;
using System.Text;
using Lobby;

public class UIMsgBox
    : MonoBehaviour
{
    /// <summary>
    /// Title and alignment for the next Show or TeachShow only; both methods reset it to the
    /// default title and centered text when they finish, so a caller sets it immediately before the
    /// call.
    /// </summary>
    public struct ExtraSetting
    {
        public string m_Title;
        public NGUIText.Alignment m_TextAlign;
    }

    [HideInInspector]
    static public ExtraSetting m_ExtraSetting;

    /// <summary>
    /// One stacked request; the m_Duration of a timed entry is lowered by one on each countdown
    /// tick.
    /// </summary>
    public class MsgBoxInfo
    {
        public string m_Title;
        public string m_Message;
        public float m_Duration;
        public MsgBoxType m_Type;
        public OnClickEvent m_OkEvent;
        public OnClickEvent m_CancelEvent;
        public NGUIText.Alignment m_TextAlign;        
    }

    public delegate void OnClickEvent(GameObject Sender);

    /// <summary>
    /// Callbacks of the entry on screen, copied from the top MsgBoxInfo by SetMessageInfo and
    /// cleared after every button press.
    /// </summary>
    private OnClickEvent OnOkBtnClick = null;
    private OnClickEvent OnCancelBtnClick = null;
    /// <summary>
    /// Used as a stack: the last element is the one on screen, and buttons, countdown expiry and
    /// RemoveMessage take entries out of it.
    /// </summary>
    private List<MsgBoxInfo> m_AllMsgInfo = new List<MsgBoxInfo>();

    static private UIMsgBox Current = null;
    /// <summary>
    /// Finds the box under XMain.instance on first use, including inactive objects, and calls Init
    /// once so the button handlers are wired before anything is shown.
    /// </summary>
    static UIMsgBox m_Current
    {
        get
        {
            if( Current == null )
            {
                Current = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
                if( Current != null )
                    Current.Init();
            }
            return Current;
        }
    }

    /// <summary>
    /// Counts outstanding disable requests across all callers.
    /// </summary>
    static int disableCount = 0;
    /// <summary>
    /// Only the first disable (count 0 to 1) and the matching last enable (back to 0) touch the
    /// panel, colliders and PanelMobileVerify. Example: disable, disable, enable leaves the count
    /// at 1 and the box still disabled. Calls that return early because there is no box or no
    /// UIPanel do not change the count.
    /// </summary>
    static public void setPanel(bool a_Enable)
    {
        if( m_Current == null )
            return;

        UIPanel l_panel = m_Current.GetComponent<UIPanel>();
        if( l_panel == null )
            return;

        if (a_Enable)
        {
            disableCount--;
            if( disableCount!=0 )
                return;
        }
        else
        {
            disableCount++;
            if( disableCount!=1 )
                return;
        }

        l_panel.enabled = a_Enable;
        BoxCollider[] l_boxCollider = Current.GetComponentsInChildren<BoxCollider>(true);
        for (int i = 0; i < l_boxCollider.Length; i++)
        {
            l_boxCollider[i].enabled = a_Enable;
        }
        PanelMobileVerify.setPanel(a_Enable);
    }

    public UILabel m_Title;
    public UILabel m_Message;
    public UILabel m_OkBtnCaption;
    public UILabel m_CancelBtnCaption;
    public UILabel m_OnlyOkBtnCaption;
    public UIButton m_OkBtn;
    public UIButton m_OnlyOkBtn;
    public UIButton m_CancelBtn;
    public UIWidget m_BGWidget;
    public UIWidget m_MessageWidget;
    public UISprite m_ShowAgainBtn;
    public AudioClip m_soundWarning;

    /// <summary>
    /// Default title and captions used when a caller sets none.
    /// </summary>
    static protected readonly string m_DefaultTitle = "提示";
    static protected readonly string m_DefaultOkCaption = "確定";
    static protected readonly string m_DefaultCancelCaption = "取消";

    /// <summary>
    /// All three buttons share OnBtnClick, which tells them apart by the sender object.
    /// </summary>
    public void Init()
    {
        UIEventListener.Get(m_OkBtn.gameObject).onClick = OnBtnClick;
        UIEventListener.Get(m_OnlyOkBtn.gameObject).onClick = OnBtnClick;
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnBtnClick;

        UIEventListener.Get(m_ShowAgainBtn.gameObject).onClick = onClickShowAgainBtn;
    }

    /// <summary>
    /// The sprite name doubles as the checkbox state: "btn_show" means checked, and OnBtnClick
    /// reads it to decide whether to record the date.
    /// </summary>
    private void onClickShowAgainBtn(GameObject go)
    {
        if(m_ShowAgainBtn.spriteName.Equals("btn_unshow"))
            m_ShowAgainBtn.spriteName = "btn_show";
        else
            m_ShowAgainBtn.spriteName = "btn_unshow";
    }

    /// <summary>
    /// Clearing Current makes the next m_Current access search for and initialise a box again.
    /// </summary>
    void OnDestroy()
    {
        if( Current != null )
        {
            Destroy(Current);
            Current = null;
        }
    }

    /// <summary>
    /// Works on the first entry with time left, which need not be the one on screen. Each tick
    /// takes one second off. When the time runs out it calls the cancel callback, or else the OK
    /// callback, removes the entry and refreshes. It schedules another tick only if some other
    /// timed entry remains.
    /// </summary>
    void UpdateCountdownMsg()
    {
        Index = m_AllMsgInfo.FindIndex(HasDuration);
        if (Index != -1)
        {
            MsgBoxInfo l_Msg = m_AllMsgInfo[Index];
            l_Msg.m_Duration -= 1.0f;

            if (l_Msg.m_Duration <= 0.0f)
            {
                if (l_Msg.m_CancelEvent != null)
                    l_Msg.m_CancelEvent(m_CancelBtn.gameObject);
                else if( l_Msg.m_OkEvent != null )
                    l_Msg.m_OkEvent(m_OkBtn.gameObject);

                m_AllMsgInfo.RemoveAt(Index);
                RefreshMsgBox();

                if (!IsInvoking("UpdateCountdownMsg") && m_AllMsgInfo.FindIndex(HasDuration) != -1)
                    Invoke("UpdateCountdownMsg", 1.0f);
            }
            else
            {
                // The label is rewritten only when the timed entry is on top. Example: Duration 5
                // and "Closing in %s" become 4 and "Closing in 4" on the first tick, which Show
                // runs at once, so the shown number starts one below Duration.
                if (Index.Equals(m_AllMsgInfo.Count - 1))
                    m_Message.text = l_Msg.m_Message.Replace("%s", ((int)l_Msg.m_Duration).ToString());
                m_AllMsgInfo[Index] = l_Msg;

                Invoke("UpdateCountdownMsg", 1.0f);
            }
        }
    }

    /// <summary>
    /// Binds the top entry to the widgets. The show-again toggle starts hidden and is brought back
    /// only for WebLink and Custom.
    /// </summary>
    static void SetMessageInfo()
    {
        if( m_Current == null )
            return;

        if (Current == null)
            Current = m_Current;

        if (Current.m_AllMsgInfo.Count > 0)
        {
            MsgBoxInfo MessageInfo = Current.m_AllMsgInfo[Current.m_AllMsgInfo.Count - 1];
            Current.m_Title.text = MessageInfo.m_Title;
            Current.OnOkBtnClick = MessageInfo.m_OkEvent;
            Current.OnCancelBtnClick = MessageInfo.m_CancelEvent;

            MsgBoxType l_type = MessageInfo.m_Type;

             //set btn_showAgain Active
             Current.m_ShowAgainBtn.gameObject.SetActive(false);

            // For these types the message can pack extra fields separated by "##": text, OK
            // caption, cancel caption, a lobby value and an optional "noShowAgain". Captions whose
            // part is missing keep their previous text.
            if (l_type == MsgBoxType.MsgBoxType_WebLink || l_type == MsgBoxType.MsgBoxType_Custom || l_type == MsgBoxType.MsgBoxType_Update)
            {
                Current.m_ShowAgainBtn.spriteName = "btn_unshow";
                Current.m_ShowAgainBtn.gameObject.SetActive(l_type != MsgBoxType.MsgBoxType_Update);
                Current.m_Message.alignment = MessageInfo.m_TextAlign;

                if (!string.IsNullOrEmpty(MessageInfo.m_Message))
                {
                    string[] l_strs = MessageInfo.m_Message.Split(new string[] { "##" }, StringSplitOptions.None);
                    if (l_strs.Length > 0)
                        Current.m_Message.text = l_strs[0];

                    if (l_strs.Length > 1)
                        Current.m_OkBtnCaption.text = l_strs[1];

                    if (l_strs.Length > 2)
                        Current.m_CancelBtnCaption.text = l_strs[2];

                    if (l_strs.Length > 3)
                    {
                        if (!XMain.isDestroy)
                        {
                            if (XMain.instance.lobby != null)
                            {
                                // Part four is stored as the lobby's message-box URL for WebLink.
                                // For other types it is stored as an integer case. Example:
                                // "Event##Join##Close##7" on a Custom entry sets m_iMsgBoxCase to
                                // 7, and a non-numeric part is ignored.
                                if (l_type == MsgBoxType.MsgBoxType_WebLink)
                                {
                                    XMain.instance.lobby.m_sMsgBoxUrl = l_strs[3];
                                }
                                else
                                {
                                    int i;
                                    if (int.TryParse(l_strs[3], out i))
                                        XMain.instance.lobby.m_iMsgBoxCase = i;
                                }
                            }
                        }
                    }

                    if (l_strs.Length > 4)
                        if (l_strs[4].Equals("noShowAgain"))
                            Current.m_ShowAgainBtn.gameObject.SetActive(false);
                }
                NGUITools.SetActive(Current.m_OkBtn.gameObject, true);
                NGUITools.SetActive(Current.m_CancelBtn.gameObject, true);
                NGUITools.SetActive(Current.m_OnlyOkBtn.gameObject, false);

                // Removes every Custom entry below the top, so at most one Custom entry remains,
                // and only if it is the one on screen.
                while (true)
                {
                    int l_ix = Current.m_AllMsgInfo.FindIndex(a => a.m_Type == MsgBoxType.MsgBoxType_Custom);

                    if(l_ix == -1 || l_ix ==Current.m_AllMsgInfo.Count-1)
                        break;
                    
                    Current.m_AllMsgInfo.RemoveAt(l_ix);
                }
            }
            else
            {
                Current.m_Message.text = MessageInfo.m_Message;
                Current.m_Message.alignment = MessageInfo.m_TextAlign;

                var l_ss = Current.m_OkBtnCaption;
                // Guest boxes take their OK caption from system message 12355; every other type
                // uses the default caption.
                var l_ss2 = l_type == MsgBoxType.MsgBoxType_Guest ? RentetiaUtility.GetSystemMsg(12355) : m_DefaultOkCaption;

                Current.m_OnlyOkBtnCaption.text = l_ss2;
                l_ss.text = l_ss2;
                
                Current.m_CancelBtnCaption.text = m_DefaultCancelCaption;

                // Ok shows only the single OK button. Duration shows no buttons, so it closes only
                // through the countdown or RemoveMessage. Other types show OK and Cancel.
                NGUITools.SetActive(Current.m_OkBtn.gameObject, l_type != MsgBoxType.MsgBoxType_Ok && l_type != MsgBoxType.MsgBoxType_Duration && l_type != MsgBoxType.MsgBoxType_Update);
                NGUITools.SetActive(Current.m_CancelBtn.gameObject, l_type != MsgBoxType.MsgBoxType_Ok && l_type != MsgBoxType.MsgBoxType_Duration && l_type != MsgBoxType.MsgBoxType_Update);
                NGUITools.SetActive(Current.m_OnlyOkBtn.gameObject, l_type == MsgBoxType.MsgBoxType_Ok || l_type == MsgBoxType.MsgBoxType_Update);

                // Overrides the rule above so a timed box can still be answered with OK or Cancel.
                if (l_type == MsgBoxType.MsgBoxType_DurationOkCancel)
                {
                    NGUITools.SetActive(Current.m_OkBtn.gameObject, true);
                    NGUITools.SetActive(Current.m_CancelBtn.gameObject, true);
                    NGUITools.SetActive(Current.m_OnlyOkBtn.gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// Pops the top entry before running its callback. Any entry the callback pushes is then shown
    /// by the RefreshMsgBox at the end, which rebinds the handlers after they are cleared.
    /// </summary>
    void OnBtnClick(GameObject Sender)
    {
        if (m_AllMsgInfo.Count <= 0)
            return;

        MsgBoxInfo MessageInfo = m_AllMsgInfo[m_AllMsgInfo.Count - 1];
        try
        {
            m_AllMsgInfo.RemoveAt(m_AllMsgInfo.Count - 1);

            if (Sender != null)
            {
                if (Sender.Equals(m_OkBtn.gameObject) || Sender.Equals(m_OnlyOkBtn.gameObject))
                {
                    if (OnOkBtnClick != null)
                        OnOkBtnClick(Sender);
                }
                else
                {
                    if (Sender.Equals(m_CancelBtn.gameObject))
                    {
                        if (OnCancelBtnClick != null)
                            OnCancelBtnClick(Sender);
                    }
                }
            }

            //record showAgainday in PlayerPrefs
             if (!XMain.isDestroy)
             {
                 if (XMain.instance.lobby != null)
                 {
                     // If the show-again toggle is visible and checked, the server date is saved
                     // as yyyyMMdd. Every other stacked entry sharing either callback is then
                     // dropped without being invoked.
                     if (m_ShowAgainBtn.gameObject.activeSelf)
                     {
                         if (m_ShowAgainBtn.spriteName.Equals("btn_show"))
                         {
                             PlayerPrefs.SetString("ShowMeNothingDay", XMain.instance.lobby.ServerDateTime.ToString("yyyyMMdd"));
                             PlayerPrefs.Save();

                             ClearEvent(OnOkBtnClick);
                             ClearEvent(OnCancelBtnClick);
                         }
                     }
                 }
             }

            OnOkBtnClick = null;
            OnCancelBtnClick = null;
            RefreshMsgBox();
        }
        catch (Exception exception)
        {
            // Rethrows with the popped message, URI-escaped, so the failing box can be identified.
            throw new Exception("UIMsgBox.OnBtnClick Exception: " + Uri.EscapeDataString(MessageInfo.m_Message), exception);
        }
    }

    /// <summary>
    /// Shared by UpdateCountdownMsg and RemoveMessage as a scratch index.
    /// </summary>
    int Index;

    private static bool HasDuration(UIMsgBox.MsgBoxInfo a)
    {
        return a.m_Duration > 0.0f;
    }

    /// <summary>
    /// While set, Show and TeachShow queue their requests instead of displaying them.
    /// </summary>
    public static bool loadingLobby = false;
    private static Queue<MsgBoxInfo> queue4LoadingLobby = new Queue<MsgBoxInfo>();
    /// <summary>
    /// Replays queued requests in order through Show, first restoring each entry's title and
    /// alignment into m_ExtraSetting because Show reads them from there. loadingLobby must already
    /// be false, or each replayed Show enqueues the entry again and the loop never ends. Requests
    /// replayed while teaching is active are dropped by Show.
    /// </summary>
    public static void OnLobbyLoaded()
    {
        while (queue4LoadingLobby.Count > 0)
        {
            MsgBoxInfo msgBox = queue4LoadingLobby.Dequeue();
            m_ExtraSetting.m_Title = msgBox.m_Title;
            m_ExtraSetting.m_TextAlign = msgBox.m_TextAlign;
            Show(msgBox.m_Message, msgBox.m_OkEvent, msgBox.m_CancelEvent, msgBox.m_Type, msgBox.m_Duration);
        }
    }

    /// <summary>
    /// Does nothing while a teaching session runs; TeachShow is the same path without that check.
    /// </summary>
    static public void Show(string Message, OnClickEvent Ok = null, OnClickEvent Cancel = null, MsgBoxType Type = MsgBoxType.MsgBoxType_Ok, float Duration = 0.0f)
    {
        if( Utility.TeachMgr.isTeaching() )
        {
            return;
        }

        if (Current == null)
            Current = m_Current;

        if (m_ExtraSetting.m_Title == null)
        {
            m_ExtraSetting.m_Title = m_DefaultTitle;
            m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Center;
        }

        MsgBoxInfo MessageInfo = new MsgBoxInfo();
        MessageInfo.m_Title = m_ExtraSetting.m_Title;
        MessageInfo.m_Message = Message;
        MessageInfo.m_OkEvent = Ok;
        MessageInfo.m_CancelEvent = Cancel;
        MessageInfo.m_Type = Type;
        MessageInfo.m_Duration = Duration;
        MessageInfo.m_TextAlign = m_ExtraSetting.m_TextAlign;

        if (loadingLobby)
        {
            queue4LoadingLobby.Enqueue(MessageInfo);
            return;
        }

        // A message whose text is already stacked is ignored entirely, including its callbacks;
        // only the m_ExtraSetting reset still happens.
        if (Current.m_AllMsgInfo.FindIndex(a => a.m_Message.Equals(MessageInfo.m_Message)) == -1)
        {
            // This message is forced to a single-OK box whose OK callback quits the app.
            if( MessageInfo.m_Message.Equals("System Message Is Not Loaded") )
            {
                MessageInfo.m_OkEvent = null;
                MessageInfo.m_Type = MsgBoxType.MsgBoxType_Ok;
                MessageInfo.m_OkEvent = XMain.instance.doAppQuit;
            } 

            Current.m_AllMsgInfo.Add(MessageInfo);

            // The box is activated, and the warning sound played in game, only for the first
            // entry; later entries just replace the visible content.
            if (Current.m_AllMsgInfo.Count == 1)
            {
                NGUITools.SetActive(Current.gameObject, true);
                if (XMain.instance.isInGame())
                {
                    SoundPlayer.PlaySound(Current.m_soundWarning, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                }
            }

            SetMessageInfo();

            // The countdown starts only when the text has a "%s" slot and no tick is already
            // pending.
            if (MessageInfo.m_Duration > 0.0f)
            {
                if (MessageInfo.m_Message.Contains("%s") && !Current.IsInvoking("UpdateCountdownMsg"))
                    Current.UpdateCountdownMsg();
            }
        }

        m_ExtraSetting.m_Title = m_DefaultTitle;
        m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Center;
    }

    static public void TeachShow(string Message, OnClickEvent Ok = null, OnClickEvent Cancel = null, MsgBoxType Type = MsgBoxType.MsgBoxType_Ok, float Duration = 0.0f)
    {
        if (Current == null)
            Current = m_Current;

        if (m_ExtraSetting.m_Title == null)
        {
            m_ExtraSetting.m_Title = m_DefaultTitle;
            m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Center;
        }

        MsgBoxInfo MessageInfo = new MsgBoxInfo();
        MessageInfo.m_Title = m_ExtraSetting.m_Title;
        MessageInfo.m_Message = Message;
        MessageInfo.m_OkEvent = Ok;
        MessageInfo.m_CancelEvent = Cancel;
        MessageInfo.m_Type = Type;
        MessageInfo.m_Duration = Duration;
        MessageInfo.m_TextAlign = m_ExtraSetting.m_TextAlign;

        if (loadingLobby)
        {
            queue4LoadingLobby.Enqueue(MessageInfo);
            return;
        }

        if (Current.m_AllMsgInfo.FindIndex(a => a.m_Message.Equals(MessageInfo.m_Message)) == -1)
        {
            if (MessageInfo.m_Message.Equals("System Message Is Not Loaded"))
            {
                MessageInfo.m_OkEvent = null;
                MessageInfo.m_Type = MsgBoxType.MsgBoxType_Ok;
                MessageInfo.m_OkEvent = XMain.instance.doAppQuit;
            }
          
            Current.m_AllMsgInfo.Add(MessageInfo);

            if (Current.m_AllMsgInfo.Count == 1)
            {
                NGUITools.SetActive(Current.gameObject, true);
                if (XMain.instance.isInGame())
                {
                    var source = SoundPlayer.PlaySound(Current.m_soundWarning, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                }
            }

            SetMessageInfo();

            if (MessageInfo.m_Duration > 0.0f)
            {
                if (MessageInfo.m_Message.Contains("%s") && !Current.IsInvoking("UpdateCountdownMsg"))
                    Current.UpdateCountdownMsg();
            }
        }

        m_ExtraSetting.m_Title = m_DefaultTitle;
        m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Center;
    }

    /// <summary>
    /// Finds the first entry with the same text, runs its cancel callback (never its OK one),
    /// removes it and refreshes. It does nothing if no box has been loaded yet.
    /// </summary>
    static public void RemoveMessage(string Msg)
    {
        if (Current == null)
            return;

        Current.Index = Current.m_AllMsgInfo.FindIndex(a => a.m_Message.Equals(Msg));
        if (Current.Index != -1)
        {
            var info = Current.m_AllMsgInfo[Current.Index];
            if (info.m_CancelEvent != null)
                info.m_CancelEvent(Current.m_CancelBtn.gameObject);
            Current.m_AllMsgInfo.RemoveAt(Current.Index);
            Current.RefreshMsgBox();
        }
    }

    /// <summary>
    /// Does not load the box, so it reports false until the box has been found.
    /// </summary>
    static public bool IsShow()
    {
        if (Current != null)
            if (Current.gameObject.activeSelf)
                return true;

        return false;
    }

    /// <summary>
    /// Drops every stacked entry without running callbacks and hides the box.
    /// </summary>
    static public void ClearMsgBox()
    {
        if (m_Current == null )
            return;

        if (Current == null)
            Current = m_Current;

        Current.m_AllMsgInfo.Clear();

        NGUITools.SetActive(Current.gameObject, false);
    }

    /// <summary>
    /// Walks backward so RemoveAt does not shift entries not yet visited. An entry is removed when
    /// its OK or cancel delegate equals a_event, and its callbacks are not run. A null a_event
    /// matches nothing.
    /// </summary>
    static public void ClearEvent(OnClickEvent a_event)
    {
        if (Current == null)
            return;
        
        for (int i = Current.m_AllMsgInfo.Count - 1; i >= 0; i--)
        {
            MsgBoxInfo l_msg = Current.m_AllMsgInfo[i];

            if (l_msg.m_OkEvent != null)
            {
                if (l_msg.m_OkEvent.Equals(a_event))
                {
                    Current.m_AllMsgInfo.RemoveAt(i);
                    continue;
                }
            }
            if (l_msg.m_CancelEvent != null)
            {
                if (l_msg.m_CancelEvent.Equals(a_event))
                {
                    Current.m_AllMsgInfo.RemoveAt(i);
                    continue;
                }
            }
        }
        Current.RefreshMsgBox();
    }

    /// <summary>
    /// Hides the box once the stack is empty; otherwise it redisplays the new top entry.
    /// </summary>
    public void RefreshMsgBox()
    {
        if (m_AllMsgInfo.Count == 0)
        {
            NGUITools.SetActive(gameObject, false);
        }
        else
        {
            SetMessageInfo();
        }
    }

    /// <summary>
    /// Builds one line per frame in the form "method at file path line".
    /// </summary>
    private string GetStacktrace(StackTrace stacktrace)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < stacktrace.FrameCount; ++i)
        {
            StackFrame frame = stacktrace.GetFrame(i);
            sb.Append(frame.GetMethod()).Append(" at file ").Append(frame.GetFileName()).Append(" ").Append(frame.GetFileLineNumber()).Append("\n");
        }
        return sb.ToString();
    }
}
