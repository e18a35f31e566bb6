/*
 * Shows one custom sticker slot in a sticker browser in one of four looks: an add button only, a
 * disabled change button over a loading placeholder, an enabled change button over an error image,
 * or an enabled change button over the loaded texture. BindInfo picks the look once from the bound
 * info's FileName, IsLoading, IsLoaded and Texture. It also subscribes HandleLoadingTexture and
 * HandleChangedTexture to the info's events so the slot redraws as loading progresses, and
 * UnbindInfo detaches them again. Clicking the image raises the base click event, while add and
 * change open the parent browser's uploader at this info's index in the provider.
 */
using System;
using UnityEngine;

namespace Lobby
{
    public class CustomStickerItem : StickerItem
    {
        [SerializeField] private UIWidget container;
        [SerializeField] private UIButton addButton;
        [SerializeField] private UIButton changeButton;
        [SerializeField] private UITexture image;
        [SerializeField] private Texture LoadingTexture;
        [SerializeField] private Texture ErrorTexture;

        /// <summary>
        /// Null when nothing is bound or when BindInfo received a StickerInfo that is not a
        /// CustomStickerInfo; in that case no handlers are attached and the widgets keep their
        /// previous look.
        /// </summary>
        CustomStickerInfo mInfo;

        private void Awake()
        {
            // Add and change share one handler because both lead to the same uploader; only the
            // image click reaches the base click event.
            UIEventListener.Get(image.gameObject).onClick = (x) =>
            {
                RaiseClickEvent();
            };

            EventDelegate.Add(addButton.onClick, HandleClickAddOrChanged);
            EventDelegate.Add(changeButton.onClick, HandleClickAddOrChanged);
        }

        void HandleClickAddOrChanged()
        {
            // The click is ignored unless an ancestor StickerBrowser exists and info is bound; the
            // slot position passed on is the info's index in the provider's list.
            StickerBrowser browser = GetComponentInParent<StickerBrowser>();
            if (browser != null && mInfo != null)
            {
                StickerInfoProvider provider = ChatRoom.GetStickerInfoProvider();
                int index = provider.IndexOf(mInfo);
                browser.OpenStickerUploader(index);
            }
        }

        public override float GetHeight()
        {
            // The size comes from the container widget, so it stays fixed whatever sticker is
            // bound.
            return container.height;
        }

        public override float GetWidth()
        {
            return container.width;
        }

        public override void BindInfo(StickerInfo info)
        {
            mInfo = info as CustomStickerInfo;
            if (mInfo != null)
            {
                // Handlers are attached before the look is chosen so that later loading and
                // texture events redraw this slot.
                mInfo.OnLoadingTexture += HandleLoadingTexture;
                mInfo.OnTextureChanged += HandleChangedTexture;

                // Without a file name only the add button shows, and the image and change button
                // are hidden.
                if (string.IsNullOrEmpty(mInfo.FileName))
                {
                    NGUITools.SetActive(addButton.gameObject, true);
                    NGUITools.SetActive(changeButton.gameObject, false);
                    NGUITools.SetActive(image.gameObject, false);
                    return;
                }

                // While loading, the change button stays visible but not clickable and the
                // placeholder texture fills the image.
                if (mInfo.IsLoading)
                {
                    NGUITools.SetActive(addButton.gameObject, false);
                    NGUITools.SetActive(changeButton.gameObject, true);
                    NGUITools.SetActive(image.gameObject, true);
                    changeButton.isEnabled = false;
                    image.mainTexture = LoadingTexture;
                    return;
                }

                Texture texture = mInfo.Texture;

                // Loaded with no texture counts as a failed load: the error image shows and change
                // is enabled so the sticker can be replaced.
                if (mInfo.IsLoaded && texture == null)
                {
                    NGUITools.SetActive(addButton.gameObject, false);
                    NGUITools.SetActive(changeButton.gameObject, true);
                    NGUITools.SetActive(image.gameObject, true);
                    changeButton.isEnabled = true;
                    image.mainTexture = ErrorTexture;
                    return;
                }

                // If the info has a file name but is neither loading nor loaded, no branch matches
                // and the widgets keep whatever look they had.
                if (mInfo.IsLoaded && texture != null)
                {
                    NGUITools.SetActive(addButton.gameObject, false);
                    NGUITools.SetActive(changeButton.gameObject, true);
                    NGUITools.SetActive(image.gameObject, true);
                    changeButton.isEnabled = true;
                    image.mainTexture = texture;
                    return;
                }
            }
        }

        public override void UnbindInfo()
        {
            // Requires a bound CustomStickerInfo, because it removes the handlers that BindInfo
            // added from mInfo itself.
            mInfo.OnLoadingTexture -= HandleLoadingTexture;
            mInfo.OnTextureChanged -= HandleChangedTexture;

            // Clearing the texture keeps a reused slot from briefly showing the previous sticker.
            image.mainTexture = null;
            mInfo = null;
        }

        public override StickerInfo GetInfo()
        {
            return mInfo;
        }

        private void HandleLoadingTexture()
        {
            // Acts only while the info reports loading, and gives the same look as the loading
            // branch in BindInfo.
            if (mInfo.IsLoading)
            {
                NGUITools.SetActive(addButton.gameObject, false);
                NGUITools.SetActive(changeButton.gameObject, true);
                NGUITools.SetActive(image.gameObject, true);
                changeButton.isEnabled = false;
                image.mainTexture = LoadingTexture;
                return;
            }
        }

        private void HandleChangedTexture(Texture texture)
        {
            // Uses the texture passed with the event rather than mInfo.Texture, and does nothing
            // unless the info reports loaded.
            if (mInfo.IsLoaded && texture == null)
            {
                NGUITools.SetActive(addButton.gameObject, false);
                NGUITools.SetActive(changeButton.gameObject, true);
                NGUITools.SetActive(image.gameObject, true);
                changeButton.isEnabled = true;
                image.mainTexture = ErrorTexture;
                return;
            }

            if (mInfo.IsLoaded && texture != null)
            {
                NGUITools.SetActive(addButton.gameObject, false);
                NGUITools.SetActive(changeButton.gameObject, true);
                NGUITools.SetActive(image.gameObject, true);
                changeButton.isEnabled = true;
                image.mainTexture = texture;
                return;
            }
        }
    }
}
