/*
 * Sends a text chat message after cleaning and checking it. SendText runs the base class target
 * and interval checks, strips NGUI markup symbols and trims the result. It throws
 * InvalidProgramException for empty text or a prohibited word, then builds a packet for the
 * current target type and passes it to XMain.instance.send.
 */
using UnityEngine;
using System;
using System.Text;

namespace Lobby
{
    /// <summary>
    /// 文字訊息發送器
    /// </summary>
    public class TextMessageSender : MessageSender
    {
        /// <summary>
        /// 違規用詞過濾器
        /// </summary>
        [SerializeField]
        private ProhibitedWord prohitedWord;

        /// <summary>
        /// 發送文字
        /// </summary>
        /// <param name="text"></param>
        public void SendText(string text)
        {
            CheckTarget();

            CheckInterval();

            // 判斷文字內容是否為空或是違規用語
            string preStrip = text;
            string aftStrip = NGUIText.StripSymbols(preStrip);

            // Stripping repeats until a pass changes nothing, so symbols that only form once an
            // earlier pass removed others are stripped too.
            while (!preStrip.Equals(aftStrip))
            {
                preStrip = aftStrip;
                aftStrip = NGUIText.StripSymbols(aftStrip);
            }
            // Trimming comes after stripping, so text made only of markup and spaces counts as
            // empty.
            text = aftStrip.Trim();
            CheckEmptyContent(text);
            // The prohibited-word check runs on the cleaned text, the same text that is sent.
            CheckProhibitedWord(text);

            // 封包內容
            byte[] finalByte = null;
            if (mTargetType == MessageType.World)
            {
                finalByte = CreateWorldMessageBytes(text);
            }
            else if (mTargetType == MessageType.Channel)
            {
                finalByte = CreateChannelMessageBytes(text);
            }
            else if (mTargetType == MessageType.Whisper)
            {
                finalByte = CreatePlayerMessageBytes(mTargetName, text);
            }
            // Other target types build no packet, so nothing is sent.
            if (finalByte != null)
            {
                bool result = XMain.instance.send(finalByte);
            }
        }

        private byte[] CreateWorldMessageBytes(string text)
        {
            byte[] headerBytes = new byte[] { 0x00, 0x11, 0x04 };
            byte[] typeBytes = new byte[] { 0x03 };
            byte[] textBytes = Encoding.Unicode.GetBytes(text);
            // The length prefix is the UTF-16 byte count; "hi" gives 4. The layout is header, type
            // 0x03, length, then text.
            byte[] textCountBytes = ByteUtility.GetLengthBytes(textBytes.Length);
            byte[] finalByte = ByteUtility.Combine(
                headerBytes,
                typeBytes,
                textCountBytes,
                textBytes);
            return finalByte;
        }

        private byte[] CreateChannelMessageBytes(string text)
        {
            byte[] headerBytes = new byte[] { 0x00, 0x11, 0x02 };
            byte[] typeBytes = new byte[] { 0x03 };
            byte[] textBytes = Encoding.Unicode.GetBytes(text);
            byte[] textCountBytes = ByteUtility.GetLengthBytes(textBytes.Length);
            byte[] finalByte = ByteUtility.Combine(
                headerBytes,
                typeBytes,
                textCountBytes,
                textBytes);
            return finalByte;
        }

        private byte[] CreatePlayerMessageBytes(string targetPlayer, string text)
        {
            // Whisper packets put the trimmed, length-prefixed target name between header and
            // type, followed by the same length-prefixed text.
            byte[] headerBytes = new byte[] { 0x00, 0x11, 0x03 };
            byte[] playerNameBytes = Encoding.Unicode.GetBytes(targetPlayer.Trim());
            byte[] playerNameCountBytes = ByteUtility.GetLengthBytes(playerNameBytes.Length);
            byte[] typeBytes = new byte[] { 0x03 };
            byte[] textBytes = Encoding.Unicode.GetBytes(text);
            byte[] textCountBytes = ByteUtility.GetLengthBytes(textBytes.Length);
            byte[] finalByte = ByteUtility.Combine(
                headerBytes,
                playerNameCountBytes,
                playerNameBytes,
                typeBytes,
                textCountBytes,
                textBytes);
            return finalByte;
        }

        /// <summary>
        /// 檢察是否為空內容
        /// </summary>
        protected void CheckEmptyContent(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // Failures are reported by throwing, so nothing after this check runs and no
                // packet is built.
                throw new InvalidProgramException("發話內容不得為空白");
            }
        }

        /// <summary>
        /// 檢查違規用語
        /// </summary>
        protected void CheckProhibitedWord(string text)
        {
            string word = prohitedWord.FindFromText(text);
            if (!string.IsNullOrEmpty(word))
            {
                // The message joins system message 128 with the offending word in quotes.
                throw new InvalidProgramException( string.Format("{0} ' {1} '", Utility.RentetiaUtility.GetSystemMsg(128), word));
            }
        }
    }
}
