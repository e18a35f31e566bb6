/*
 * Sends a sticker chat message. SendSticker runs the base class target and interval checks, reads
 * the sticker number from the sticker's name and builds a packet for the current target type. Each
 * packet holds a three-byte header whose last byte varies by target, a type byte 0x04 and the
 * sticker number. Whisper packets also carry the trimmed target name, as length-prefixed UTF-16,
 * between header and type.
 */
using UnityEngine;
using System;
using System.Text;

namespace Lobby
{
    /// <summary>
    /// 貼圖訊息發送器
    /// </summary>
    public class StickerMessageSender : MessageSender
    {
        /// <summary>
        /// 發送貼圖
        /// </summary>
        /// <param name="info"></param>
        public void SendSticker(NormalStickerInfo info)
        {
            CheckTarget();

            CheckInterval();

            // int.Parse throws if the name is not a whole number, so nothing is sent.
            var stickerNumber = int.Parse(info.Name);

            byte[] finalByte = null;
            if (mTargetType == MessageType.World)
            {
                finalByte = CreateWorldMessageBytes(stickerNumber);
            }
            else if (mTargetType == MessageType.Channel)
            {
                finalByte = CreateChannelMessageBytes(stickerNumber);
            }
            else if (mTargetType == MessageType.Whisper)
            {
                finalByte = CreatePlayerMessageBytes(mTargetName, stickerNumber);
            }
            // Target types other than World, Channel and Whisper build no packet, so nothing is
            // sent.
            if (finalByte != null)
            {
                bool result = XMain.instance.send(finalByte);
            }
        }

        private byte[] CreateWorldMessageBytes(int stickerNumber)
        {
            byte[] headerBytes = new byte[] { 0x00, 0x11, 0x04 };
            byte[] typeBytes = new byte[] { 0x04 };
            byte[] stickerNumberBytes = ByteUtility.GetIntBytes(stickerNumber);
            byte[] finalByte = ByteUtility.Combine(
                headerBytes,
                typeBytes,
                stickerNumberBytes);
            return finalByte;
        }

        private byte[] CreateChannelMessageBytes(int stickerNumber)
        {
            byte[] headerBytes = new byte[] { 0x00, 0x11, 0x02 };
            byte[] typeBytes = new byte[] { 0x04 };
            byte[] stickerNumberBytes = ByteUtility.GetIntBytes(stickerNumber);
            byte[] finalByte = ByteUtility.Combine(
                headerBytes,
                typeBytes,
                stickerNumberBytes);
            return finalByte;
        }

        private byte[] CreatePlayerMessageBytes(string targetPlayer, int stickerNumber)
        {
            byte[] headerBytes = new byte[] { 0x00, 0x11, 0x03 };
            // Encoding.Unicode is UTF-16, so a 5-character name gives 10 bytes, and the prefix is
            // built from that byte count, not the character count.
            byte[] playerNameBytes = Encoding.Unicode.GetBytes(targetPlayer.Trim());
            byte[] playerNameCountBytes = ByteUtility.GetLengthBytes(playerNameBytes.Length);
            byte[] typeBytes = new byte[] { 0x04 };
            byte[] stickerNumberBytes = ByteUtility.GetIntBytes(stickerNumber);
            byte[] finalByte = ByteUtility.Combine(
                headerBytes,
                playerNameCountBytes,
                playerNameBytes,
                typeBytes,
                stickerNumberBytes);
            return finalByte;
        }
    }
}
