/*
 * Shows a chat custom sticker on this object's UITexture and opens an enlarged copy when clicked.
 * OnEnable looks the small texture up in CustomStickerMgr by the object name, cut at '@'. It marks
 * success, reveals the enlarge icon, and shows the loading label only when no texture is found.
 * OnClick acts only for names without '@' whose small sticker loaded: it fetches the large sticker
 * under the name plus largeString and passes it to the chat controller's large-sticker view.
 * ShowDownloading swaps in a placeholder texture, and CloseDownloading restores the cached one.
 */
using UnityEngine;
using Lobby;

namespace Lobby
{
    /// <summary>
    /// Deprecated
    /// </summary>
    [System.Obsolete("Deprecated")]
	public class UITextureWithCustomSticker : MonoBehaviour 
	{
        [SerializeField]
        private UILabel loadingLabel;

        [SerializeField]
        private UISprite enlargeIcon;

        [SerializeField]
        UIButton sendGiftButton;

        private UITexture mUITexture;
        /// <summary>
        /// Holds the texture replaced by the placeholder. Null means there is nothing to restore.
        /// </summary>
        private Texture mCachedTexture;

        private string mSpeakerName = null;

        private bool mIsDownloadSuccess = false;

        /// <summary>
        /// Looks the UITexture up on first use and caches it.
        /// </summary>
        public UITexture Sticker
        {
            get
            {
                if (mUITexture == null)
                {
                    mUITexture = this.GetComponent<UITexture>();
                }

                return mUITexture;
            }
        }

        public string SpeakerName
        {
            get { return mSpeakerName; }
            set
            { 
                mSpeakerName = value;
                // The gift button shows only for a non-empty speaker name that differs from the
                // local player's name.
                bool isActive = !string.IsNullOrEmpty(mSpeakerName) && !mSpeakerName.Equals(BasicInfo.playerName);
                NGUITools.SetActive(sendGiftButton.gameObject, isActive);
            }
        }

        public void SetDownloadSuccess(bool isSuccess)
        {
            mIsDownloadSuccess = isSuccess;
        }

        public bool IsDownloadSuccess()
        {
            return mIsDownloadSuccess;
        }

        public void SetEnLargeVisible(bool isVisible)
        {
            if (isVisible)
            {
                enlargeIcon.alpha = 1f;
                enlargeIcon.gameObject.SetActive(true);
            }
            else
            {
                enlargeIcon.alpha = 0f;
                enlargeIcon.gameObject.SetActive(false);
            }
        }

        public void ShowDownloading()
        {
            // The placeholder is used only when the whole chat-controller chain exists. Otherwise
            // nothing is cached and CloseDownloading does nothing.
            if(!XMain.isDestroy && XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_ChatController != null && XMain.instance.lobby.m_ChatController.m_LargeCustomSticker != null)
            {
                mCachedTexture = Sticker.mainTexture;
                Sticker.mainTexture = XMain.instance.lobby.m_ChatController.m_TexCustomStickerDownloading;
            }
        }

        /// <summary>
        /// A second call does nothing, because the cache was cleared.
        /// </summary>
        public void CloseDownloading()
        {
            if (mCachedTexture != null)
            {
                Sticker.mainTexture = mCachedTexture;
                mCachedTexture = null;
            }
        }

        void Awake()
        {
            // sendGiftButton must be assigned before Awake runs, or this line fails.
            EventDelegate.Add(sendGiftButton.onClick, onClickSendGift);
        }

        void OnEnable()
        {
            if (Sticker == null)
            {
                return;
            }

            if(string.IsNullOrEmpty(name))
            {
                return;
            }

            // A texture that is already set only hides the loading label. It does not change the
            // success flag or the enlarge icon.
            if(Sticker.mainTexture != null)
            {
                NGUITools.SetActive(loadingLabel.gameObject, false);
            }
            else
            {
                // For example, "abc@1" becomes "abc" and "a@b@c" becomes "a". A name without '@'
                // is used as it is.
                string[] goFullNameArray = name.Split('@');
                string goNameWithoutSuffix = (goFullNameArray.Length >= 2) ? goFullNameArray[0] : name;

                Texture2D texture = CustomStickerMgr.Instance.GetChatCustomSticker(goNameWithoutSuffix);

                if(texture != null)
                {
                    Sticker.mainTexture = texture;

                    SetDownloadSuccess(true);
                    SetEnLargeVisible(true);

                    NGUITools.SetActive(loadingLabel.gameObject, false);
                }
                else
                {
                    SetDownloadSuccess(false);
                    SetEnLargeVisible(false);

                    NGUITools.SetActive(loadingLabel.gameObject, true);
                }
            }
        }

        void OnClick()
        {
            string[] goFullNameArray = name.Split('@');
            // Names that contain '@', such as "abc@1", never open the enlarged view.
            if (goFullNameArray.Length == 1)
            {
                if (IsDownloadSuccess())
                {
                    string goFullName = name + CustomStickerMgr.Instance.largeString;
                    Texture2D texture = CustomStickerMgr.Instance.GetLargeCustomSticker(this, goFullName);

                    if (texture != null)
                    {
                        if (!XMain.isDestroy && XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_ChatController != null && XMain.instance.lobby.m_ChatController.m_LargeCustomSticker != null)
                        {
                            XMain.instance.lobby.m_ChatController.m_LargeCustomSticker.show(texture);
                        }
                    }
                }
            }
        }

        public void onClickSendGift()
        {
            CardUsePage.Show(mSpeakerName);
        }
	}
}
