/*
 * Builds and sends the packet for a custom voice chat message, picking one of three byte layouts
 * from the current target type. Each layout is a three-byte header, a one-byte marker, a length
 * field and the UTF-16 file name; whisper packets also place the trimmed target name and its
 * length between the header and the marker.
 */
using System;
using System.Text;


namespace Lobby
{
    public class CustomVoiceMessageSender : MessageSender
    {
        public CustomVoiceMessageSender() { }

        /// <summary>
        /// CheckTarget and CheckInterval run before any bytes are built; a target type other than
        /// world, channel or whisper leaves data null, so nothing is sent.
        /// </summary>
        public void SendCustomSticker(string fileName)
        {
            CheckTarget();
            CheckInterval();
            byte[] data = null;
            if (mTargetType == MessageType.World)
            {
                data = CreateWorldMessageBytes(fileName);
            }
            else if (mTargetType == MessageType.Channel)
            {
                data = CreateChannelMessageBytes(fileName);
            }
            else if (mTargetType == MessageType.Whisper)
            {
                data = CreatePlayerMessageBytes(mTargetName, fileName);
            }
            if (data != null)
            {
                XMain.instance.send(data);
            }
        }

        byte[] CreateWorldMessageBytes(string fileName)
        {
            // The three headers share their first two bytes and differ only in the last one, one
            // value per target kind.
            byte[] type = new byte[3]
            {
                  0,
                  17,
                  4,
	        };
            byte[] customSound = new byte[1] { 7 };
            // Encoding.Unicode is UTF-16 little-endian, so "ab.ogg" becomes 12 bytes and the
            // length field holds 12, a byte count rather than a character count.
            byte[] file = Encoding.Unicode.GetBytes(fileName);
            byte[] fileLength = A.NetUtil.ToShortBytes(file.Length);
            byte[] all = A.NetUtil.Concat(new byte[][] { type, customSound, fileLength, file });
            return all;
        }

        byte[] CreateChannelMessageBytes(string fileName)
        {
            byte[] type = new byte[3]
            {
                  0,
                  17,
                  2,
	        };
            byte[] customSound = new byte[1] { 7 };
            byte[] file = Encoding.Unicode.GetBytes(fileName);
            byte[] fileLength = A.NetUtil.ToShortBytes(file.Length);
            byte[] all = A.NetUtil.Concat(new byte[][] { type, customSound, fileLength, file });
            return all;
        }

        byte[] CreatePlayerMessageBytes(string targetPlayer, string fileName)
        {
            byte[] type = new byte[3]
            {
                  0,
                  17,
                  3,
	        };
            // The name is trimmed before encoding, and its length field counts the trimmed name's
            // bytes.
            byte[] name = Encoding.Unicode.GetBytes(targetPlayer.Trim());
            byte[] nameLength = A.NetUtil.ToShortBytes(name.Length);
            byte[] customSound = new byte[1] { 7 };
            byte[] file = Encoding.Unicode.GetBytes(fileName);
            byte[] fileLength = A.NetUtil.ToShortBytes(file.Length);
            // Whisper order: header, name length, name, marker, file length, file.
            byte[] all = A.NetUtil.Concat(new byte[][] { type, nameLength, name, customSound, fileLength, file });
            return all;
        }
    }
}
