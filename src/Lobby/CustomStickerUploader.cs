/*
 * Lets the player pick an image from the gallery or camera and upload it as the custom sticker at
 * IndexOfSticker. Each pick button shows a loading overlay and calls MediaUtils.PickImage with
 * this object as the listener; OnResult removes the overlay and then either shows the pick error
 * or starts UploadFile. UploadFile chains LoadFile, a coroutine that reads the picked file through
 * WWW, into StickerUtils.UploadImage. It then writes the returned file name, with its extension
 * removed, into the matching CustomStickerInfo, and on completion or error deletes the picked file
 * and shows a message. mUploadTask keeps the chain so that disabling the page can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Utility;
using Obravo.UtilityLib.Media;

namespace Lobby
{
    public class CustomStickerUploader : MonoBehaviour, IPickImageListener
    {
        [SerializeField] private GameObject page;
        [SerializeField] private UIButton pickFromGalleryBtn;
        [SerializeField] private UIButton pickFromCameraBtn;
        [SerializeField] private UIButton closeBtn;

        /// <summary>
        /// The slot index sent with the upload; the property setter keeps it zero or above.
        /// </summary>
        private int mIndexOfSticker;
        /// <summary>
        /// Set while an upload chain is running; the error and completion handlers set it back to
        /// null.
        /// </summary>
        private IDisposable mUploadTask;
        
        private void Awake()
        {
            EventDelegate.Add(pickFromGalleryBtn.onClick, OpenGallery);
            EventDelegate.Add(pickFromCameraBtn.onClick, OpenCamera);
            EventDelegate.Add(closeBtn.onClick, HidePage);
        }

        public int IndexOfSticker
        {
            get { return this.mIndexOfSticker; }
            // Negative values clamp to zero, so for example -3 is stored as 0 while 4 stays 4.
            set { this.mIndexOfSticker = Mathf.Max(0, value); }
        }
        
        public void OpenPage()
        {
            NGUITools.SetActive(page, true);
        }

        public void HidePage()
        {
            NGUITools.SetActive(page, false);
        }

        private void OnDisable()
        {
            // Disabling the page, for example through HidePage, cancels any upload still in
            // progress.
            CancelUploadFile();
        }

        private void OpenGallery()
        {
            XMain.instance.ShowLoading();
            // Passing this as the listener makes the picker report back through OnResult.
            MediaUtils.PickImage(MediaUtils.ImageSource.Gallery, 600, this);
        }

        private void OpenCamera()
        {
            XMain.instance.ShowLoading();
            MediaUtils.PickImage(MediaUtils.ImageSource.Camera, 600, this);
        }

        public void OnResult(PickImageResult result)
        {
            // The overlay from OpenGallery or OpenCamera is removed first, whether the pick
            // succeeded or failed.
            XMain.instance.DestroyLoading();
            if (result.Error == PickImageResult.ResultError.None)
            {
                UploadFile(result.ImagePath);
            }
            else
            {
                string errorMsg = RentetiaUtility.GetPickImageErrorMessage(result.Error);
                UIMsgBox.Show(errorMsg, null, null, MsgBoxType.MsgBoxType_Ok);
            }
        }

        private void UploadFile(string filePath)
        {
            // This overlay stays up until the chain completes, fails or is cancelled.
            XMain.instance.ShowLoading();

            mUploadTask = LoadFile(filePath)
            .SelectMany((x) =>
            {
                // SelectMany starts the upload only after the file has loaded, sending the player
                // name, slot index, the decoded texture and its PNG encoding.
                return StickerUtils.UploadImage(BasicInfo.playerName, mIndexOfSticker, x.texture, x.texture.EncodeToPNG());
            })
            .Subscribe
            (
                (x) => 
                {
                    StickerInfoProvider provider = ChatRoom.GetStickerInfoProvider();
                    // The index returned by the upload selects the info to update; if no
                    // CustomStickerInfo is at that index, the result is not stored.
                    CustomStickerInfo info = provider.GetInfoAt<CustomStickerInfo>(x.index);
                    if(info != null)
                    {
                        info.FileName = StickerUtils.TryRemoveFileExtension(x.fileName);
                    }
                },
                (e) =>
                {
                    mUploadTask = null;
                    // The picked file is deleted on both error and success, and a failed delete is
                    // ignored.
                    TryDeleteFile(filePath);

                    UIMsgBox.Show(e.Message, null, null, MsgBoxType.MsgBoxType_Ok);
                    XMain.instance.DestroyLoading();
                },
                () =>
                {
                    mUploadTask = null;
                    TryDeleteFile(filePath);

                    // The success box hides the page once it is acknowledged.
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21211), (x) => {
                        HidePage();
                    }, null, MsgBoxType.MsgBoxType_Ok);

                    XMain.instance.DestroyLoading();
                }
            );
        }

        private void CancelUploadFile()
        {
            if(mUploadTask != null)
            {
                // After Dispose the chain's error and completion handlers no longer run, so the
                // overlay is removed here instead.
                mUploadTask.Dispose();
                XMain.instance.DestroyLoading();
            }
        }

        private IObservable<WWW> LoadFile(string filePath)
        {
            // FromCoroutine runs the iterator below, and the token signals cancellation when the
            // subscription is disposed.
            return UniRx.Observable.FromCoroutine<WWW>((observer, cancellationToken) => LoadFile(filePath, observer, cancellationToken));
        }

        private IEnumerator LoadFile(string filePath, IObserver<WWW> observer, UniRx.CancellationToken cancellationToken)
        {
            if (System.IO.File.Exists(filePath) == false)
            {
                string errMsg = RentetiaUtility.GetSystemMsg(21205);
                observer.OnError(new Exception(errMsg));
                yield break;
            }

            // The path is turned into a local file URL so WWW can read it.
            WWW loader = new WWW("file:///" + filePath);

            // Waits one frame at a time until the load finishes, reports an error or is cancelled.
            while (!loader.isDone && string.IsNullOrEmpty(loader.error) && !cancellationToken.IsCancellationRequested)
                yield return null;

            // A cancelled load ends quietly, without calling OnNext or OnError.
            if (cancellationToken.IsCancellationRequested)
                yield break;

            if (string.IsNullOrEmpty(loader.error) == false)
            {
                string errMsg = RentetiaUtility.GetSystemMsg(21204) + loader.error;
                observer.OnError(new Exception(errMsg));
                yield break;
            }

            // A null byte array and an empty one produce different error messages.
            if (loader.bytes == null)
            {
                string errMsg = RentetiaUtility.GetSystemMsg(21204);
                observer.OnError(new Exception(errMsg));
                yield break;
            }

            if (loader.bytes.Length == 0)
            {
                string errMsg = RentetiaUtility.GetSystemMsg(21206);
                observer.OnError(new Exception(errMsg));
                yield break;
            }

            // On success the loader is pushed exactly once and then the sequence completes, which
            // lets SelectMany run the upload a single time.
            observer.OnNext(loader);
            observer.OnCompleted();
        }

        private void TryDeleteFile(string filePath)
        {
            // Errors from the delete are swallowed so that cleanup cannot throw inside the upload
            // handlers.
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch
            {}
        }
    }
}
