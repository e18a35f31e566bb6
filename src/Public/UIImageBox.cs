/*
 * Shows an image in a box that can close itself after a countdown, and uploads the image as a chat
 * sticker. Show may start a once-per-second timer that ends in onClickCancel, which stops it,
 * restores the cancel label and destroys the object. onClickChatSubmitBtn copies and rescales the
 * shown texture, then subscribes to an upload whose handle serves as a busy flag. The loading
 * overlay stays up until the upload errors or completes, and completion closes the box.
 */
using Lobby;
using System;
using UniRx;
using UnityEngine;

namespace Public
{
    public class UIImageBox : MonoBehaviour
    {
        public UILabel    title;
        public UIButton   btnSave;
        public UIButton   btnShare;
        public UIButton   btnCancel;
        public UITexture  image;
        public UILabel    lblCancel;
               
        /// <summary>
        /// Seconds left in the auto-close countdown; -1 means no countdown is running.
        /// </summary>
        private int       countDown  = -1;
        private string    strCancel  = string.Empty;
        /// <summary>
        /// Non-null while an upload is pending; it blocks a second submit and is cleared on error
        /// or completion.
        /// </summary>
        private IDisposable mUploadImageSubs = null;

        private Texture2D finalTex = null;

        /// <summary>
        /// Clears the lobby's reference to this box unless the app is shutting down, then disposes
        /// any pending upload and hides its overlay. Completion nulls mUploadImageSubs before
        /// closing, so the overlay is not hidden twice.
        /// </summary>
        void OnDestroy()
        {
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.imageBox = null;
                    }
                }
            }

            if (mUploadImageSubs != null)
            {
                if (!XMain.isDestroy)
                {
                    XMain.instance.DestroyLoading();
                }
                mUploadImageSubs.Dispose();
                mUploadImageSubs = null;
            }
        }

        /// <summary>
        /// 取消 按下
        /// </summary>        
        public void onClickCancel(GameObject go)
        {            
            // Stops the timer first so doCountDown does not fire again on a box being destroyed.
            CancelInvoke("doCountDown");

            this.gameObject.SetActive(false);
            UIEventListener.Get(btnSave.gameObject).onClick = null;
            UIEventListener.Get(btnShare.gameObject).onClick = null;
            lblCancel.text = strCancel;
            Destroy(this.gameObject);
        }
        
        public void onClickChatSubmitBtn()
        {
            if (mUploadImageSubs != null)
                return;            

            Texture2D loadedTexture = image.mainTexture as Texture2D;
            if (null == loadedTexture)
                return;

            if (null == finalTex)
                finalTex = new Texture2D(2, 2);            

            // Round-trips the displayed texture through PNG into finalTex, giving a separate
            // texture to scale and upload.
            bool result = finalTex.LoadImage(loadedTexture.EncodeToPNG());

            // The target size comes from the helper with an 800 by 450 bound, and finalTex is
            // scaled to it before encoding.
            int[] tmp = TextureScale.getPicWidthAndHeigth(finalTex.width, finalTex.height, 800f, 450f);
            int newWidth = tmp[0];
            int newHeight = tmp[1];

            TextureScale.Bilinear(finalTex, newWidth, newHeight);

            // 顯示Loading
            XMain.instance.ShowLoading();
            

            // On error the box stays open and the handle is cleared so the user can retry; on
            // completion the box closes through onClickCancel.
            mUploadImageSubs = StickerUtils.UploadImage(Lobby.BasicInfo.playerName, (int)Lobby.eFileType.FILE_TYPE_IMAGE, finalTex, finalTex.EncodeToPNG())
                .Subscribe(
                onUploadImageDone
                , e =>
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50024));
                    XMain.instance.DestroyLoading();
                    mUploadImageSubs = null;
                },
                () =>
                {
                    XMain.instance.DestroyLoading();
                    mUploadImageSubs = null;
                    onClickCancel(null);
                });
        }

        /// <summary>
        /// 顯示
        /// </summary>        
        /// <param name="countdownSeconds">自動關閉秒數,0:不自動關閉</param>
        public void Show(int countdownSeconds = 0)
        {
            // Already visible: returning here keeps a second Show from starting a second
            // countdown.
            if (this.gameObject.activeSelf) return;
            this.gameObject.SetActive(true);

            if (countdownSeconds > 0)
                setCountDown(countdownSeconds);
        }
        /// <summary>
        /// 設定自動關閉秒數
        /// </summary>        
        /// <param name="seconds">秒數</param>
        private void setCountDown(int seconds)
        {       
            // 自動關閉的秒數.            
            countDown = seconds;
            // 取消按鈕文字原始記錄            
            strCancel = lblCancel.text;
            // The first tick runs at once. With seconds = 3 the label shows (3), (2), (1), (0) at
            // 0 to 3 s, and the tick at 4 s finds -1 and closes the box.
            InvokeRepeating("doCountDown", 0f, 1f);
        }
        /// <summary>
        /// 執行自動關閉秒數倒數
        /// </summary>
        private void doCountDown()
        {
            if (countDown < 0)
            {
                CancelInvoke("doCountDown");
                onClickCancel(btnCancel.gameObject);
                return;
            }

            lblCancel.text = strCancel + "(" + countDown.ToString() + ")";
            countDown--;
        }

        /// <summary>
        /// Static result handler: sends the uploaded file name without its extension as a custom
        /// sticker and opens the chat room, or shows the same system message as an upload error if
        /// no target is available or anything throws.
        /// </summary>
        private static void onUploadImageDone(StickerUtils.UploadImageResult x)
        {            
            try
            {
                var msgSender = ChatRoom.GetMessageSender<CustomStickerMessageSender>();
                if (msgSender.IsTargetAvailable())
                {
                    string newFileName = StickerUtils.TryRemoveFileExtension(x.fileName);
                    msgSender.SendCustomSticker(newFileName);
                    XMain.instance.lobby.ChatRoom.Open();
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50024));
                }                
            }
            catch
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50024));
            }            
        }
    }
}
