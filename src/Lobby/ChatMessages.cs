using System;
using System.Collections.Generic;
using System.Text;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// A chat line carrying a player's own sticker picture, loaded through the chat room's
    /// CustomStickerManager when a list item first shows it.
    /// </summary>
    public class CustomStickerMessage : BaseMessage
    {
        private static readonly Type UIElementTypeOfOther = typeof(CustomStickerMessageItem);
        private static readonly Type UIElementTypeOfSelf = typeof(SelfCustomStickerMessageItem);
        private static readonly Type UIElementTypeOld = typeof(OldCustomStickerMessageItem);

        public class Builder : BaseMessage.Builder
        {
            public Builder() : base() { }

            /// <summary>
            /// The first custom sticker unit gives the file; a ":" word gives the colon colour.
            /// </summary>
            protected override BaseMessage Get(ChatPacket arg)
            {
                if (arg == null)
                    return new CustomStickerMessage(string.Empty, string.Empty);
                CustomStickerMessage message = null;
                Color colonColor = Color.white;
                foreach (var unit in arg.ChatUnits)
                {
                    var word = unit as ChatUnitWords;
                    if (word != null && word.contentStr == ":")
                        colonColor = word.color;
                    var sticker = unit as ChatUnitCustomSticker;
                    if (sticker != null && message == null)
                        message = new CustomStickerMessage(sticker.contentStr, sticker.QRCodeURL);
                }
                if (message != null)
                    message.ColonColor = colonColor;
                return message;
            }
        }

        private readonly string mFileName;
        private readonly string mQRCodeURL;
        private CustomStickerSubscription mSubscription;
        private readonly Subject<Texture> mOnLoadedTexture = new Subject<Texture>();

        public CustomStickerMessage(string fileName, string qrCodeURL)
        {
            mFileName = fileName;
            mQRCodeURL = qrCodeURL;
        }

        public string StickerFileName { get { return mFileName; } }
        public string QRCodeURL { get { return mQRCodeURL; } }
        public Color ColonColor { get; set; }

        public bool IsTextureLoaded
        {
            get { return mSubscription != null && mSubscription.IsLoaded; }
        }

        public Texture Texture
        {
            get { return mSubscription != null ? mSubscription.StickerTexture : null; }
        }

        public IObservable<Texture> OnLoadedTextureEvent
        {
            get { return mOnLoadedTexture; }
        }

        public void LoadTexture()
        {
            if (mSubscription == null)
            {
                var manager = ChatRoom.GetCustomStickerManager();
                if (manager == null || string.IsNullOrEmpty(mFileName))
                {
                    mOnLoadedTexture.OnNext(null);
                    return;
                }
                mSubscription = manager.SubscribeResource(mFileName);
                mSubscription.OnLoadedTexture += x => mOnLoadedTexture.OnNext(x.StickerTexture);
            }
            mSubscription.Load();
        }

        public override string BriefContent
        {
            get { return "貼圖"; }
        }

        public override Type GetUIElementType()
        {
            if (mUIStyle == UIStyle.Old)
                return UIElementTypeOld;
            return mIsSentBySelf ? UIElementTypeOfSelf : UIElementTypeOfOther;
        }

        protected override void Dispose(bool disposing)
        {
            if (!mDisposed && disposing && mSubscription != null)
            {
                mSubscription.Dispose();
                mSubscription = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Sends a custom sticker (unit type 6: length-prefixed file name and url) to the chosen target.
    /// </summary>
    public class CustomStickerMessageSender : MessageSender
    {
        public void SendCustomSticker(CustomStickerInfo info)
        {
            SendCustomSticker(info.FileName);
        }

        public void SendCustomSticker(string fileName)
        {
            CheckTarget();
            CheckInterval();
            byte[] name = Encoding.Unicode.GetBytes(fileName);
            SendUnit(A.NetUtil.Concat(new byte[] { (byte)ChatConentType.CustomSticker }, A.NetUtil.ToShortBytes(name.Length), name, A.NetUtil.ToShortBytes(0)));
        }

        /// <summary>
        /// Header [0,0x11,sub] with sub 4 world, 2 channel, 3 whisper (then the length-prefixed
        /// target name), followed by the unit.
        /// </summary>
        protected void SendUnit(byte[] unit)
        {
            byte[] packet = null;
            if (mTargetType == MessageType.World)
                packet = A.NetUtil.Concat(new byte[] { 0, 0x11, 4 }, unit);
            else if (mTargetType == MessageType.Channel)
                packet = A.NetUtil.Concat(new byte[] { 0, 0x11, 2 }, unit);
            else if (mTargetType == MessageType.Whisper)
            {
                byte[] target = Encoding.Unicode.GetBytes(mTargetName.Trim());
                packet = A.NetUtil.Concat(new byte[] { 0, 0x11, 3 }, A.NetUtil.ToShortBytes(target.Length), target, unit);
            }
            if (packet != null)
                XMain.instance.send(packet);
        }
    }

    /// <summary>
    /// Shows the player's gold pig hearts in chat (unit type 100 with a 4-byte heart count).
    /// </summary>
    public class GoldPigMessageSender : CustomStickerMessageSender
    {
        public void SendChatGoldPig(int heartNumber)
        {
            CheckTarget();
            CheckInterval();
            SendUnit(A.NetUtil.Concat(new byte[] { (byte)ChatConentType.GoldPig }, A.NetUtil.ToBytes(heartNumber)));
        }
    }
}
