/*
 * Runs the lobby chat panel and handles its server packets. Channel-info packets are routed by the
 * sub-ID at byte 2 to parsers that read records from offset 3 and update the player and channel
 * list managers. Chat-room packets are queued and shown one per 0.1 s by a repeating Invoke, which
 * cancels itself once the queue is empty. Whisper packets are formatted and passed to the chat
 * text manager. At Start it loads a blocked-word list and wires the list-initialized callbacks,
 * and while enabled it reloads user photos every 1800 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Lobby
{
	[Obsolete("Deprecated")]
    public class ChatControler : MonoBehaviour
    {
        public UILabel m_SpecialLb;
        public ChatTextMgr m_ChatTextMgr;
        public PlayerListMgr m_PlayerListMgr;
        public ChannelListMgr m_ChannelListMgr;
        public JoinChannelMgr m_JoinChannelMgr;

        public Texture2D m_TexDefaultCustomSticker;
        public Texture2D m_TexCustomStickerDownloading;
        public LargeCustomSticker m_LargeCustomSticker;

        /// <summary>
        /// Called with the channel name after a current-channel packet has been fully applied.
        /// </summary>
        public Action<string> OnEnterNewChannel;

        private string m_SpeakNameCode = string.Empty;
        /// <summary>
        /// Built on first read as the single character with code 26; whisper formatting puts it on
        /// both sides of a nickname.
        /// </summary>
        public string SpeakNameCode
        {
            get
            {
                if (string.IsNullOrEmpty(m_SpeakNameCode))
                    m_SpeakNameCode = System.Convert.ToChar(26).ToString();

                return m_SpeakNameCode;
            }
        }

        private string mCurrentChannel = string.Empty;
        public string CurrentChannel
        {
            get { return mCurrentChannel; }
        }

        //連續訊息用queue控制發話
        private Queue<string> chatRoomMsgQueue = new Queue<string>();
        /// <summary>
        /// Filled by RcvChatRoomMessageV2 and drained by ChatRoomMsgQueueUpdate2, one packet per
        /// tick.
        /// </summary>
        private Queue<ChatPacket> chatRoomMsgQueue2 = new Queue<ChatPacket>();

        /// <summary>
        /// Stays null when the "stop" resource is missing; CheckDirtyWord then flags nothing.
        /// </summary>
        private List<string> m_DirtyWords;
        private void OnEnable()
        {
            // Each time the panel is shown, the chat list jumps to the bottom, and a press and
            // release is sent to its scroll view.
            m_ChatTextMgr.m_List.MoveToBottomPos(true);
            m_ChatTextMgr.m_List.m_ScrollView.Press(true);
            m_ChatTextMgr.m_List.m_ScrollView.Press(false);
            // Showing the chat hides the launch-bar whisper tip that onReceiveWhisper shows while
            // the panel is inactive; every link in the chain is checked first.
            if (XMain.isDestroy == false)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.launchBar != null)
                    {
                        XMain.instance.lobby.launchBar.WhisperTipVisible(false);
                    }
                }
            }

            // reloadPhotos schedules itself again, so enabling starts the cycle that OnDisable
            // cancels.
            reloadPhotos();
        }

        private void OnDisable()
        {
            if (m_ChatTextMgr != null)
            {
                m_ChatTextMgr.DestroyEmoticonPage();
            }

            // Cancels the pending reload so that re-enabling does not leave two cycles running.
            CancelInvoke("reloadPhotos");
        }

        void reloadPhotos()
        {
            // The true argument includes inactive children, so hidden photo widgets are reloaded
            // too.
            Public.UITextureWithUserPhoto[] photos = GetComponentsInChildren<Public.UITextureWithUserPhoto>(true);
            for (int i = 0; i < photos.Length; i++)
            {
                photos[i].reloadPhoto();
            }

            Invoke("reloadPhotos", 1800f);
        }

        private void Start()
        {
            LoadDirtyWordsData();

            //----初始化回Refresh
            if (m_PlayerListMgr != null)
            {
                // Hands each list its manager's handler, which runs once the list has built its
                // item objects; ChatNameMgr uses this to flush names queued before then.
                m_PlayerListMgr.m_List.m_OnInitialized = m_PlayerListMgr.OnNameListInitialized;
            }
            if (m_ChannelListMgr != null)
            {
                m_ChannelListMgr.m_List.m_OnInitialized = m_ChannelListMgr.OnNameListInitialized;
            }

            if (m_ChatTextMgr != null)
            {
                if (m_ChatTextMgr.m_ChatNameMgr != null)
                {
                    m_ChatTextMgr.m_ChatNameMgr.m_List.m_OnInitialized = m_ChatTextMgr.m_ChatNameMgr.OnNameListInitialized;
                }
            }
        }

        private void LoadDirtyWordsData()
        {
            //讀入關鍵字文字檔
            TextAsset txt = Resources.Load("stop") as TextAsset;
            // A missing resource leaves filtering off, because m_DirtyWords remains null.
            if (txt == null) return;
            m_DirtyWords = new List<string>();

            // Splits on CRLF and LF only; unlike ChatColor, a lone CR is not a line break.
            string[] data = txt.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string dt in data)
            {
                //取每個UTF-16字元的低位元組，重新組成UTF-16字串
                byte[] temp = System.Text.Encoding.Unicode.GetBytes(dt);
                // Encoding.Unicode is UTF-16LE, so the even-indexed bytes are the low bytes. For
                // "AB" the bytes 41 00 42 00 keep 41 42, which decode again as one char, U+4241.
                byte[] newByte = new byte[temp.Length / 2];
                for (int i = 0; i < temp.Length; i += 2)
                {
                    newByte[i / 2] = temp[i];
                }

                String dw = System.Text.Encoding.Unicode.GetString(newByte);

                // A line may hold several tab-separated words; empty pieces from blank lines or
                // doubled tabs are added too.
                string[] dws = dw.Split('\t');
                foreach (string s in dws)
                {
                    m_DirtyWords.Add(s);
                }
            }
        }

        /// <summary>
        /// 将输入的内容进行过滤 存在屏蔽文字 返回需要屏蔽的文字 不存在则返回 string.Empty
        /// </summary>
        public string CheckDirtyWord(string Content)
        {
            if (m_DirtyWords != null)
            {
                // Compares the whole input exactly and case-sensitively; a blocked word inside a
                // longer message does not match.
                if (m_DirtyWords.Contains(Content))
                    return Content;
            }

            return string.Empty;
        }

        [Obsolete("Deprecated")]
        private void ChatRoomMsgQueueUpdate()
        {
            if (chatRoomMsgQueue.Count == 0)
            {
                CancelInvoke("ChatRoomMsgQueueUpdate");
                return;
            }

            //取出一條記錄將之發話
            string temp = chatRoomMsgQueue.Dequeue();

            // The first character picks the color and the rest is the text. "Lhello" shows "hello"
            // in "[E1FF4B]" when the palette table has no "L" entry.
            string colorString = m_ChatTextMgr.m_ColorPlatePage.GetColorCode(temp.Substring(0, 1));

            m_ChatTextMgr.AddMessage(temp.Substring(1), MessageType.Channel, string.Empty, colorString, false);
        }

        private void ChatRoomMsgQueueUpdate2()
        {
            // Stops the repeat once the queue is empty; the next received packet restarts it.
            if (chatRoomMsgQueue2.Count == 0)
            {
                CancelInvoke("ChatRoomMsgQueueUpdate2");
                return;
            }

            // Shows one message per 0.1 s tick, so a burst appears at no more than ten lines a
            // second.
            ChatPacket temp = chatRoomMsgQueue2.Dequeue();

            m_ChatTextMgr.AddMessage(temp);
        }

        //---------收到聊天室訊息，排入佇列依序顯示
        public bool RcvChatRoomMessageV2(ref byte[] Data)
        {
           chatRoomMsgQueue2.Enqueue(new ChatPacket(Data));
            
            // The check keeps repeats from stacking; with a delay of 0 the first queued message
            // shows at once.
            if (!IsInvoking("ChatRoomMsgQueueUpdate2"))
            {
                InvokeRepeating("ChatRoomMsgQueueUpdate2", 0f, 0.1f);
            }

            return true;
        }


        public bool RcvChannelInfo(ref byte[] Data)
        {
            // Bytes 0 and 1 are the header, byte 2 is the sub-ID, and records start at byte 3.
            // Unlisted IDs such as 0x03 or 0x04 are ignored, and the method still returns true.
            int q = 2;
            int subMessageID = Data[q]; ++q;

            switch (subMessageID)
            {
                case 0x00: RemoveChannelPlayers(ref Data); break;//Channel中移除其他玩家
                case 0x01: AddChannelPlayers(ref Data); break;//Channel中添加玩家
                case 0x02: SetCurChannelInfo(ref Data); break;//設定目前停留的Channel資訊
                case 0x05: SetAllChannelInfo(ref Data); break;//取得所有頻道資訊
                case 0x06: UpdateChannelPlayerCount(ref Data); break;//更新頻道人數
                case 0x07: RemoveChannel(ref Data); break;//刪除頻道
            }

            return true;
        }

        //Channel中移除其他玩家
        private void RemoveChannelPlayers(ref byte[] Data)
        {
            int offset = 3;
            int stringLength = 0;
            string Name = string.Empty;

            while (offset < Data.Length)
            {
                // The length counts bytes, because the offset moves by it: a length of 8 reads a
                // 4-character UTF-16 name, and the record takes 10 bytes.
                stringLength = PacketReader.ReadShort(Data, offset); offset += 2;
                Name = Public.TextTool.safeGetUTF16String(Data, offset, stringLength); offset += stringLength;
                // The advance on the previous line already moves the offset past the name.
                m_PlayerListMgr.RemovePlayer(Name);
            }
        }

        //Channel中添加玩家
        private void AddChannelPlayers(ref byte[] Data)
        {
            int offset = 3;
            int location = 0;
            int Level = 0;
            string Name = string.Empty;

            while (offset < Data.Length)
            {
                string Photo = string.Empty;
                // ReadPlayerInfo moves offset by ref; that is the only thing that advances this
                // loop.
                PacketReader.ReadPlayerInfo(ref Data, ref offset, ref location, ref Level, ref Name, ref Photo);
                m_PlayerListMgr.AddPlayer(Name, location, Level);
            }

            // Refreshes once, after every player in the packet has been added.
            m_PlayerListMgr.RefreshAllPlayer();
        }

        //設定目前停留的Channel資訊
        private void SetCurChannelInfo(ref byte[] Data)
        {
            int offset = 3;
            // Reads the name length at the fixed byte 3, which is the same place offset points to.
            int stringLength = PacketReader.ReadShort(Data, 3);
            offset += 2;
            mCurrentChannel = Public.TextTool.safeGetUTF16String(Data, offset, stringLength);
            offset += stringLength;

            //設定停留頻道名稱跟頻道列表
            m_ChannelListMgr.SetStayChannelName(mCurrentChannel);
            m_ChannelListMgr.SetVisibile(false);

            int level = 0;
            int location = 0;
            string Photo = string.Empty;
            string Name = string.Empty;
            // Clears the list first, so it shows only the players sent for the channel just
            // entered.
            m_PlayerListMgr.ClearPlayer();
            while (offset < Data.Length)
            {
                Photo = string.Empty;
                Name = string.Empty;

                level = 0; location = 0;

                PacketReader.ReadPlayerInfo(ref Data, ref offset, ref location, ref level, ref Name, ref Photo);

                m_PlayerListMgr.AddPlayer(Name, location, level);
            }
            m_PlayerListMgr.RefreshAllPlayer();

            //進入新的頻道通知
            if (OnEnterNewChannel != null)
            {
                Debug.Log("enter channel : " + mCurrentChannel);
                // Listeners are notified only after the channel name and player list are updated.
                OnEnterNewChannel(mCurrentChannel);
            }
        }

        //取得所有頻道資訊
        private void SetAllChannelInfo(ref byte[] Data)
        {
            int offset = 3;
            int stringLength = 0;
            int channelCount = 0;
            string ChannelName = string.Empty;

            // A full snapshot, so both the UI items and the backing data are cleared before
            // records are re-added.
            m_ChannelListMgr.m_List.ClearItem();
            m_ChannelListMgr.m_ChannelListData.Clear();
            while (offset < Data.Length)
            {
                // Each record is a 2-byte name length, the name bytes, then a 2-byte player count;
                // a 10-byte name makes a 14-byte record.
                stringLength = PacketReader.ReadShort(Data, offset);
                offset += 2;
                ChannelName = Public.TextTool.safeGetUTF16String(Data, offset, stringLength);
                offset += stringLength;
                channelCount = PacketReader.ReadShort(Data, offset);
                offset += 2;

                m_ChannelListMgr.AddChannel(ChannelName, channelCount, false);
            }
        }

        //更新頻道人數
        private void UpdateChannelPlayerCount(ref byte[] Data)
        {
            int offset = 3;
            int stringLength = 0;
            int channelCount = 0;
            string ChannelName = string.Empty;

            // Same record layout as the full channel list, but nothing is cleared first.
            while (offset < Data.Length)
            {
                stringLength = PacketReader.ReadShort(Data, offset);
                offset += 2;
                ChannelName = Public.TextTool.safeGetUTF16String(Data, offset, stringLength);
                offset += stringLength;
                channelCount = PacketReader.ReadShort(Data, offset);
                offset += 2;

                m_ChannelListMgr.AddChannel(ChannelName, channelCount, false);
            }

            // Runs once, after every record in the packet has been passed to AddChannel.
            m_ChannelListMgr.UpdateInOutPeopleCount();
        }

        //---刪除頻道
        private void RemoveChannel(ref byte[] Data)
        {
            //頻道名長度
            //頻道名稱
            int offset = 3;
            int stringLength = 0;

            // The packet holds a single channel-name record.
            stringLength = PacketReader.ReadShort(Data, offset);
            offset += 2;
            string ChannelName = Public.TextTool.safeGetUTF16String(Data, offset, stringLength);
            offset += stringLength;

            m_ChannelListMgr.RemoveChannel(ChannelName);
        }

        [Obsolete("Deprecated")]
        public bool RcvMsgFromOther(ref byte[] Data)
        {
            // Signals the whisper before formatting it: a tip if the chat is hidden, a sound if it
            // is shown.
            onReceiveWhisper();
            return RcvWhisperMessage(ref Data, false);
        }

        public void onReceiveWhisper()
        {
            // The tip set here is hidden again by OnEnable when the chat is opened.
            if (gameObject.activeSelf == false)
            {
                XMain.instance.lobby.launchBar.WhisperTipVisible(true);
            }
            else
            {
                AudioSource audio = SoundPlayer.PlaySound(XMain.instance.lobby.launchBar.m_WhisperTipSound);
            }
        }

        public bool RcvMsgToOther(ref byte[] Data)
        {
            // Handles the echo of a whisper this player sent, so the "me" text comes first in the
            // line.
            return RcvWhisperMessage(ref Data, true);
        }

        [Obsolete("Not use")]
        private bool RcvWhisperMessage(ref byte[] Data, bool IsFromSelf)
        {
            // The payload after the 2-byte header is "name,message"; a comma inside the message
            // is kept, since only the first comma separates the name.
            string result = Public.TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            string[] info = result.Split(new char[] { ',' }, 2);
            string msg = info[1];
            // The partner's name is wrapped in SpeakNameCode markers on both sides.
            string srcNickName = SpeakNameCode + info[0] + SpeakNameCode;
            string meString = Utility.RentetiaUtility.GetSystemMsg(30012);
            // Sent: "me" + partner + "】：" + text. Received: "【" + partner + "】" + system message
            // 40 + "：" + text.
            string tempString = IsFromSelf ? meString : srcNickName;
            string toString = IsFromSelf ? srcNickName : meString;

            string message = string.Empty;
            if (IsFromSelf)
                message = tempString + toString + "】：" + msg;
            else
            {
                // Keeps one entry per player who has whispered to this user, in a list shared with
                // PanelBilkReport.
                if (!PanelBilkReport.m_nameChated.Contains(info[0])) PanelBilkReport.m_nameChated.Add(info[0]);
                message = "【" + tempString + "】" + Utility.RentetiaUtility.GetSystemMsg(40) + "：" + msg;
            }

            // The partner's marked name is passed in both directions, so either kind of line
            // identifies the conversation.
            m_ChatTextMgr.AddMessage(message, MessageType.Whisper, srcNickName, string.Empty, IsFromSelf);

            return true;
        }

        public static bool RcvWhisperErrorMessage(ref byte[] Data)
        {
            // Byte 2 is the error code; codes 1 and 2 map to system messages, and any other code
            // is shown as a number.
            switch (Data[2])
            {
                case 1: UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(30010)); break;
                case 2: UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(30011)); break;
                default: UIMsgBox.Show("Error code" + Data[2]); break;
            }

            return true;
        }

        public void OpenWhisperPage(string PlayerName, int Type = 0)
        {
            // Type 1 first opens the chat panel through the launch bar if it is hidden; the
            // default, 0, only opens the whisper in the text manager.
            if (Type == 1)
            {
                if (gameObject.activeSelf == false)
                {
                    XMain.instance.lobby.launchBar.SwitchChat();
                }
            }

            m_ChatTextMgr.OpenWhisper(PlayerName);
        }

        public void OnCloseChatClick()
        {
            if (m_ChannelListMgr != null)
            {
                m_ChannelListMgr.SetVisibile(false);
            }
            if (m_PlayerListMgr != null)
            {
                m_PlayerListMgr.SetVisibile(false);
            }

            // Hides both side lists, then toggles the chat panel closed through the launch bar.
            XMain.instance.lobby.launchBar.SwitchChat();
        }

    }
}
