/*
 * Controls the sticker picker panel: a toggle button opens it, a click outside closes it, and
 * picking a sticker either sends it or inserts it as text. The state of the custom-sticker
 * uploader is tracked from its enable and disable events, and while the uploader is open, outside
 * clicks leave the panel open.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Lobby
{
    public class StickerBrowser : MonoBehaviour
    {
        [SerializeField]
        UIButton toggleButton;

        [SerializeField]
        StickerListView listView;

        [SerializeField]
        CustomStickerUploader customStickerUploader;

        [SerializeField]
        UIInput textMessageInput;

        [SerializeField]
        StickerMessageSender normalSender;

        [SerializeField]
        CustomStickerMessageSender customSender;

        [SerializeField]
        ChatRoom chatRoom;

        /// <summary>
        /// Frame of the last outside click. The open button ignores clicks in that same frame, so a
        /// click that closed the panel by landing on the button does not reopen it at once.
        /// </summary>
        int mFrameOfClickOutside;
        bool mIsUploaderOpened;

        void Awake()
        {
            Utility.ClickOutsideEventListener.Get(gameObject).OnClickOutside += HandleClickOutside;
            EventDelegate.Add(toggleButton.onClick, HandleClickOpenButton);
            listView.OnClickSticker += HandleClickSticker;

            customStickerUploader.gameObject.OnEnableAsObservable().Subscribe(x =>
            {
                mIsUploaderOpened = true;
            });

            customStickerUploader.gameObject.OnDisableAsObservable().Subscribe(x =>
            {
                mIsUploaderOpened = false;
            });
        }

        void HandleClickOpenButton()
        {
            if (mFrameOfClickOutside != Time.frameCount)
            {
                // Opening the panel also closes the top bar's channel and player lists when the
                // chat room has a top bar.
                NGUITools.SetActive(gameObject, true);

                UIChatTopBar topBar = chatRoom.GetComponentInChildren<UIChatTopBar>();
                if (topBar != null)
                {
                    topBar.CloseChannelList();
                    topBar.ClosePlayerList();
                }
            }
        }

        void HandleClickOutside()
        {
            if (mIsUploaderOpened)
            {
                return;
            }

            mFrameOfClickOutside = Time.frameCount;
            NGUITools.SetActive(gameObject, false);
        }

        void HandleClickSticker(StickerInfo info)
        {
            try
            {
                var normalSticker = info as NormalStickerInfo;
                if (normalSticker != null)
                {
                    normalSender.SendSticker(normalSticker);
                    NGUITools.SetActive(gameObject, false);
                    return;
                }

                var emojiSticker = info as EmojiStickerInfo;
                if (emojiSticker != null)
                {
                    // A char plus a string concatenates, giving the prefix character followed by
                    // the name, which is the form EmojiStickerInfo.IsMatch recognises in message
                    // text; the panel stays open so several emoji can be added.
                    string prefix = emojiSticker.PrefixChar + emojiSticker.Name;
                    textMessageInput.value += prefix;
                    return;
                }

                var customSticker = info as CustomStickerInfo;
                if (customSticker != null)
                {
                    customSender.SendCustomSticker(customSticker);
                    NGUITools.SetActive(gameObject, false);
                    return;
                }
            }
            catch (System.Exception e)
            {
                // Any exception from sending is shown to the user and the panel closes, whichever
                // sticker type failed.
                UIMsgBox.Show(e.Message);
                NGUITools.SetActive(gameObject, false);
            }
        }

        public void OpenStickerUploader(int indexOfSticker)
        {
            customStickerUploader.IndexOfSticker = indexOfSticker;
            customStickerUploader.OpenPage();
        }

        public void HideStickerUploader()
        {
            customStickerUploader.HidePage();
        }
    }
}
