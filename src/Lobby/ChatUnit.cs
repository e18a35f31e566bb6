using System;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// A chat message units.
    /// </summary>
    public class ChatUnit
    {
        /// <summary>
        /// The type of the chat conent.
        /// </summary>
        public ChatConentType contentType;

        /// <summary>
        /// The string of the content.
        /// </summary>
        public string contentStr = string.Empty;

        /// <summary>
        /// Convert the ChatUnit to pure words.
        /// </summary>
        /// <returns>
        /// A string that only contains pure words.
        /// </returns>
        public virtual string ToPureWords()
        {
            return contentStr;
        }

        /// <summary>
        /// Print debug message.
        /// </summary>
        /// <returns>
        /// A string. Debug message.
        /// </returns>
        public override string ToString()
        {
            return string.Format("Type: ChatUnit, ContentType: {0}, Content: {1}", contentType, contentStr);
        }

        /// <summary>
        /// Convert the ChatUnit to NGUI BBCode.
        /// </summary>
        /// <returns>
        /// A BBCode string format supported by NGUI label.
        /// </returns>
        public virtual string ToBBCode()
        {
            return "ContentType: " + contentType.ToString();
        }
    }

    /// <summary>
    /// A message unit that contains color information.
    /// </summary>
    public class ChatUnitWithColor : ChatUnit
    {
        /// <summary>
        /// The string of the color with hexadecimal format.
        /// </summary>
        public string colorStr;
        /// <summary>
        /// The Color32.
        /// </summary>
        public Color32 color;

        /// <summary>
        /// Alpha is always 255; colorStr is six hex digits without brackets, ready for an NGUI tag.
        /// </summary>
        public ChatUnitWithColor(byte r, byte g, byte b, string content)
        {
            color = new Color32(r, g, b, 255);
            colorStr = NGUIMath.DecimalToHex8(r) + NGUIMath.DecimalToHex8(g) + NGUIMath.DecimalToHex8(b);
            contentStr = content;
        }

        public override string ToBBCode()
        {
            // Wraps the content in an NGUI colour tag, where "[-]" restores the previous colour.
            return String.Format("[{0}]{1}[-]", colorStr, contentStr);
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitWithColor, ContentType: {0}, Content: {1}, Color: {2}", contentType, contentStr, colorStr);
        }
    }

    /// <summary>
    /// The message unit that contains a nickname or a playername.
    /// </summary>
    public class ChatUnitNickName : ChatUnitWithColor
    {
        /// <summary>
        /// Base constructor already sets contentStr; the reassignment changes nothing.
        /// </summary>
        public ChatUnitNickName(byte r, byte g, byte b, string content) : base(r, g, b, content) 
        {
            contentType = ChatConentType.NickName;
            contentStr = content;
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitNickName, ContentType: {0}, Content: {1}, Color: {2}", contentType, contentStr, colorStr) ;
        }
    }

    /// <summary>
    /// The message unit that contains a nickname-with-head.
    /// </summary>
    public class ChatUnitNickNameWithHead : ChatUnitNickName
    {
        public ChatUnitNickNameWithHead(byte r, byte g, byte b, string content) : base(r, g, b, content)
        {
            contentType = ChatConentType.NickNameWithHead;
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitNickNameWithHead, ContentType: {0}, Content: {1}, Color: {2}", contentType, contentStr, colorStr);
        }
    }

    /// <summary>
    ///  The message unit that contains pure words.
    /// </summary>
    public class ChatUnitWords : ChatUnitWithColor
    {
        public ChatUnitWords(byte r, byte g, byte b, string content) : base(r, g, b, content) 
        {
            contentType = ChatConentType.Words;
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitWords, ContentType: {0}, Content: {1}, Color: {2}", contentType, contentStr, colorStr);
        }
    }

    /// <summary>
    /// The message unit that contains a sticker.
    /// </summary>
    public class ChatUnitSticker : ChatUnit
    {
        /// <summary>
        /// The sticker's number.
        /// </summary>
        public int stickerNumber;

        public ChatUnitSticker(int number)
        {
            contentType = ChatConentType.Sticker;
            stickerNumber = number;
            // Zero-pads to six digits, e.g. 42 becomes "000042".
            contentStr = stickerNumber.ToString("D6"); //< D：表示“Decimal”十進位，不足6位補0
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitSticker, ContentType: {0}, Content: {1}", contentType, contentStr);
        }
    }

    /// <summary>
    /// The message unit that contains a custom sticker.
    /// </summary>
    public class ChatUnitCustomSticker : ChatUnit
    {
        private string mQRCodeURL = string.Empty;
        public ChatUnitCustomSticker(string a_content, string a_url)
        {
            contentType = ChatConentType.CustomSticker;
            contentStr = a_content;
            mQRCodeURL = a_url;
        }

        public string QRCodeURL
        {
            get { return mQRCodeURL; }
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitCustomSticker, ContentType: {0}, Content: {1}", contentType, contentStr);
        }
    }

    /// <summary>
    /// The message unit that contains a custom sound.
    /// </summary>
    public class ChatUnitCustomSound : ChatUnit
    {
        /// <summary>
        /// The url argument is not stored.
        /// </summary>
        public ChatUnitCustomSound(string a_content, string a_url)
        {
            contentType = ChatConentType.CustomSound;
            contentStr = a_content;
        }

        public override string ToString()
        {
            return String.Format("Type: ChatUnitCustomSound, ContentType: {0}, Content: {1}", contentType, contentStr);
        }
    }

    /// <summary>
    /// The message unit that contains a Gold-Pig.
    /// </summary>
    public class ChatUnitGoldPig : ChatUnit
    {
        /// <summary>
        /// The heart number.
        /// </summary>
        public ChatUnitGoldPig(int heartNumber)
        {
            contentType = ChatConentType.GoldPig;
            // contentStr stays empty for this unit, so ToPureWords returns an empty string.
            this.HeartNumber = heartNumber;
        }

        /// <summary>
        /// Gets the heart number.
        /// </summary>
        public int HeartNumber
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// The message unit that contains a card item.
    /// </summary>
    public class ChatUnitCard : ChatUnitWithColor
    {
        public int cardNumber;
        /// <summary>
        /// The displayed text is the item name looked up by number at construction time.
        /// </summary>
        public ChatUnitCard(byte r, byte g, byte b, int number) : 
            base(r, g, b, ItemInfo.getItemInfo(number).itemName) 
        {
            contentType = ChatConentType.Card;
            cardNumber = number;
        }
    }
     
}
