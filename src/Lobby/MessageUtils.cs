/*
 * Routes a chat packet to the shared builder for its kind, and extracts the sender's name and
 * color from the packet's units. Kinds are tested in a fixed order: sticker unit, gold-pig type,
 * custom sound unit, custom sticker unit, system type. A packet matching several kinds becomes the
 * first one, and anything else is built as text. The builders are static instances reused by every
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
    public class MessageUtils
    {
        private static readonly string SEND_WHISPER_MESSAGE_FIRST_WORD = "密給";

        static private readonly TextMessage.Builder TextMessageBuilder = new TextMessage.Builder();
        static private readonly StickerMessage.Builder StickerBuilder = new StickerMessage.Builder();
        static private readonly GoldPigMessage.Builder goldPigMessageBuilder = new GoldPigMessage.Builder();
        static private readonly CustomStickerMessage.Builder customStickerBuilder = new CustomStickerMessage.Builder();
        static private readonly CustomVoiceMessage.Builder customVoiceBuidler = new CustomVoiceMessage.Builder();
        static private readonly SystemMessage.Builder SystemMessageBuilder = new SystemMessage.Builder();

        public static BaseMessage CreateChatMessage(ChatPacket packet)
        {
            BaseMessage.Builder builder = null;
            // Order matters: a gold-pig packet that also carries a sticker unit is built as a
            // StickerMessage.
            if (IsSticker(packet))
            {
                builder = StickerBuilder;
            }
            else  if (IsGoldPig(packet))
            {
                builder = goldPigMessageBuilder;
            }
            else if (IsCustomVoice(packet))
            {
                builder = customVoiceBuidler;
            }
            else if (IsCustomSticker(packet))
            {
                builder = customStickerBuilder;
            }
            else if (IsSystemMessage(packet))
            {
                builder = SystemMessageBuilder;
            }
            else
            {
                builder = TextMessageBuilder;
            }

            if (builder != null)
            {
                return builder.Build(packet);
            }
            else
            {
                return null;
            }
        }

        public struct SenderInfo
        {
            public string name;
            public Color color;
        }
        /// <summary>
        /// Scans units until the first nickname unit. For whisper types, a first unit containing
        /// SEND_WHISPER_MESSAGE_FIRST_WORD marks the local player as sender, in white. A plain
        /// nickname unit then fills the name only if it is still empty but always takes its color;
        /// a nickname-with-head unit replaces both. Example: a whisper with the marker followed by
        /// a plain nickname keeps the local name but uses the nickname's color. With no nickname
        /// unit and no marker, the name stays null.
        /// </summary>
        public static SenderInfo GetSenderInfo(ChatPacket packet)
        {
            SenderInfo info = new SenderInfo();
            List<ChatUnit> chatUnits = packet.ChatUnits;
            for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
            {
                var unit = chatUnits[i];
                if (packet.Type == MessageType.Whisper ||
                    packet.Type == MessageType.GoldPigWhisper)
                {
                    if (i == 0)
                    {
                        // Uses Contains rather than equality, so the marker may sit inside longer
                        // text in that first unit.
                        if (unit.contentStr.Contains(SEND_WHISPER_MESSAGE_FIRST_WORD))
                        {
                            info.name = BasicInfo.playerName;
                            info.color = Color.white;
                        }
                    }
                }
                var noTitle = unit as ChatUnitNickName;
                if (noTitle != null)
                {
                    if (string.IsNullOrEmpty(info.name))
                    {
                        info.name = noTitle.contentStr;
                    }
                    info.color = noTitle.color;
                    break;
                }
                var title = unit as ChatUnitNickNameWithHead;
                if (title != null)
                {
                    info.name = title.contentStr;
                    info.color = title.color;
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// Matches the System, UseItem and ChannelSystem types, the same three that
        /// SystemMessage.Builder accepts.
        /// </summary>
        public static bool IsSystemMessage(ChatPacket packet)
        {
            return packet.Type == MessageType.UseItem ||
                packet.Type == MessageType.System ||
                packet.Type == MessageType.ChannelSystem;
        }
        /// <summary>
        /// True if any unit is a sticker unit; IsCustomSticker and IsCustomVoice scan the same way
        /// for their own unit types.
        /// </summary>
        public static bool IsSticker(ChatPacket packet)
        {
            List<ChatUnit> chatUnits = packet.ChatUnits;
            for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
            {
                ChatUnitSticker unit = chatUnits[i] as ChatUnitSticker;
                if (unit != null)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsCustomSticker(ChatPacket packet)
        {
            List<ChatUnit> chatUnits = packet.ChatUnits;
            for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
            {
                ChatUnitCustomSticker unit = chatUnits[i] as ChatUnitCustomSticker;
                if (unit != null)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsCustomVoice(ChatPacket packet)
        {
            List<ChatUnit> chatUnits = packet.ChatUnits;
            for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
            {
                ChatUnitCustomSound unit = chatUnits[i] as ChatUnitCustomSound;
                if (unit != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decided by packet type alone, unlike the unit-scanning checks.
        /// </summary>
        public static bool IsGoldPig(ChatPacket packet)
        {
            return packet.Type == MessageType.ChannelGoldPig ||
                packet.Type == MessageType.GoldPigWhisper;
        }
    }
}
