/*
 * Runs a lobby chat panel built on NGUI. It wires the panel's buttons and inputs, switches between
 * channel, whisper and world modes, and builds and sends chat packets for typed text, numbered
 * stickers, custom stickers and custom sounds. Incoming ChatPacket data is split by WrapText into
 * width-limited ChatMessage lines in m_TempArray. These lines are appended to the full history
 * m_AllChatMsg, and AddMessageToType filters them by the bits of localSetting.chatSetting into
 * m_ChatMsg, which repaintAsk reads by index to fill the SliderPanel rows. UpdateSettingState
 * rebuilds m_ChatMsg from the history, and the StickerMgr singleton holds per-line layout state
 * while rows are painted. Start has to run before messages arrive, because it installs the list
 * callbacks and the sticker template objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Utility;

namespace Lobby
{
    [Obsolete("Deprecated")]
    public class ChatTextMgr : MonoBehaviour, ScrolledPanelDataCenter
    {
        /// <summary>
        /// Selects the submit path and the input colors: Channel and World both go through
        /// OnChannelSubmit and differ only in one header byte, while Whisper goes through
        /// OnWhisperSubmit.
        /// </summary>
        public enum ChatType
        {
            Channel = 0,
            Whisper = 1,
            World = 2,
        }

        public UIWidget m_BG;
        public UILabel m_ChannelName;
        public UIInput m_ChatInput; //發話內容
        public UIInput m_NameInput; //頻道後者指定對象
        public UIButton m_SettingBtn;
        public UIButton m_ChatTypeBtn; //回頻道按鈕
        public UIButton m_EmoticonBtn; //表情按鈕
        public UIButton m_ColorPlateBtn; //文字選色按鈕
        public UIButton m_WhisperNameBtn; //切換密語使用者按鈕
        public UIButton m_WorldTypeBtn; //切換世界頻道
        public UIButton m_RecordSoundBtn; //發送語音對話按鈕

        public ChatColor m_ColorPlatePage; //色版選單
        /// <summary>
        /// The scrolling list of chat rows; init makes this component its data center, so row
        /// content comes from m_ChatMsg through repaintAsk.
        /// </summary>
        public SliderPanel m_List; //對話列表
        public ChatNameMgr m_ChatNameMgr; //名單選單
        [HideInInspector]
        public MainEmoticon m_EmoticonPage; //表情選單
        /// <summary>
        /// Set while the emoticon bundle load is pending so repeated clicks cannot start a second
        /// load; OnEmoticonPageLoaded clears it first, so a failed load still allows a retry.
        /// </summary>
        bool emoticonPageLoading = false;
        public ChatSettingMgr m_ChatSettingMgr; //聊天設定選單

        /// <summary>
        /// Caps m_ChatMsg, the lines currently listed; AddMessageToType trims the oldest visible
        /// lines past this count, and UpdateSettingState stops collecting at it.
        /// </summary>
        public readonly int MaxMessageCount = 200;
        /// <summary>
        /// Lines shown in the list, oldest first; the list row index passed to repaintAsk is an
        /// index into this list.
        /// </summary>
        List<ChatMessage> m_ChatMsg = new List<ChatMessage>();
        /// <summary> [暫存用] 目前這次收進來的訊息，組裝後的筆數 </summary>
        List<ChatMessage> m_TempArray = new List<ChatMessage>();
        /// <summary> [暫存用] 全部的訊息 </summary>
        List<ChatMessage> m_AllChatMsg = new List<ChatMessage>();
        /// <summary>
        /// Color code sent along with channel and world text; ChoiceColor replaces it only when
        /// given a non-empty code, so whisper mode, which passes String.Empty, keeps the last
        /// channel choice.
        /// </summary>
        string m_NowChoiceColor = "f"; //目前選擇色板顏色
        /// <summary>
        /// MinValue makes the first text submit see a very large gap, so the repeat counter starts
        /// from zero.
        /// </summary>
        DateTime m_SubmitTime = DateTime.MinValue; //發送的時間
        /// <summary>
        /// Flood counter for text sent through OnChannelSubmit; once it passes 8 the player is
        /// logged out.
        /// </summary>
        int m_SubmitRepeat = 0; //同時段疊加的次數
        ChatType m_ChatType = ChatType.Channel; //目前的頻道類型
        /// <summary>
        /// These three colors are fixed: SwitchChatType applies them to the inputs depending on the
        /// mode, and the old AddMessage uses the whisper color for whisper text.
        /// </summary>
        UnityEngine.Color m_ChannelMsgColor = new Color(0.5f, 0.8f, 0.98f, 1); //紀錄目前的訊息顏色
        UnityEngine.Color m_WorldMsgColor = new Color(1.0f, 0.65f, 0.0f, 1); //紀錄目前的訊息顏色
        UnityEngine.Color m_WhisperMsgColor = new Color(1.0f, 0.0f, 0.0f, 1); //紀錄目前的訊息顏色

        public UIPanel m_FramePanel;
        public UIPanel m_StickerPanel;
        public TextAsset categoryTxt;
        public TextAsset groupIconsTxt;

        /// <summary>
        /// Makes the world-channel notice box appear only on the first switch to World for the
        /// lifetime of this component.
        /// </summary>
        bool clickWorldChatButtonOnce = false;

        /// <summary>
        /// A value above zero makes the next submit send this sticker number instead of typed text;
        /// both submit paths reset it to 0 after the attempt, whether or not the send succeeded.
        /// </summary>
        public int stickerNumber;

        /// <summary>
        /// Set by WrapText for the packet it just split and read by AddMessage right after; the
        /// second WrapText call inside AddMessage overwrites them once they are no longer needed.
        /// </summary>
        bool bSticker = false;
        bool bCustomSticker = false;
        bool bCustomSound = false;

        /// <summary>
        /// These nine flags come from chatSetting through SetDisplayState; each one decides whether
        /// lines holding stickers, custom stickers or custom sounds are listed for the channel,
        /// whisper or world type.
        /// </summary>
        bool bDisplaySticker = true;
        bool bDisplayStickerWhisper = true;
        bool bDisplayStickerWorld = true;
        bool bDisplayCustomSticker = true;
        bool bDisplayCustomStickerWhisper = true;
        bool bDisplayCustomStickerWorld = true;
        bool bDisplayCustomSoundChannel = true;
        bool bDisplayCustomSoundWhisper = true;
        bool bDisplayCustomSoundWorld = true;

        public string stickerFileName = string.Empty;
        public string stickerURL = string.Empty;
        /// <summary>
        /// Set by WrapText when a whisper packet starts with a Words unit containing "收到" before
        /// any text was collected; it reverses speaker and target and triggers onReceiveWhisper in
        /// AddMessage.
        /// </summary>
        bool isRcvWhisper = false;

        public bool isAutoPlay(ChatType type)
        {
            // Each type reads two bits: the first is the same bit SetDisplayState maps to that
            // type's custom sound flag, and the second is read only when the first is set. Example
            // for Channel: a setting of 0x1800 returns true, while 0x1000 alone returns false
            // because 0x800 is clear. An unknown type returns false.
            int bitWise = XMain.instance.localSetting.chatSetting;
            if (type == ChatType.Channel)
            {
                if ((bitWise & 0x00000800) == 0)
                {
                    return false;
                }
                return (bitWise & 0x00001000) != 0;
            }
            else if (type == ChatType.Whisper)
            {
                if ((bitWise & 0x00080000) == 0)
                {
                    return false;
                }
                return (bitWise & 0x00100000) != 0;
            }
            else if (type == ChatType.World)
            {
                if ((bitWise & 0x08000000) == 0)
                {
                    return false;
                }
                return (bitWise & 0x10000000) != 0;
            }
            return false;
        }

        /// <summary>
        /// Base local position of a row's label; repaintAsk resets to it before shifting
        /// continuation lines right by basePosition.
        /// </summary>
        Vector3 originalLabelPos = new Vector3(0, -2);
        /// <summary>
        /// Maps each list row GameObject to its ChatTextItem so repaintAsk can find the label
        /// without a component search on every repaint.
        /// </summary>
        Dictionary<GameObject, ChatTextItem> chatTextItemMap = new Dictionary<GameObject, ChatTextItem>();
        /// <summary>
        /// Padding measured once, on the first WrapText call, and then reused for every later
        /// packet.
        /// </summary>
        string strSpace4Head = string.Empty;

        void init()
        {
            // Registers this component as the list's data source and hooks its callbacks; if any
            // of the referenced objects is missing, the exception is reported through
            // onErrorPacket instead of stopping Start.
            try
            {
                m_List.m_DataCenter = this;
                m_List.m_BeforeUpdateItem = OnBeforeUpdateItem;
                m_List.m_Panel.onClipMove = OnPanelClipMove;
                m_List.m_UpdateItemFinished = OnListUpdateItemFinished;
                m_List.m_OnInitialized = OnInitialized;
            }
            catch
            {
                XMain.instance.onErrorPacket();
            }
        }

        void OnInitialized()
        {
            // Takes the first ChatTextItem found under each row, including inactive children; rows
            // without one are left out of the map. Dictionary.Add throws if a row is already
            // mapped, so this expects to run once for a set of rows.
            Transform content = m_List.m_Container.transform;
            for (int i = 0; i < content.childCount; ++i)
            {
                GameObject go = content.GetChild(i).gameObject;
                ChatTextItem[] arr = go.GetComponentsInChildren<ChatTextItem>(true);
                if (arr.Length > 0)
                {
                    chatTextItemMap.Add(go, arr[0]);
                }
            }
        }

        void OnBeforeUpdateItem()
        {
            // Lets StickerMgr reset its extra-object bookkeeping before rows are repainted;
            // OnListUpdateItemFinished runs ExcludeSamePos after the pass.
            StickerMgr.Instance.ResetExtraObjInfo();
        }

        void OnPanelClipMove(UIPanel Panel)
        {
            // The sticker and frame panels are separate from the list panel, so their clip offsets
            // and positions are copied from the list on every clip move to keep the overlays on
            // top of their lines while scrolling.
            m_StickerPanel.clipOffset = m_List.m_Panel.clipOffset;
            m_StickerPanel.transform.localPosition = m_List.m_ScrollView.transform.localPosition;
            m_FramePanel.clipOffset = m_List.m_Panel.clipOffset;
            m_FramePanel.transform.localPosition = m_List.m_ScrollView.transform.localPosition;
        }

        void OnListUpdateItemFinished()
        {
            StickerMgr.Instance.ExcludeSamePos();
        }

        void Start()
        {
            init();

            // A click on the panel itself also ends in OnBtnClick; it matches none of the buttons,
            // so it reaches the last branch, which reapplies the current mode's input color.
            UIEventListener.Get(gameObject).onClick = OnBtnClick; //切換窗口開關按鈕(如尚未開啟按鈕忽略)

            if (m_ChatTypeBtn != null)
            {
                UIEventListener.Get(m_ChatTypeBtn.gameObject).onClick = OnBtnClick; //切換對話方式
            }
            if (m_EmoticonBtn != null)
                UIEventListener.Get(m_EmoticonBtn.gameObject).onClick = OnBtnClick; //表情按鈕

            if (m_ColorPlateBtn != null)
                UIEventListener.Get(m_ColorPlateBtn.gameObject).onClick = OnBtnClick; //文字替換顏色按鈕

            if (m_WhisperNameBtn != null)
                UIEventListener.Get(m_WhisperNameBtn.gameObject).onClick = OnBtnClick; //切換密語對象按鈕

            if (m_SettingBtn != null)
                UIEventListener.Get(m_SettingBtn.gameObject).onClick = OnBtnClick; //設置聊天窗口按鈕

            if (m_WorldTypeBtn != null)
                UIEventListener.Get(m_WorldTypeBtn.gameObject).onClick = OnBtnClick; //切換世界頻道

            if (m_RecordSoundBtn != null)
            {
                UIEventListener.Get(m_RecordSoundBtn.gameObject).onClick = RecordSound; //發送語音對話

                // Showing the record button also moves the chat input's right anchor to -390 so
                // the input does not run under the button.
                m_RecordSoundBtn.gameObject.SetActive(true);
                if (m_ChatInput != null)
                {
                    UIWidget imput = m_ChatInput.GetComponent<UIWidget>();
                    imput.rightAnchor.Set(1, -390);
                }
            }

            if (m_ColorPlatePage != null)
                m_ColorPlatePage.MakeAllColorData();

            if (m_NameInput != null)
            {
                // A change in the name input while in Channel or World mode switches the panel to
                // Whisper through OnNameInputChanged; in Whisper mode the change has no effect.
                EventDelegate.Add(m_NameInput.onChange, OnNameInputChanged);
                // The first time the name input gains focus on this device, a warning box is
                // shown; the PlayerPrefs key keeps it from showing again in later sessions.
                UIEventListener.Get(m_NameInput.gameObject).onSelect = (o, b) =>
                {
                    if (b)
                    {
                        if (!PlayerPrefs.HasKey("PrivateChatWarning"))
                        {
                            PlayerPrefs.SetInt("PrivateChatWarning", 1);
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30027), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                        }
                    }
                };
            }

            if (m_ColorPlatePage != null)
                m_ColorPlatePage.ChoiceColor += ChoiceColor; //註冊任一顏色被點選事件

            // Sticker templates come from fixed child positions: children 0, 1 and 2 of the
            // sticker panel and child 0 of the frame panel. They have to be assigned before
            // StickerMgr.init, and reordering those children changes which template is cloned.
            StickerMgr.Instance.cloneObj = m_StickerPanel.transform.GetChild(0).gameObject;
            StickerMgr.Instance.cloneObjCustom = m_StickerPanel.transform.GetChild(1).gameObject;
            StickerMgr.Instance.cloneObjCustomSound = m_StickerPanel.transform.GetChild(2).gameObject;
            StickerMgr.Instance.m_FrameSpritePfb = m_FramePanel.transform.GetChild(0).gameObject;
            StickerMgr.Instance.init(categoryTxt, groupIconsTxt);
            if (m_NameInput != null)
            {
                m_NameInput.defaultColor = new Color(0, 1, 0.424f, 1);
            }
            // Runs after every listener is set up, so the inputs start in channel colors with the
            // stored color code; SetDisplayState then loads the per-type sticker flags from the
            // saved setting.
            SwitchChatType(ChatType.Channel); //設定目前文字選單顏色
            SetDisplayState(XMain.instance.localSetting.chatSetting);
        }

        void OnDestroy()
        {
            if (m_ColorPlatePage != null)
                m_ColorPlatePage.ChoiceColor -= ChoiceColor; //取消註冊任一顏色被點選事件

            // Clears sticker animations held by every history line before the lists are emptied,
            // then cancels any open microphone input created by RecordSound.
            ClearAllMsg();
            chatTextItemMap.Clear();            

            if(XMain.instance.microPhoneInput != null)
            {
                XMain.instance.microPhoneInput.onClickCancel();
            }
        }

        /// <summary> 當文字選單點選時"被"執行的動作 </summary>
        public void ChoiceColor(UnityEngine.Color NewColor, string ColorCode)
        {
            // An empty code leaves m_NowChoiceColor unchanged; the same color is written to the
            // label, its widget, and the input's active and default colors so it holds whether or
            // not the input is focused.
            if (!string.IsNullOrEmpty(ColorCode))
                m_NowChoiceColor = ColorCode;

            m_ChatInput.label.color = NewColor;
            m_ChatInput.activeTextColor = NewColor;
            m_ChatInput.label.GetComponent<UIWidget>().color = NewColor;
            m_ChatInput.defaultColor = NewColor;
        }

        /// <summary> 當表情選單點選時"被"執行的動作 </summary>
        public void ChoiceEmoticon(GameObject Sender)
        {
            // A sender without a UISprite inserts nothing.
            UISprite SenderSprite = Sender.GetComponent<UISprite>();
            if (SenderSprite != null)
            {
                char Token = Convert.ToChar(27); //替代文字Token用
                // The code is ASCII 27 followed by the sprite name, and it is appended only if it
                // fits the character limit, or if the limit is 0. Example: limit 50, current
                // length 45, sprite "a01" gives a 4-character code, and 50 - 45 = 5 >= 4, so it is
                // appended.
                string EmoticonCode = Token + SenderSprite.name; //產生用於填入對話視窗的符號
                //如果對話文字限制等於"0"(不限制)或目前還剩下大於表情文字的數量時
                if (m_ChatInput.characterLimit == 0 || m_ChatInput.characterLimit - m_ChatInput.value.Length >= EmoticonCode.Length)
                    m_ChatInput.value += EmoticonCode; //將表情"ID"插入目前要發話的對話框中
            }
        }

        /// <summary> 當有任一按鈕按下時"被"執行的動作 </summary>
        void OnBtnClick(GameObject Sender)
        {
            // The sender is compared with each button in turn. The panel-toggle branches flip one
            // panel and, only when it opens, close the others, so opening the name list, emoticon
            // page, color plate or settings hides the rest.
            if (Sender.Equals(m_ChatTypeBtn.gameObject))
            {
                // Setting the value can fire the name input's onChange, which switches to Whisper
                // from Channel or World; SwitchChatType runs afterwards, so the final mode is
                // Channel.
                m_NameInput.value = m_NameInput.defaultText; //宣告成非密語輸入
                SwitchChatType(ChatType.Channel); //切換為頻道顏色
                NGUITools.SetActive(m_ChatNameMgr.gameObject, false);
            }
            else if (Sender.Equals(m_WorldTypeBtn.gameObject))
            {
                // As in the channel branch, this value change can trigger the whisper switch, and
                // the SwitchChatType call after it leaves the mode at World.
                m_NameInput.value = "全頻發話";

                SwitchChatType(ChatType.World); //切換為世界頻道顏色
                NGUITools.SetActive(m_ChatNameMgr.gameObject, false);
                if(!clickWorldChatButtonOnce)
                {
                    clickWorldChatButtonOnce = true;
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30030), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                }
            }
            else if (Sender.Equals(m_ColorPlateBtn.gameObject))
            {
                m_ColorPlatePage.gameObject.SetActive(!m_ColorPlatePage.gameObject.activeSelf);
                if (m_ColorPlatePage.gameObject.activeSelf)
                {
                    DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
                    if (m_EmoticonPage != null)
                    {
                        DeactiveObjectCheckState(m_EmoticonPage.gameObject);
                    }
                    DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
                }
            }
            else if (Sender.Equals(m_EmoticonBtn.gameObject))//切換表情顯示狀態
            {
                // A second click while the bundle is still loading is ignored; the page opens when
                // the load callback runs.
                if (emoticonPageLoading)
                {
                    return;
                }
                if (m_EmoticonPage == null)
                {
                    emoticonPageLoading = true;
                    // The page is created from an asset bundle on first use; OnEmoticonPageLoaded
                    // parents and shows it.
                    Public.BundleLoader.Create("UISticker", OnEmoticonPageLoaded);
                }
                else
                {
                    m_EmoticonPage.gameObject.SetActive(!m_EmoticonPage.gameObject.activeSelf);
                    if (m_EmoticonPage.gameObject.activeSelf)
                    {
                        DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
                        DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
                        DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);

                        // Opening the emoticon page also hides the lobby chat controller's channel
                        // list page.
                        DeactiveObjectCheckState(XMain.instance.lobby.m_ChatController.m_ChannelListMgr.m_ChannelListPage);
                    }
                }
            }
            else if (Sender.Equals(m_WhisperNameBtn.gameObject))
            {
                m_ChatNameMgr.gameObject.SetActive(!m_ChatNameMgr.gameObject.activeSelf);
                if (m_ChatNameMgr.gameObject.activeSelf)
                {
                    if (m_EmoticonPage != null)
                    {
                        DeactiveObjectCheckState(m_EmoticonPage.gameObject);
                    }
                    DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
                    DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
                }
            }
            else if (Sender.Equals(m_SettingBtn.gameObject))
            {
                m_ChatSettingMgr.gameObject.SetActive(!m_ChatSettingMgr.gameObject.activeSelf);
                if (m_ChatSettingMgr.gameObject.activeSelf)
                {
                    DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
                    if (m_EmoticonPage != null)
                    {
                        DeactiveObjectCheckState(m_EmoticonPage.gameObject);
                    }

                    DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
                }
            }
            else
            {
                //如果是頻道類型
                if (m_ChatType == ChatType.Channel || m_ChatType == ChatType.World)
                    ChoiceColor(m_ChannelMsgColor, m_NowChoiceColor); //回復文字為發話顏色
                else
                    ChoiceColor(m_WhisperMsgColor, String.Empty); //使用密語文字顏色
            }
        }

        /// <summary>
        /// 表情頁面讀取成功
        /// </summary>
        void OnEmoticonPageLoaded(GameObject go)
        {
            // The loading flag is cleared before any check, so a null result or a rejected object
            // still lets the next click try again.
            emoticonPageLoading = false;

            if (go == null)
            {
                return;
            }

            if (m_EmoticonBtn == null)
            {
                // If the emoticon button is gone or the loaded object lacks
                // ClickOutsideDeactiveObject or MainEmoticon, the object is destroyed and
                // m_EmoticonPage is left null.
                MonoBehaviour.Destroy(go);
                return;
            }

            ClickOutsideDeactiveObject outsideCheck = go.GetComponent<ClickOutsideDeactiveObject>();
            if (outsideCheck == null)
            {
                MonoBehaviour.Destroy(go);
                return;
            }

            m_EmoticonPage = go.GetComponent<MainEmoticon>();
            if (m_EmoticonPage == null)
            {
                MonoBehaviour.Destroy(go);
                return;
            }
            // When the page disables itself it runs DeactiveObjectCheckState; DestroyEmoticonPage
            // removes this handler again.
            m_EmoticonPage.onDisable += DeactiveObjectCheckState;

            // Clicks on the emoticon button and the chat input are excluded from the outside-click
            // area, so picking an emoticon or typing does not close the page.
            outsideCheck.m_SkipRect.Add(m_EmoticonBtn.GetComponent<UIWidget>());

            if (m_ChatInput != null)
                outsideCheck.m_SkipRect.Add(m_ChatInput.GetComponent<UIWidget>());

            outsideCheck.SetRect();
            outsideCheck.m_OutsideEvent += onEmoticonClickOutsideDeactiveObject;

            // Parented to the emoticon button with a fixed offset of (-90, 259) in the button's
            // local space.
            go.transform.parent = m_EmoticonBtn.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0 - 90, 120 + 139, 0);
            go.SetActive(true);

            if (m_ChatNameMgr != null)
            {
                DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
            }
            if (m_ColorPlatePage != null)
            {
                DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
            }
            if (m_ChatSettingMgr != null)
            {
                DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
            }
            //頻道更換面板
            if (XMain.isDestroy == false)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.m_ChatController != null)
                    {
                        if (XMain.instance.lobby.m_ChatController.m_ChannelListMgr != null)
                        {
                            DeactiveObjectCheckState(XMain.instance.lobby.m_ChatController.m_ChannelListMgr.m_ChannelListPage);
                        }
                    }
                }
            }

            // Starts the custom sticker manager only after the page exists, since that manager is
            // reached through the page's sticker group icons.
            StickerMgr.Instance.m_UIStickerGroupIcons.m_UICustomStickerMgr.StartInit();
        }

        void onEmoticonClickOutsideDeactiveObject()
        {
            // Outside clicks close the page only when no message box is open, the custom sticker
            // manager exists, and its select page is closed, so confirm dialogs and the sticker
            // picker can be used without losing the page.
            var outsideCheck = m_EmoticonPage.GetComponent<ClickOutsideDeactiveObject>();
            if (outsideCheck == null)
            {
                return;
            }

            if (UIMsgBox.IsShow())
            {
                return;
            }

            if (UICustomStickerMgr.Instance == null)
            {
                return;
            }

            if (UICustomStickerMgr.Instance.selectPage.activeSelf)
            {
                return;
            }

            m_EmoticonPage.gameObject.SetActive(false);
        }

        /// <summary> 當指定文字輸入框裡的資料被改變時會被調用 </summary>
        void OnNameInputChanged()
        {
            //如果目前的頻道類型切換成非密語
            if (m_ChatType == ChatType.Channel || m_ChatType == ChatType.World)
                SwitchChatType(ChatType.Whisper);
        }

        /// <summary> 切換聊天板使用於那種類型的發話 </summary>
        void SwitchChatType(ChatType NewChatType)
        {
            // Channel and World enable the color plate and reapply the stored color code; Whisper
            // disables the color button, colors the input red with an empty code, so
            // m_NowChoiceColor survives, and closes the color page.
            m_ChatType = NewChatType; //儲存使用頻道類型

            Color ChangeColor = Color.white;
            if (m_ChatType == ChatType.Channel)
            {
                ChangeColor = m_ChannelMsgColor;

                SetButtonState(m_ColorPlateBtn, true);
                ChoiceColor(m_ChannelMsgColor, m_NowChoiceColor); //設定文字選單顏色
            }
            else if (m_ChatType == ChatType.World)
            {
                ChangeColor = m_WorldMsgColor;

                SetButtonState(m_ColorPlateBtn, true);
                ChoiceColor(m_WorldMsgColor, m_NowChoiceColor); //設定文字選單顏色
            }
            else
            {
                SetButtonState(m_ColorPlateBtn, false);

                ChoiceColor(m_WhisperMsgColor, String.Empty); //設定文字選單顏色
                DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
            }

            // The name input takes ChangeColor, which stays white in Whisper mode because only the
            // Channel and World branches set it.
            if (m_NameInput != null)
            {
                m_NameInput.label.color = ChangeColor;
                m_NameInput.activeTextColor = ChangeColor;
                m_NameInput.label.GetComponent<UIWidget>().color = ChangeColor;
                m_NameInput.defaultColor = ChangeColor;
            }
        }

        /// <summary> 當指定文字輸入框被選到時會被調用 ==》但實際上沒用</summary>
        void OnNameInputSelect(GameObject Sender, bool bSelected)
        {
            // Selecting the name input in Channel or World mode runs the channel-button branch of
            // OnBtnClick, which resets the name to its default text and returns to Channel.
            if (bSelected && m_ChatType == ChatType.Channel)
                OnBtnClick(m_ChatTypeBtn.gameObject);
            else if (bSelected && m_ChatType == ChatType.World)
                OnBtnClick(m_ChatTypeBtn.gameObject);
        }

        /// <summary>
        /// Sets the NGUI color state and turns the BoxCollider on or off, so a disabled button is
        /// both grayed and unclickable; the button has to carry a BoxCollider.
        /// </summary>
        void SetButtonState(UIButton Btn, bool bEnabel)
        {
            if (Btn == null)
                return;

            //更改頻道顏色
            Btn.SetState(bEnabel ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true); //按鈕的顏色(代表色/活動色/禁止色)
            Btn.GetComponent<BoxCollider>().enabled = bEnabel; //按鈕是否可點擊
        }

        /// <summary>
        /// Null-safe hide that changes only objects active by themselves; it is also the handler
        /// for the emoticon page's onDisable.
        /// </summary>
        void DeactiveObjectCheckState(GameObject Sender)
        {
            if (Sender == null)
            {
                return;
            }
            if (Sender.activeSelf)
            {
                Sender.SetActive(false);
            }
        }

        /// <summary>
        /// Unhooks both handlers added in OnEmoticonPageLoaded, then destroys the page and releases
        /// it from BundleLoader; clearing the field makes the next emoticon click load it again.
        /// </summary>
        public void DestroyEmoticonPage()
        {
            if (m_EmoticonPage == null)
            {
                return;
            }

            ClickOutsideDeactiveObject outsideCheck = m_EmoticonPage.GetComponent<ClickOutsideDeactiveObject>();
            if (outsideCheck != null)
            {
                outsideCheck.m_OutsideEvent -= onEmoticonClickOutsideDeactiveObject;
            }

            m_EmoticonPage.onDisable -= DeactiveObjectCheckState;
            MonoBehaviour.Destroy(m_EmoticonPage.gameObject);
            Public.BundleLoader.Delete(m_EmoticonPage.gameObject);
            m_EmoticonPage = null;
        }

        /// <summary>
        /// Stores the pending file and URL, then sends through the submit path for the current mode
        /// and returns that path's send result; an unexpected mode returns false and leaves the
        /// pending values set.
        /// </summary>
        public bool customStickerSubmit(string fileName, string url)
        {
            stickerFileName = fileName;
            stickerURL = url;
            if (m_ChatType == ChatType.Channel || m_ChatType == ChatType.World)
            {
                return OnChannelSubmit();
            }
            else if (m_ChatType == ChatType.Whisper)
            {
                return OnWhisperSubmit();
            }
            return false;
        }

        /// <summary>
        /// Entry point for a typed submit; the send result is discarded.
        /// </summary>
        public void OnChatSubmit()
        {
            if (m_ChatType == ChatType.Channel || m_ChatType == ChatType.World)
            {
                OnChannelSubmit();
            }
            else if (m_ChatType == ChatType.Whisper)
            {
                OnWhisperSubmit();
            }
        }

        /// <summary>
        /// Priority is sticker number, then pending custom sticker, then typed text. Every packet
        /// starts with four bytes: 0, 0x11, then 4 for World and 2 for Channel, then a kind byte of
        /// 4 for a sticker number, 6 or 7 for a custom sticker, and 3 for text. Only the text path
        /// checks dirty words and counts repeats.
        /// </summary>
        bool OnChannelSubmit()
        {
            bool bSendSuccess = false;
            byte[] packet = null;
            if (stickerNumber > 0)
            {
                byte[] stickerBuf = A.NetUtil.ToBytes(stickerNumber);
                if(m_ChatType == ChatType.World)
                {
                    packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 0x11, 4, 4 }, stickerBuf });
                } 
                else
                {
                    packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 0x11, 2, 4 }, stickerBuf });
                }
                if (packet != null)
                {
                    bSendSuccess = XMain.instance.send(packet);
                }
                // The sticker number is reset even if send returned false, so a failed sticker is
                // not retried on the next submit.
                stickerNumber = 0;
                return bSendSuccess;
            }
            if (!string.IsNullOrEmpty(stickerFileName))
            {
                // Name and URL are UTF-16 bytes, each preceded by a short length in bytes.
                // Example: "ab" gives 4 bytes and a length field of 4. In this path a "@PlaySound"
                // URL picks kind 7 and is still sent as URL text.
                byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(stickerFileName);
                byte[] nameHead = A.NetUtil.ToShortBytes(nameBytes.Length);

                byte customStickerType = 6;
                if (!string.IsNullOrEmpty(stickerURL))
                { 
                    if (stickerURL.Equals("@PlaySound"))
                    {
                        customStickerType = 7;
                    }
                }
                byte[] urlBytes = System.Text.Encoding.Unicode.GetBytes(stickerURL);
                byte[] urlHead = A.NetUtil.ToShortBytes(urlBytes.Length);

                if (m_ChatType == ChatType.World)
                {
                    packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 0x11, 4, customStickerType}, nameHead, nameBytes, urlHead, urlBytes});
                } 
                else
                {
                    packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 0x11, 2, customStickerType}, nameHead, nameBytes, urlHead, urlBytes});
                }
                if (packet != null)
                {
                    bSendSuccess = XMain.instance.send(packet);
                }
                stickerFileName = string.Empty;
                stickerURL = string.Empty;
                return bSendSuccess;
            }

            string sCheckValue = m_ChatInput.value;
            // StripSymbols is applied until a pass changes nothing, because removing one symbol
            // can join the characters around it into a new one; the loop ends once the string is
            // stable.
            string sStripValue = NGUIText.StripSymbols(sCheckValue);
            while (!sCheckValue.Equals(sStripValue))
            {
                sCheckValue = sStripValue;
                sStripValue = NGUIText.StripSymbols(sStripValue);
            }

            sStripValue = sStripValue.Trim();

            // Text that is empty after stripping and trimming shows a message and returns false,
            // and the input keeps its contents.
            if (string.IsNullOrEmpty(sStripValue))
            {
                UIMsgBox.Show("發話內容不得為空", null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }

            // The input is cleared before the dirty-word check, so rejected text is not left in
            // the box.
            m_ChatInput.value = string.Empty;

            // CheckDirtyWord returns an empty string when nothing matched; otherwise the matched
            // word is quoted in the error box and nothing is sent.
            String DirtyWord = XMain.instance.lobby.m_ChatController.CheckDirtyWord(sStripValue);
            if (!DirtyWord.Equals(string.Empty))
            {
                string errorMsg = RentetiaUtility.GetSystemMsg(128) + " ' " + DirtyWord + " '";
                UIMsgBox.Show(errorMsg, null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }

            //檢查是否同樣時間所發話內容過長
            TimeSpan TimeCastValue = (DateTime.Now - m_SubmitTime).Duration();
            // Gaps under 1.5 s increase the counter, gaps over 5 s reset it, and gaps in between
            // leave it as is; Duration makes the gap positive. Example: the first send resets to
            // 0, and nine more sends each under 1.5 s apart raise it to 9, which passes 8 and logs
            // out.
            if (TimeCastValue.TotalMilliseconds < 1500)
                ++m_SubmitRepeat;//儲存該段時間重複次數
            else if (TimeCastValue.TotalMilliseconds > 5000)
                m_SubmitRepeat = 0;

            //依照頻道模式發送
            byte[] data = System.Text.Encoding.Unicode.GetBytes(sStripValue);
            // The text body is UTF-16 bytes preceded by a short byte length; the header differs
            // between World and Channel only in its third byte.
            byte[] Head = A.NetUtil.ToShortBytes(data.Length);
            if (m_ChatType == ChatType.World)
            {
                packet = A.NetUtil.Concat(new byte[][] { 
                    new byte[]{0, 0x11, 4, 3}, 
                    Head, 
                    data
                });
            } 
            else
            {
                packet = A.NetUtil.Concat(new byte[][] { 
                    new byte[]{0, 0x11, 2, 3}, 
                    Head, 
                    data}
                );
            }

            if (packet != null)
            {
                bSendSuccess = XMain.instance.send(packet); //發送訊息封包
                m_ChatInput.value = string.Empty; //清空發送對話訊息 
            }

            // The time is stored and the limit checked after sending, so the message that crosses
            // the limit still goes out before the logout.
            m_SubmitTime = DateTime.Now;
            if (m_SubmitRepeat > 8)
            {
                string msg = RentetiaUtility.GetSystemMsg(12);
                UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0);
                // Logout receives a new GameObject whose name is "#" followed by the system
                // message text.
                XMain.instance.Logout(new GameObject("#" + msg)); //訊息異常，被踢下線
            }

            // A successful or failed text submit closes the emoticon page and hides the color
            // plate.
            if (m_EmoticonPage != null)
            {
                DeactiveObjectCheckState(m_EmoticonPage.gameObject);
            }
            if (m_ColorPlatePage != null)
            {
                m_ColorPlatePage.gameObject.SetActive(false);
            }

            return bSendSuccess;
        }

        /// <summary>
        /// Requires a non-empty target name that the lobby has not blocked. The packet is 0, 0x11,
        /// 3, then the trimmed name as a short length and UTF-16 bytes, then one kind byte (4, 6 or
        /// 7, or 3) and its payload. There is no dirty-word check or repeat counting on this path.
        /// </summary>
        bool OnWhisperSubmit()
        {
            bool bSendSuccess = false;
            if (String.IsNullOrEmpty(m_NameInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30009), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }
            if (XMain.instance.lobby.IsBlockPlayer(m_NameInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30008), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }
            byte[] data4PlayerName = System.Text.Encoding.Unicode.GetBytes(m_NameInput.value.Trim());
            byte[] Head4PlayerName = A.NetUtil.ToShortBytes(data4PlayerName.Length);

            byte[] packet = null;
            if (stickerNumber > 0)
            {
                byte[] stickerBytes = A.NetUtil.ToBytes(stickerNumber);
                // After the name fields come kind byte 4 and the sticker number bytes; the number
                // is reset whatever send returned.
                packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 0x11, 3 }, Head4PlayerName, data4PlayerName, new byte[] { 4 }, stickerBytes });
                if (packet != null)
                {
                    bSendSuccess = XMain.instance.send(packet); //發送訊息封包
                }
                stickerNumber = 0;
                return bSendSuccess;
            }
            else if (!string.IsNullOrEmpty(stickerFileName))
            {
                byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(stickerFileName);
                byte[] nameHead = A.NetUtil.ToShortBytes(nameBytes.Length);

                byte customStickerType = 6;
                if (!string.IsNullOrEmpty(stickerURL))
                {
                    if (stickerURL.Equals("@PlaySound"))
                    {
                        customStickerType = 7;
                        // Unlike the channel path, the "@PlaySound" marker is cleared, so a custom
                        // sound whisper carries a zero-length URL field.
                        stickerURL = string.Empty;
                    }
                }
                byte[] urlBytes = System.Text.Encoding.Unicode.GetBytes(stickerURL);
                byte[] urlHead = A.NetUtil.ToShortBytes(urlBytes.Length);

                packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 0x11, 3 }, Head4PlayerName, data4PlayerName, new byte[] { customStickerType }, nameHead, nameBytes, urlHead, urlBytes });
                if (packet != null)
                {
                    bSendSuccess = XMain.instance.send(packet); //發送訊息封包
                }
                stickerFileName = string.Empty;
                stickerURL = string.Empty;
                return bSendSuccess;
            }

            // Same repeated stripping and empty check as the channel path; on empty text the
            // message box is shown and the input is left unchanged.
            string sCheckValue = m_ChatInput.value;
            string sStripValue = NGUIText.StripSymbols(sCheckValue);
            while (!sCheckValue.Equals(sStripValue))
            {
                sCheckValue = sStripValue;
                sStripValue = NGUIText.StripSymbols(sStripValue);
            }

            sStripValue = sStripValue.Trim();

            if (string.IsNullOrEmpty(sStripValue))
            {
                UIMsgBox.Show("發話內容不得為空", null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }
            byte[] data = System.Text.Encoding.Unicode.GetBytes(sStripValue);

            byte[] Head = A.NetUtil.ToShortBytes(data.Length);
            packet = A.NetUtil.Concat(new byte[][] {
                new byte[]{0, 0x11, 3}, 
                Head4PlayerName, 
                data4PlayerName, 
                new byte[] { 3 }, 
                Head, 
                data}
            );
            if (packet != null)
            {
                bSendSuccess = XMain.instance.send(packet); //發送訊息封包
            }
            // The input is cleared even if send returned false.
            m_ChatInput.value = string.Empty; //清空發送對話訊息

            if (m_EmoticonPage != null)
            {
                DeactiveObjectCheckState(m_EmoticonPage.gameObject);
            }

            return bSendSuccess;
        }

        /// <summary> 關閉表情選單等(tag選單,密語選單,表情選單等之介面) </summary>
        public void DeactiveAllPage()
        {
            // The emoticon page is checked for null because it may not be loaded yet; the name
            // list, color plate and settings are expected to exist.
            DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
            if (m_EmoticonPage != null)
            {
                DeactiveObjectCheckState(m_EmoticonPage.gameObject);
            }
            DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
            DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
        }

        public void repaintAsk(int Index, GameObject Sender)
        {
            // Indexes outside m_ChatMsg do nothing, so the list can ask for rows that were trimmed
            // away.
            if (Index < 0 || Index >= m_ChatMsg.Count)
            {
                return;
            }
            try
            {
                ChatMessage info = m_ChatMsg[Index];
                // A Sender missing from chatTextItemMap throws, and the empty catch below turns
                // that, like any other failure in this block, into a row left as it was.
                ChatTextItem label = chatTextItemMap[Sender];
                label.transform.localPosition = originalLabelPos;

                // StickerMgr reads these fields while SetHead and SetText lay out stickers and
                // frames for this line, so they are set first and curChatMsg is cleared once the
                // row is painted.
                StickerMgr.Instance.curChatMsg = info;
                StickerMgr.Instance.BasePosX = info.basePosition;

                StickerMgr.Instance.FrameW = info.FrameW;
                StickerMgr.Instance.FrameH = info.FrameH;
                StickerMgr.Instance.SpeakName = info.SpeakName;
                StickerMgr.Instance.IsMessageHead = info.isMessageHead;

                label.SetHead(info);
                label.SetText(info.Message, info.SpeakName);
                // Lines other than the first of a message are shifted right by basePosition, the
                // width up to the speaker's colon measured in WrapText, so wrapped text lines up
                // under the message text. Example: basePosition 60 puts the label at x = 60.
                if (!info.isMessageHead)
                {
                    label.transform.localPosition = new Vector3(originalLabelPos.x + info.basePosition, originalLabelPos.y);
                }

                StickerMgr.Instance.curChatMsg = null;
                info.isLatest = false;
            }
            catch { }
        }

        /// <summary>動畫物件在OB時會呼叫</summary>

        void OnStickerAnimationCreated(UIStickerAnimation sa)
        {
            // Attaches the new animation to the last listed line, so it has to be called right
            // after that line is added; with m_ChatMsg empty this index throws.
            m_ChatMsg[m_ChatMsg.Count - 1].addStickerAnimation(sa);
        }

        /// <summary> 將"色塊"換成對話文字訊息色碼 </summary>
        public string GetColorStr(Color StrColor)
        {
            // Delegates to the color plate, so it needs m_ColorPlatePage to be set.
            return m_ColorPlatePage.GetColorCodeWithBracket(StrColor);
        }

        public void AddMessage(ChatPacket msgs)
        {
            // Each guard returns quietly while the app or lobby chat controller is being torn
            // down.
            if (XMain.isDestroy)
            {
                return;
            }

            if (XMain.instance.lobby == null)
            {
                return;
            }

            if (XMain.instance.lobby.m_ChatController == null)
            {
                return;
            }

            // The first split uses the lobby's special label for the chat list; an empty result,
            // for example a whisper from a blocked player, stops here with nothing stored.
            WrapText(msgs, XMain.instance.lobby.m_ChatController.m_SpecialLb);
            if (m_TempArray.Count == 0)
            {
                return;
            }

            //字串結果記下"被密語"
            if (isRcvWhisper)
            {
                XMain.instance.lobby.m_ChatController.onReceiveWhisper();
            }

            // All lines go into the history before filtering, so UpdateSettingState can later show
            // lines hidden under the current setting. AddMessageToType reads m_TempArray, so it
            // has to run before the second WrapText clears it.
            m_AllChatMsg.AddRange(m_TempArray);
            AddMessageToType(msgs.Type, bSticker, bCustomSticker, bCustomSound);
            // Only plain packets, with no sticker, custom sticker or custom sound, are split again
            // for the news label, this time without continuation indent or head padding; the lines
            // already listed are separate objects and stay untouched.
            if (!bSticker && !bCustomSticker && !bCustomSound)
            {
                WrapText(msgs, JSNewsShowFast.instance.theLabelObj, true, true);
                if (m_TempArray.Count == 0)
                {
                    return;
                }

                JSNewsShowFast.instance.AddMessage(m_TempArray);
            }
        }

        /// <summary>
        /// Splits a packet's units into ChatMessage lines no wider than the label. calWidth is the
        /// current line's printed width. On overflow the line is pushed and the new one starts at
        /// baseX, the indent after the speaker's colon. Sticker, custom sticker and custom sound
        /// units end the split. Every line then gets the same speaker, type, flags, indent and
        /// frame width, and only the first is marked as the message head.
        /// </summary>
        void WrapText(ChatPacket msgs, UILabel UILabelObj, bool ignoreBaseX = false, bool ignoreHead = false)
        {
            int calWidth = 0;
            int baseX = 0;

            int MaxWidth = UILabelObj.width;
            int MaxHeight = UILabelObj.height;
            int FrameW = 0;
            int FrameH = 0;
            isRcvWhisper = false;

            // Loads the label's font settings into NGUIText, which every CalculatePrintedSize call
            // below measures with.
            UILabelObj.UpdateNGUIText();

            if (string.IsNullOrEmpty(strSpace4Head))
            {
                // Spaces are added until they print at least 36 wide, leaving room for the head
                // picture; the result depends on the font of the label used on the first call.
                while (NGUIText.CalculatePrintedSize(strSpace4Head).x < 36f)
                {
                    strSpace4Head += " ";
                }
            }

            bSticker = false;
            bCustomSticker = false;
            bCustomSound = false;

            string curTagName = string.Empty;

            m_TempArray.Clear();
            ChatMessage mData = new ChatMessage();

            for (int count = 0, max = msgs.ChatUnits.Count; count < max; count++)
            {
                ChatUnit info = msgs.ChatUnits[count];
                // The three content flags are set only for Channel, Whisper and World packets, so
                // stickers in other packet types are still laid out but do not mark the message.
                if ((msgs.Type == MessageType.Channel || msgs.Type == MessageType.Whisper || msgs.Type == MessageType.World) && !bSticker && info.contentType == ChatConentType.Sticker)
                {
                    //旗標為第一次發現該類型
                    bSticker = true;
                }
                if ((msgs.Type == MessageType.Channel || msgs.Type == MessageType.Whisper || msgs.Type == MessageType.World) && !bCustomSticker && info.contentType == ChatConentType.CustomSticker)
                {
                    //旗標為第一次發現該類型
                    bCustomSticker = true;
                }
                if ((msgs.Type == MessageType.Channel || msgs.Type == MessageType.Whisper || msgs.Type == MessageType.World) && !bCustomSound && info.contentType == ChatConentType.CustomSound)
                {
                    //旗標為第一次發現該類型
                    bCustomSound = true;
                }

                // The unit's original text is kept so contentStr can be restored after its BBCode
                // is taken, leaving the ChatUnit unchanged for AddMessage's second WrapText call
                // on the same packet.
                string text = info.contentStr; //字串處理用

                if (info.contentType == ChatConentType.NickNameWithHead && !ignoreHead)
                {
                    info.contentStr = strSpace4Head + info.contentStr;
                }
                if (info.contentType == ChatConentType.NickNameWithHead || info.contentType == ChatConentType.NickName)
                {
                    // Name units are measured as a whole, with the head padding included when
                    // present, and are never broken across lines.
                    int LineWidth = Mathf.RoundToInt(NGUIText.CalculatePrintedSize(info.contentStr).x); //每行文字的寬度

                    if (calWidth + LineWidth > MaxWidth)
                    {
                        m_TempArray.Add(mData);
                        mData = new ChatMessage();
                        calWidth = baseX;
                    }
                    else if (string.IsNullOrEmpty(curTagName))
                    {
                        // The first name unit that fits sets the speaker. For whispers, a blocked
                        // name empties the result and returns, which makes AddMessage drop the
                        // packet. Otherwise isRcvWhisper decides direction: received means the
                        // name is the speaker and the player is the target; sent means the
                        // reverse.
                        string targetName = info.contentStr.Trim();
                        curTagName = info.contentStr.Trim();
                        if (msgs.Type == MessageType.Whisper)
                        {
                            if (!string.IsNullOrEmpty(targetName))
                            {
                                if (XMain.instance.lobby.IsBlockPlayer(targetName))
                                {

                                    m_TempArray.Clear();
                                    return;
                                }
                                if (isRcvWhisper)
                                {

                                    mData.SpeakName = targetName;
                                    mData.TargetName = BasicInfo.playerName;
                                    curTagName = targetName;
                                }
                                else
                                {

                                    mData.SpeakName = BasicInfo.playerName;
                                    mData.TargetName = targetName;
                                    curTagName = BasicInfo.playerName;
                                }
                            }
                        }
                    }
                    if (info.contentType == ChatConentType.NickNameWithHead)
                    {
                        // Records where the head sits on this line (the current width) and the
                        // trimmed name, so the head picture can be drawn at that x.
                        mData.heads.Add(new ChatHead(calWidth, info.contentStr.Trim()));
                    }
                    mData.Message += info.ToBBCode();
                    calWidth += LineWidth;
                    info.contentStr = text;
                }
                else if (info.contentType == ChatConentType.Words || info.contentType == ChatConentType.Card)
                {
                    if (m_TempArray.Count == 0)
                    {
                        // Only the very first text of the first line is checked, so "收到" later in
                        // a message does not mark a received whisper.
                        if (text.Contains("收到"))
                        {
                            if (string.IsNullOrEmpty(mData.Message))
                            {
                                //enemy給的訊息,密語記錄"被密語"
                                if (msgs.Type == MessageType.Whisper)
                                {
                                    isRcvWhisper = true;
                                }
                            }
                        }
                    }

                    info.contentStr = string.Empty; //基底字串

                    // Text is measured one character at a time so a line can break mid-word; on
                    // overflow the text gathered so far is closed into the current line's BBCode
                    // and a new line starts.
                    for (int i = 0; i < text.Length; ++i)
                    {
                        string character = text[i].ToString(); //每字
                        int LineWidth = Mathf.RoundToInt(NGUIText.CalculatePrintedSize(character).x); //每行文字的寬度

                        // A three-character emoticon code starting at this index is counted as a
                        // fixed 34 wide and copied whole with the sticker prefix; i += 2 skips the
                        // rest of the code, so it never splits across lines.
                        string postFixs = StickerMgr.Instance.m_StickerPrefixStr + text.Substring(i);
                        bool isEmoji = StickerMgr.Instance.IsEmoticonStr(postFixs);
                        if (isEmoji)
                        {
                            LineWidth = 34;
                        }
                        if (calWidth + LineWidth > MaxWidth)
                        {
                            mData.Message += info.ToBBCode();
                            info.contentStr = string.Empty; //基底字串
                            m_TempArray.Add(mData);
                            mData = new ChatMessage();
                            // FrameW keeps the widest line reached before a wrap; the final loop
                            // stores it minus baseX, and FrameH stays 0 here.
                            if (FrameW < calWidth)
                            {
                                FrameW = calWidth;
                            }
                            calWidth = baseX;
                        }

                        if (isEmoji)
                        {
                            info.contentStr = info.contentStr + StickerMgr.Instance.m_StickerPrefixStr + text.Substring(i, 3);
                            i += 2;
                        }
                        else
                        {
                            info.contentStr += character;
                        }//每行訊息
                        calWidth += LineWidth; //紀錄該行的寬度

                        // The indent is fixed once, after the first ":" or "：" following a known
                        // speaker, as the width including the colon. Example: "Tom: hi" with the
                        // colon ending at width 40 gives baseX 40, so wrapped lines restart at 40.
                        if (baseX == 0 && !ignoreBaseX && !string.IsNullOrEmpty(curTagName))
                        {
                            if (character.Equals(":") || character.Equals("："))
                            {
                                baseX = ignoreBaseX ? 0 : calWidth;
                            }
                        }
                    }

                    mData.Message += info.ToBBCode();
                    info.contentStr = text; //基底字串
                }
                else if (info.contentType == ChatConentType.Sticker)
                {
                    //旗標為第一次發現該類型
                    Vector2 SpAniSize = StickerMgr.Instance.GetStickerAniSize(info.contentStr);
                    // The current line is pushed, then one empty filler line is added for each
                    // label height the sticker exceeds beyond two. Example: height 100 and label
                    // 20 start at 80 and add fillers at 80, 60 and 40, which is 3.
                    float SpHeight = SpAniSize.y - MaxHeight;
                    m_TempArray.Add(mData);
                    //需要補及時換行與空白行
                    while (SpHeight > MaxHeight)
                    {
                        mData = new ChatMessage();
                        mData.Message = StickerMgr.Instance.m_StickerLineEmptyStr;
                        m_TempArray.Add(mData);
                        SpHeight -= MaxHeight;
                    }

                    // mData is already in m_TempArray, so this assignment puts the sticker code
                    // into the last pushed line, replacing its text; the loop then ends.
                    mData.Message = info.ToBBCode();
                    break;
                }
                else if (info.contentType == ChatConentType.CustomSticker)
                {
                    //旗標為第一次發現該類型
                    float SpHeight = 128 - MaxHeight;
                    // Custom stickers use a fixed height of 128. Example: with a label height of
                    // 20, the filler loop runs from 108 down and adds 5 empty lines before the
                    // last one receives the sticker code.
                    m_TempArray.Add(mData);
                    //需要補及時換行與空白行
                    while (SpHeight > MaxHeight)
                    {
                        mData = new ChatMessage();
                        mData.Message = StickerMgr.Instance.m_StickerLineEmptyStr;
                        m_TempArray.Add(mData);
                        SpHeight -= MaxHeight;
                    }

                    mData.Message = info.ToBBCode();
                    break;
                }
                else if (info.contentType == ChatConentType.CustomSound)
                {
                    //旗標為第一次發現該類型
                    m_TempArray.Add(mData);

                    // A custom sound is appended to the current line, which is already in
                    // m_TempArray, instead of replacing its text.
                    mData.Message += info.ToBBCode();
                    break;
                }
            }

            //完成後
            if (!bSticker && !bCustomSticker && !bCustomSound)
            {
                // Lines ending in a sticker or sound were pushed inside the loop; only plain
                // packets still have their last line to add.
                m_TempArray.Add(mData);
            }
            // Every line of the packet gets the same speaker, speak type, content flags and layout
            // values, so repaintAsk can place any of them alone; isMessageHead marks only the
            // first.
            for (int count = 0, max = m_TempArray.Count; count < max; count++)
            {
                mData = m_TempArray[count];
                mData.SpeakName = curTagName;
                mData.SpeakType = ToSpeakType(msgs.Type, curTagName);
                mData.isMessageHead = count == 0;
                mData.isContainSticker = bSticker;
                mData.isContainCustomSticker = bCustomSticker;
                mData.isContainCustomSound = bCustomSound;
                mData.basePosition = baseX;
                mData.FrameW = FrameW - baseX;
                mData.FrameH = FrameH;
            }
        }

        /// <summary>
        /// (舊版)新增訊息字串分配到上下限制內 ※耗效能 ※MaxWidth是上限 % MaxHeight是下限
        /// </summary>
        [Obsolete("Deprecated")]
        public void AddMessage(string Message, MessageType Type, string SpeakName = "", string ColorStr = "", bool bFormSelf = false)
        {
            // Custom content is detected from the url markup in the text, with 6 for custom
            // stickers and 7 for custom sounds, matching the kind bytes the submit paths send.
            bCustomSticker = Message.Contains("[url=6") && Message.Contains("][/url]");
            bCustomSound = Message.Contains("[url=7") && Message.Contains("][/url]");
            string targetName = string.Empty;
            if (Type == MessageType.Whisper)
            {
                targetName = SpeakName;
            }

            string HeadStr = "";

            int Index = -1;
            if (Type == MessageType.Channel || Type == MessageType.UseItem || Type == MessageType.World)
            {
                //收集可能是公告訊息致無名字
                Index = Message.IndexOf("：");
                // For Channel, UseItem and World text the speaker is the part before the first
                // "："; text without it counts as an announcement. Example: "Tom：hi" gives Index 3
                // and speaker "Tom".
                if (Index != -1)
                {
                    if (Index < Message.Length)
                        SpeakName = Message.Remove(Index); //取出說話人
                }
            }

            //顯示聊天內容
            if (Index == -1 || (!String.IsNullOrEmpty(SpeakName) && !XMain.instance.lobby.IsBlockPlayer(SpeakName)))
            {
                // Shown if there is no colon, or if the speaker is non-empty and not blocked, so
                // text starting with "：" is dropped. System, UseItem and Whisper replace ColorStr
                // with a fixed color.
                SpeakType AsType = SpeakType.Chat; //說話類型

                switch (Type)
                {
                    case MessageType.Channel: AsType = SpeakType.Chat; break;
                    case MessageType.System:
                        AsType = SpeakType.System;
                        ColorStr = GetColorStr(Color.white);
                        break; //系統提示
                    case MessageType.UseItem:
                        AsType = SpeakType.UseItem;
                        ColorStr = GetColorStr(Color.grey);
                        break; //球員使用道具
                    case MessageType.Whisper:
                        AsType = bFormSelf ? SpeakType.Whisper_Self : SpeakType.Whisper_Others;
                        ColorStr = GetColorStr(m_WhisperMsgColor);
                        break; //密語
                    case MessageType.World: AsType = SpeakType.World; break;
                }

                // A whisper sent by the player cuts the head at "：" and rebuilds the speaker from
                // the player's own name wrapped in SpeakNameCode; other text cuts at the first
                // ")". The cut head gets the photo prefix, and the rest of the message is prefixed
                // again.
                if ((Index != -1 && Index < Message.Length) || (Type == MessageType.Whisper)) //中間有些複合文數字成功時"不須"移除
                {
                    int HeadIndex = -1;
                    if ((Type == MessageType.Whisper) && bFormSelf)
                    {
                        HeadIndex = Message.IndexOf("：");

                        SpeakName = XMain.instance.lobby.m_ChatController.SpeakNameCode + XMain.instance.lobby.basicInfo.PlayerName.text;
                        SpeakName += XMain.instance.lobby.m_ChatController.SpeakNameCode;

                    }
                    else
                    {
                        HeadIndex = Message.IndexOf(")");
                    }
                    if (HeadIndex != -1)
                    {
                        HeadStr = ColorStr + StickerMgr.Instance.m_PhotoPrefixStr + Message.Substring(0, HeadIndex + 1); //加玩家頭像
                        Message = Message.Remove(0, HeadIndex + 1); //對話文字訊息走"標點符號:"後"第二字開始"向右
                    }
                    Message = StickerMgr.Instance.m_PhotoPrefixStr + Message;
                }

                bSticker = false;
                bool isNormalChat = false;
                if (Type == MessageType.Channel || Type == MessageType.Whisper || Type == MessageType.World)
                {

                    // Only the three chat types check for sticker text; without a speaker the line
                    // is not treated as normal chat when StickerMgr wraps it.
                    bSticker = StickerMgr.Instance.HasStickerText(Message);
                    isNormalChat = !bSticker;
                }


                // The whole text goes to the news display before wrapping and filtering, so it
                // appears there even when the list hides it.
                JSNewsShowFast.instance.AddMessage(HeadStr + Message, ColorStr);

                if (string.IsNullOrEmpty(SpeakName))
                {
                    isNormalChat = false;
                }

                // StickerMgr does the wrapping here and leaves the indent and frame values in its
                // own fields, which are copied into every line below; the head is put back in
                // front of the first line.
                List<string> AddStringData = StickerMgr.Instance.WrapText(ColorStr + Message, XMain.instance.lobby.m_ChatController.m_SpecialLb, false, isNormalChat, HeadStr); //將字分組
                if (!string.IsNullOrEmpty(HeadStr))
                    AddStringData[0] = HeadStr + AddStringData[0];
                m_TempArray.Clear();
                for (int Counter = 0, max = AddStringData.Count; Counter < max; ++Counter)
                {
                    ChatMessage mData = new ChatMessage();
                    mData.Message = AddStringData[Counter];
                    mData.SpeakName = SpeakName;
                    mData.SpeakType = AsType;
                    mData.isMessageHead = Counter == 0;
                    mData.isContainSticker = bSticker;
                    mData.isContainCustomSticker = bCustomSticker;
                    mData.isContainCustomSound = bCustomSound;
                    mData.basePosition = StickerMgr.Instance.BasePosX;
                    mData.FrameW = StickerMgr.Instance.FrameW;
                    mData.FrameH = StickerMgr.Instance.FrameH;
                    mData.TargetName = targetName;

                    m_TempArray.Add(mData);
                }
                m_AllChatMsg.AddRange(m_TempArray);

                // Lines are already in the history, so a disabled content type only keeps them out
                // of the visible list until settings change.
                if (bSticker)
                {
                    if (!FilterSticker(Type))
                    {
                        return;
                    }
                }
                if (bCustomSound)
                {
                    if (!FilterCustomSound(Type))
                    {
                        return;
                    }
                }
                if (bCustomSticker)
                {
                    if (!FilterCustomSticker(Type))
                    {
                        return;
                    }
                }

                //依照訊息類型進行篩選
                AddMessageToType(Type, bSticker, bCustomSticker, bCustomSound);
            }
        }

        /// <summary>
        /// Each filter returns the display flag for the channel, whisper or world type, and true
        /// for any other type.
        /// </summary>
        bool FilterSticker(MessageType msgType)
        {
            switch (msgType)
            {
                case MessageType.Channel: return bDisplaySticker;
                case MessageType.Whisper: return bDisplayStickerWhisper;
                case MessageType.World: return bDisplayStickerWorld;
            }
            return true;
        }

        bool FilterCustomSticker(MessageType msgType)
        {
            switch (msgType)
            {
                case MessageType.Channel: return bDisplayCustomSticker;
                case MessageType.Whisper: return bDisplayCustomStickerWhisper;
                case MessageType.World: return bDisplayCustomStickerWorld;
            }
            return true;
        }

        bool FilterCustomSound(MessageType msgType)
        {
            switch (msgType)
            {
                case MessageType.Channel: return bDisplayCustomSoundChannel;
                case MessageType.Whisper: return bDisplayCustomSoundWhisper;
                case MessageType.World: return bDisplayCustomSoundWorld;
            }
            return true;
        }

        /// <summary> 將對話資料分配到所屬欄位中 </summary>
        void AddMessageToType(MessageType Type, bool isSticker = false, bool isCustomSticker = false, bool isCustomSound = false)
        {
            //依照訊息類型分類開關
            int Filter = 0;
            // Picks the chatSetting bit for the type and hides the lines when the type's content
            // flag is off. Channel and UseItem share bit 0x100 and the channel flags. Whisper also
            // needs a target name and adds the other party to the name list. Types not listed are
            // never shown.
            bool shouldShow = true;
            switch (Type)
            {
                case MessageType.System: Filter = 0x00000001; shouldShow = true; break;
                case MessageType.Channel:
                case MessageType.UseItem:
                    Filter = 0x00000100;
                    if (!bDisplaySticker && isSticker) shouldShow = false;
                    if (!bDisplayCustomSticker && isCustomSticker) shouldShow = false;
                    if (!bDisplayCustomSoundChannel && isCustomSound) shouldShow = false;
                    break;
                case MessageType.World:
                    Filter = 0x01000000;
                    if (!bDisplayStickerWorld && isSticker) shouldShow = false;
                    if (!bDisplayCustomStickerWorld && isCustomSticker) shouldShow = false;
                    if (!bDisplayCustomSoundWorld && isCustomSound) shouldShow = false;
                    break;
                case MessageType.Whisper:
                    Filter = 0x00010000;
                    if (!bDisplayStickerWhisper && isSticker) shouldShow = false;
                    if (!bDisplayCustomStickerWhisper && isCustomSticker) shouldShow = false;
                    if (!bDisplayCustomSoundWhisper && isCustomSound) shouldShow = false;
                    if (m_TempArray.Count == 0)
                    {
                        shouldShow = false;
                        break;
                    }

                    string UseName = m_TempArray[0].TargetName;
                    if (string.IsNullOrEmpty(UseName))
                    {
                        shouldShow = false;
                        break;
                    }

                    // The target name can hold two parts separated by ASCII 26, and the second
                    // part is used. The player's own name is not added to the name list.
                    string[] UseNames = UseName.Split(Convert.ToChar(26));
                    if (UseNames.Length >= 2)
                        UseName = UseNames[1];

                    if (!BasicInfo.playerName.Equals(UseName)) //不是自己才做
                        m_ChatNameMgr.AddChatName(UseName); //下面只能放>>SetActive(true)<<
                    break;
                default:
                    shouldShow = false;
                    break;
            }

            if (!shouldShow)
            {
                return;
            }

            int Setting = XMain.instance.localSetting.chatSetting; //暫存目前顯示根元
            // Lines are listed if the type's bit is set in chatSetting, or if they contain a
            // sticker whatever the bit.
            if ((Setting & Filter) != 0 || isSticker) //只有對話選單(Switch)開啟時才計算
            {
                // Whether to follow new lines is decided before rows are added: the view is
                // treated as at the bottom when the slider is hidden or at 0.99 or more.
                bool needAutoScroll = !m_List.m_SliderBar.gameObject.activeSelf || m_List.m_SliderBar.value >= 0.99f; //是否正處於最下面
                // Existing lines lose their latest mark, so only lines added in this call can keep
                // it.
                for (int i = 0, max = m_ChatMsg.Count; i < max; ++i)
                {
                    ChatMessage chat = m_ChatMsg[i];
                    chat.isLatest = false;
                }
                m_ChatMsg.AddRange(m_TempArray);

                if (m_TempArray.Count == 1)
                {
                    m_List.AddItem(false);
                }
                else
                {
                    for (int i = 0; i < m_TempArray.Count; ++i)
                    {
                        m_List.AddItem(false);
                    }
                }
                // The list jumps to the bottom only when the user is not scrolling and was already
                // at the bottom, so reading older lines is not interrupted.
                if (!m_List.IsScroll() && needAutoScroll)
                {
                    m_List.MoveToBottomPos(false);
                    m_List.OnMoveUpDownStep(false, false);
                }

                // Removes the oldest lines past 200 from both lists and the rows, clearing their
                // animations and custom sound objects. Example: 198 lines plus 5 new lines gives
                // 203, so three are removed. Lines that never entered m_ChatMsg are not removed by
                // this loop.
                while (m_ChatMsg.Count > this.MaxMessageCount)
                {
                    ChatMessage del = m_ChatMsg[0];

                    if (m_AllChatMsg.Contains(del))
                        m_AllChatMsg.Remove(del);

                    m_ChatMsg.RemoveAt(0); //移除字串第一行
                    m_List.RemoveItem(false);

                    /*先行清空*/ del.clearStickerAnimation();
                    // Other sticker positions are recomputed after each removal, because the
                    // remaining rows shift up by one line.
                    StickerMgr.Instance.LineStrRemovedAdjustPos(XMain.instance.lobby.m_ChatController.m_SpecialLb);
                    StickerMgr.Instance.RemoveCustomSoundObjectByChatMessage(del);
                }

                m_List.ResizeContainer();
            }
        }

        public void OpenWhisper(string PlayerName)
        {
            // The mode is switched before the name is set, so the onChange from setting the value
            // finds Whisper already active and does not switch again.
            SwitchChatType(ChatType.Whisper); //宣告成密語輸入
            m_NameInput.value = PlayerName;
        }

        void SetDisplayState(int setting)
        {
            // The base bit for a type gates its three content flags: 0x100 with 0x200, 0x400 and
            // 0x800 for channel; 0x10000 with 0x20000, 0x40000 and 0x80000 for whisper; 0x1000000
            // with 0x2000000, 0x4000000 and 0x8000000 for world. The local named displaySystem
            // reads 0x100, the same bit AddMessageToType uses for channel.
            bool displaySystem = (setting & 0x00000100) != 0;
            bool displayWhisper = (setting & 0x00010000) != 0;
            bool displayWorld = (setting & 0x01000000) != 0;

            bDisplaySticker = (setting & 0x00000200) != 0;
            bDisplayStickerWhisper = (setting & 0x00020000) != 0;
            bDisplayStickerWorld = (setting & 0x02000000) != 0;

            bDisplayCustomSticker = (setting & 0x00000400) != 0;
            bDisplayCustomStickerWhisper = (setting & 0x00040000) != 0;
            bDisplayCustomStickerWorld = (setting & 0x04000000) != 0;

            bDisplayCustomSoundChannel = (setting & 0x00000800) != 0;
            bDisplayCustomSoundWhisper = (setting & 0x00080000) != 0;
            bDisplayCustomSoundWorld = (setting & 0x08000000) != 0;

            // A cleared base bit turns the content flags off whatever their own bits say. Example:
            // setting 0x600 lacks 0x100, so the channel sticker and custom sticker flags end up
            // false.
            if (!displaySystem)
            {
                bDisplaySticker = false;
                bDisplayCustomSticker = false;
                bDisplayCustomSoundChannel = false;
            }
            if (!displayWhisper)
            {
                bDisplayStickerWhisper = false;
                bDisplayCustomStickerWhisper = false;
                bDisplayCustomSoundWhisper = false;
            }
            if (!displayWorld)
            {
                bDisplayStickerWorld = false;
                bDisplayCustomStickerWorld = false;
                bDisplayCustomSoundWorld = false;
            }
        }

        public void UpdateSettingState(int newSetting)
        {
            // Saves the setting, clears the visible lines and rows, and rebuilds the list from the
            // history under the new flags.
            XMain.instance.localSetting.chatSetting = newSetting;

            m_ChatMsg.Clear();
            m_List.ClearItem();
            StickerMgr.Instance.ClearAllSpAni(false);
            SetDisplayState(newSetting);

            bool displaySystem = (newSetting & 0x00000001) != 0;
            bool displayChannel = (newSetting & 0x00000100) != 0;
            bool displayWhisper = (newSetting & 0x00010000) != 0;
            bool displayWorld = (newSetting & 0x01000000) != 0;

            // Pooled sticker animations lose their names and sprites, and frame objects are
            // hidden, so nothing from the old layout stays on screen before the rows are
            // repainted.
            UIStickerAnimation[] aniArr = m_StickerPanel.gameObject.GetComponentsInChildren<UIStickerAnimation>(true);
            for (int i = 0; i < aniArr.Length; ++i)
            {
                aniArr[i].name = string.Empty;
                aniArr[i].mySprite.enabled = false;
            }
            for (int i = 0; i < m_FramePanel.transform.childCount; ++i)
            {
                m_FramePanel.transform.GetChild(i).gameObject.SetActive(false);
            }
            // The history is walked newest first and collection stops at 200, so the newest
            // visible lines win. Example: 250 visible lines keep the newest 200. System lines here
            // depend on bit 0x1.
            for (int i = m_AllChatMsg.Count - 1; i >= 0; --i)
            {
                bool canShow = false;
                ChatMessage MsgData = m_AllChatMsg[i];

                if ((MsgData.SpeakType == SpeakType.Chat || MsgData.SpeakType == SpeakType.UseItem))
                {
                    if (displayChannel)
                    {
                        canShow = checkShouldDisplay(MsgData, bDisplaySticker, bDisplayCustomSticker, bDisplayCustomSoundChannel);
                    }
                }
                else if (MsgData.SpeakType == SpeakType.System)
                {
                    if (displaySystem)
                    {
                        canShow = true;
                    }
                }
                else if (MsgData.SpeakType == SpeakType.Whisper_Others || MsgData.SpeakType == SpeakType.Whisper_Self)
                {
                    if (displayWhisper)
                    {
                        canShow = checkShouldDisplay(MsgData, bDisplayStickerWhisper, bDisplayCustomStickerWhisper, bDisplayCustomSoundWhisper);
                    }
                }
                else if (MsgData.SpeakType == SpeakType.World)
                {
                    if (displayWorld)
                    {
                        canShow = checkShouldDisplay(MsgData, bDisplayStickerWorld, bDisplayCustomStickerWorld, bDisplayCustomSoundWorld);
                    }
                }
                if (canShow)
                {
                    m_ChatMsg.Add(MsgData);
                }
                if (m_ChatMsg.Count >= MaxMessageCount)
                {
                    break;
                }
            }
            // The reverse puts lines back in oldest-first order, matching AddMessageToType; only
            // the last line keeps its latest mark.
            m_ChatMsg.Reverse();
            for (int i = 0, max = m_ChatMsg.Count; i < max; ++i)
            {
                if (i != max - 1)
                {
                    m_ChatMsg[i].isLatest = false;
                }
                m_List.AddItem(false);
            }

            StickerMgr.Instance.LineStrRemovedAdjustPos(XMain.instance.lobby.m_ChatController.m_SpecialLb);
            m_List.ResizeContainer();
            // After a rebuild the list is moved to the bottom unless a scroll is in progress.
            if (!m_List.IsScroll())
            {
                m_List.MoveToBottomPos(true);
                m_List.OnMoveUpDownStep(false, true);
            }
        }

        bool checkShouldDisplay(ChatMessage MsgData, bool displaySticker, bool displayCustomSticker, bool displayCustomSound)
        {
            // A line is shown if any content kind it holds has its flag on, or if it holds no
            // sticker, custom sticker or sound at all. Example: a line with a sticker, whose flag
            // is off, and a custom sound, whose flag is on, is shown.
            if (MsgData.isContainSticker && displaySticker)
            {
                return true;
            }
            else if (MsgData.isContainCustomSticker && displayCustomSticker)
            {
                return true;
            }
            else if (MsgData.isContainCustomSound && displayCustomSound)
            {
                return true;
            }
            else if (!MsgData.isContainSticker && !MsgData.isContainCustomSticker && !MsgData.isContainCustomSound)
            {
                return true;
            }
            return false;
        }

        public void ClearAllMsg()
        {
            // Each history line clears its sticker animations before it is removed; the Clear
            // calls after the loop then empty the other lists and rows.
            while (m_AllChatMsg.Count > 0)
            {
                /*刪除所有訊息內資訊:STICKUERUI*/
                m_AllChatMsg[0].clearStickerAnimation();
                m_AllChatMsg.RemoveAt(0); //再次清太乾淨會當                

            }
            m_ChatMsg.Clear();
            m_TempArray.Clear();
            m_AllChatMsg.Clear();
            StickerMgr.Instance.ClearAllSpAni(false);
            m_List.ClearItem();
            m_List.ResizeContainer();
        }

        public SpeakType ToSpeakType(MessageType msgType, string SpeakName)
        {
            // A whisper counts as Whisper_Self when the speaker equals the player's name and as
            // Whisper_Others otherwise; unlisted types fall back to Chat.
            SpeakType AsType = SpeakType.Chat; //說話類型

            switch (msgType)
            {
                case MessageType.Channel: AsType = SpeakType.Chat; break;
                case MessageType.System:
                    AsType = SpeakType.System;
                    break; //系統提示
                case MessageType.UseItem:
                    AsType = SpeakType.UseItem;
                    break; //球員使用道具
                case MessageType.World: AsType = SpeakType.World; break;
                case MessageType.Whisper:
                    bool whisperTarget = BasicInfo.playerName.Equals(SpeakName);
                    AsType = whisperTarget ? SpeakType.Whisper_Self : SpeakType.Whisper_Others;
                    break; //密語
            }

            return AsType;
        }

        public void updateCustomSticker(string fileName, Texture tex, bool isSuccess)
        {
            if (m_StickerPanel == null)
            {
                return;
            }
            // Sticker panel children are matched on the part of their name before the first '@',
            // or the whole name if there is none. Example: "cat.png@3" matches "cat.png". A match
            // gets the download result, enlarge visibility and texture, and its first label is
            // hidden.
            for (int i = 0; i < m_StickerPanel.transform.childCount; ++i)
            {
                Transform trans = m_StickerPanel.transform.GetChild(i);
                if (trans == null)
                {
                    continue;
                }

                string baseName = trans.name;
                string[] nameParts = trans.name.Split(new char[] { '@' });
                if (nameParts.Length >= 2)
                {
                    baseName = nameParts[0];
                }

                if (!baseName.Equals(fileName))
                {
                    continue;
                }
                UITextureWithCustomSticker spTex = trans.GetComponent<UITextureWithCustomSticker>();
                if (spTex == null)
                {
                    continue;
                }
                // The success state and enlarge visibility are set even when isSuccess is false,
                // so a failed download still updates the sticker's state before the texture step.
                spTex.SetDownloadSuccess(isSuccess);
                spTex.SetEnLargeVisible(isSuccess);
                if (spTex.Sticker == null)
                {
                    continue;
                }
                spTex.Sticker.mainTexture = tex;

                UILabel descriptionLabel = trans.GetComponentInChildren<UILabel>(true);
                if (descriptionLabel == null)
                {
                    continue;
                }
                descriptionLabel.gameObject.SetActive(false);
            }
        }

        void onPanelMicroPhoneInputLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // The microphone panel is placed under screenshotSwitch with its transform reset, and
            // its MicroPhoneInput is stored on XMain so OnDestroy can cancel it.
            go.transform.parent = XMain.instance.screenshotSwitch.transform;

            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            XMain.instance.microPhoneInput = go.GetComponent<MicroPhoneInput>();
        }

        void RecordSound(GameObject go)
        {
            // Each press loads a new instance of the panel bundle, and its MicroPhoneInput
            // replaces the one stored on XMain.
            Public.BundleLoader.Create("PanelMicroPhoneInput", onPanelMicroPhoneInputLoaded);
        }
    }
}
