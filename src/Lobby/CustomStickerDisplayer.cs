/*
 * Shows a popup with one custom sticker. Show asks the custom sticker manager for a subscription
 * to a resource named by the file name plus a fixed suffix. The popup first displays a loading
 * texture, then swaps in the sticker texture when it loads, or at once if it is already loaded. A
 * failure shows an error texture. The image is scaled to a clamped height inside a frame. If a URL
 * was given, clicking the image opens an OK/Cancel message that opens the URL on OK, and disabling
 * the popup removes any message still open.
 */
using System;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Custom sticker displayer.
    /// </summary>
    public class CustomStickerDisplayer : MonoBehaviour
    {
        [SerializeField] UITexture image;
        [SerializeField] UISprite frame;
        [SerializeField] UIButton closeBtn;

        [SerializeField] Texture2D textureForLoading;
        [SerializeField] Texture2D textureForError;

        /// <summary>
        /// Subscription for the sticker currently shown. It is disposed and replaced whenever a
        /// different file name is shown.
        /// </summary>
        private CustomStickerSubscription mSubscription;
        /// <summary>
        /// File name last shown successfully. It is reset to empty after a failure, so the same
        /// name is requested again next time.
        /// </summary>
        private string mLastFileName = string.Empty;
        private string mQRCodeURL = string.Empty;
        /// <summary>
        /// Text of the message box this popup has open. OnDisable uses it to remove that exact
        /// message.
        /// </summary>
        private string mMessageBoxContent = string.Empty;

        private void Awake()
        {
            UIEventListener.Get(image.gameObject).onClick += HandleOnClickImage;
            EventDelegate.Add(closeBtn.onClick, HandleOnClickCloseBtn);
        }

        private void OnDestroy()
        {
            if (mSubscription != null)
            {
                // Detaches the loaded callback so a load that finishes after destruction does not
                // update destroyed widgets.
                mSubscription.OnLoadedTexture -= HandleOnTextureLoaded;
            }
        }

        private static readonly string NamePadding = "_original";
        /// <summary>
        /// Displayed image height is clamped to 200..640 pixels, and the width follows the native
        /// aspect ratio.
        /// </summary>
        private static readonly int MaxHeight = 640;
        private static readonly int MinHeight = 200;

        /// <summary>
        /// Instructs to show the sticker identified by the specified fileName with QRCodeURL.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="QRCodeURL">QR code url.</param>
        public void Show(string fileName, string QRCodeURL)
        {
            // For the same sticker as last time, the popup is simply reactivated with the current
            // texture and URL. Any different QRCodeURL passed in is ignored.
            if (mLastFileName.Equals(fileName))
            {
                NGUITools.SetActive(gameObject, true);
                return;
            }

            if (mSubscription != null)
            {
                mSubscription.Dispose();
                mSubscription = null;
            }

            var manager = ChatRoom.GetCustomStickerManager();
            if (manager != null && !string.IsNullOrEmpty(fileName))
            {
                // Requests the resource under the suffixed name, not the plain file name.
                mSubscription = manager.SubscribeResource(fileName + NamePadding);

                if (mSubscription != null)
                {
                    // set image to texture-for-loading
                    SetImage(textureForLoading);

                    mLastFileName = fileName;
                    mQRCodeURL = QRCodeURL;

                    // If the texture is not loaded yet, HandleOnTextureLoaded replaces the loading
                    // texture later. Otherwise the loaded texture replaces it immediately.
                    if (!mSubscription.IsLoaded)
                    {
                        mSubscription.OnLoadedTexture += HandleOnTextureLoaded;
                        mSubscription.Load();
                    }
                    else
                    {
                        SetImage(mSubscription.StickerTexture);
                    }
                }
                else
                {
                    // With no subscription, state is cleared so a later Show with the same name
                    // retries, and the error texture is shown.
                    mLastFileName = string.Empty;
                    mQRCodeURL = string.Empty;
                    SetImage(textureForError);
                }
            }
            else
            {
                mLastFileName = string.Empty;
                mQRCodeURL = string.Empty;
                SetImage(textureForError);
            }
            NGUITools.SetActive(gameObject, true);
        }

        private void HandleOnTextureLoaded(CustomStickerSubscription sender)
        {
            SetImage(sender.StickerTexture);
        }

        private void SetImage(Texture2D texture)
        {
            // A null texture, such as from a load that produced none, falls back to the error
            // texture.
            if (texture == null)
                texture = textureForError;

            image.mainTexture = texture;
            // MakePixelPerfect sizes the widget to the texture's native size, and the aspect ratio
            // below is taken from that size.
            image.MakePixelPerfect();

            float aspectRatio = (float)image.width / image.height;

            // Example: a 300x900 native image has aspect 0.333, its height clamps to 640 and its
            // width becomes 213. A 100x50 image has aspect 2, its height rises to 200 and its
            // width becomes 400.
            int height = Mathf.Clamp(image.height, MinHeight, MaxHeight);
            int width = (int)(height * aspectRatio);

            image.height = height;
            image.width = width;

            // The frame stays 6 pixels larger than the image in both dimensions.
            frame.height = height + 6;
            frame.width = width + 6;
        }

        private void HandleOnClickImage(GameObject sender)
        {
            // Without a URL, clicking the image does nothing.
            if (string.IsNullOrEmpty(mQRCodeURL))
            {
                return;
            }

            // The message is a system text followed by the URL. It is kept so OnDisable can remove
            // it if the popup closes while the box is showing.
            mMessageBoxContent = Utility.RentetiaUtility.GetSystemMsg(50052) + mQRCodeURL;

            UIMsgBox.Show(mMessageBoxContent, 
                x =>
                {
                    // yes = go to shopping.
                    Application.OpenURL(mQRCodeURL);
                    // Clears the stored text once the box is answered, leaving OnDisable nothing
                    // to remove.
                    mMessageBoxContent = string.Empty;
                }, 
                x =>
                {
                    // no = do nothing.
                    mMessageBoxContent = string.Empty;
                }, MsgBoxType.MsgBoxType_OkCancel, 0.0f);
        }

        private void HandleOnClickCloseBtn()
        {
            NGUITools.SetActive(gameObject, false);
        }

        private void OnDisable()
        {
            // Disabling the popup with its box still open removes that box.
            if (!string.IsNullOrEmpty(mMessageBoxContent))
            {
                UIMsgBox.RemoveMessage(mMessageBoxContent);
                mMessageBoxContent = string.Empty;
            }
        }
    }
}
