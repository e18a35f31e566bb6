/**GameUnit2.cs
 * 选择游戏-游戏项
 **/

using UnityEngine;
using Utility;

namespace Lobby
{
    public class GameUnit2 : MonoBehaviour
    {
        /// <summary>
        /// Atlases searched in order for a game's logo. The first one is also the fallback, so the
        /// array must hold at least one atlas.
        /// </summary>
        [SerializeField]
        private UIAtlas[] logoAtlas;
        [SerializeField]
        private UISprite gameLogo;
        [SerializeField]
        private UISprite gameStatus;
        [SerializeField]
        private UISprite silver;
        //游戏新增显示
        [SerializeField]
        private UISprite newFrame;
        [SerializeField]
        private UISprite comingSoonFram;
        [SerializeField]
        private UISprite comingSoonType;
        [SerializeField]
        private UISprite newFrameType;
        [SerializeField]
        private UISprite type;
        [SerializeField]
        private UISprite fileStatus;
        [SerializeField]
        private UISprite progressContainer;
        [SerializeField]
        private UISprite progressCircle;
        [SerializeField]
        private UISprite levelLock;
        [SerializeField]
        private UILabel progressLabel;
        [SerializeField]
        private UISprite messageContainer;
        [SerializeField]
        private UILabel messageLabel;
        [SerializeField]
        private UILabel requiredLevel;

        /// <summary>
        /// Set by SetClickCallback and run from OnClickGame. It stays null until set, and clicks do
        /// nothing while it is null.
        /// </summary>
        private System.Action mOnClickCallback;
        /// <summary>
        /// Tracks the drag state of the scroll view set by SetScrollView. It is true between
        /// onDragStarted and onDragFinished.
        /// </summary>
        private bool mIsScrolling = false;
        /// <summary>
        /// Time.time of the last click that ran the callback. OnClickGame uses it to space out
        /// clicks made while the list is scrolling.
        /// </summary>
        private float mLastClickTime = 0;

        private UIScrollView mScrollView = null;

        /// <summary>
        /// Drag handlers are removed from the previous view before the new one is hooked up.
        /// Without this, a reused unit would keep getting drag events from an old view, and setting
        /// the same view twice would add the handlers twice. Passing null only unhooks.
        /// </summary>
        public void SetScrollView(UIScrollView view)
        {
            if (mScrollView != null)
            {
                mScrollView.onDragStarted -= OnScrollingStart;
                mScrollView.onDragFinished -= OnScrollingEnd;
            }

            mScrollView = view;

            if (mScrollView != null)
            {
                mScrollView.onDragStarted += OnScrollingStart;
                mScrollView.onDragFinished += OnScrollingEnd;
            }
        }

        /// <summary>
        /// Uses the first atlas that contains a sprite with the game's name. If none of them has
        /// it, the logo falls back to the "Game00" sprite of the first atlas.
        /// </summary>
        public void SetGameLogo(string gameName)
        {
            foreach (UIAtlas atlas in logoAtlas)
            {
                if (atlas.GetSprite(gameName) != null)
                {
                    gameLogo.atlas = atlas;
                    gameLogo.spriteName = gameName;
                    return;
                }
            }

            gameLogo.atlas = logoAtlas[0];
            gameLogo.spriteName = "Game00";
        }

        public void SetSilverIcon(bool enabled)
        {
            NGUITools.SetActive(silver.gameObject, enabled);
        }

        /// <summary>
        /// Exactly one of the three overlays is active after each call: the plain type label, the
        /// new-game frame or the coming-soon frame. Any value other than New or ComingSoon shows
        /// the plain label.
        /// </summary>
        public void SetGameFeature(GameEntry.Feature value)
        {
            if (value == GameEntry.Feature.New)
            {
                this.type.gameObject.SetActive(false);
                this.newFrame.gameObject.SetActive(true);
                this.comingSoonFram.gameObject.SetActive(false);
            }
            else if (value == GameEntry.Feature.ComingSoon)
            {
                this.type.gameObject.SetActive(false);
                this.newFrame.gameObject.SetActive(false);
                this.comingSoonFram.gameObject.SetActive(true);
            }
            else
            {
                this.type.gameObject.SetActive(true);
                this.newFrame.gameObject.SetActive(false);
                this.comingSoonFram.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the sprite for all three overlays at once, so a later SetGameFeature call can
        /// switch between them without setting sprites again.
        /// </summary>
        public void SetGameType(GameEntry.Type value)
        {
            switch (value)
            {
                case GameEntry.Type.Slot:
                    {
                        type.spriteName = "label_slot";
                        newFrameType.spriteName = "newgame_slot";
                        comingSoonType.spriteName = "ComingSoon_Slot";
                    }
                    break;
                case GameEntry.Type.TigerSlot:
                    {
                        type.spriteName = "label_tiger";
                        newFrameType.spriteName = "newgame_tiger";
                        comingSoonType.spriteName = "ComingSoon_Tiger";
                    }
                    break;
                case GameEntry.Type.Classic:
                    {
                        type.spriteName = "label_classic";
                        newFrameType.spriteName = "newgame_classic";
                        comingSoonType.spriteName = "ComingSoon_Classic";
                    }
                    break;
                case GameEntry.Type.PachiSlot:
                    {
                        type.spriteName = "label_pachi";
                        newFrameType.spriteName = "newgame_pachi";
                        comingSoonType.spriteName = "ComingSoon_Pachi";
                    }
                    break;
                case GameEntry.Type.Special:
                    {
                        type.spriteName = "label_spical";
                        newFrameType.spriteName = "newgame_spical";
                        comingSoonType.spriteName = "ComingSoon_Spical";
                    }
                    break;
                case GameEntry.Type.TableGame:
                    {
                        type.spriteName = "label_table";
                        newFrameType.spriteName = "newgame_table";
                        comingSoonType.spriteName = "ComingSoon_Table";
                    }
                    break;
                // An unknown type hides its overlays by making them transparent rather than
                // deactivating them.
                default:
                    {
                        type.alpha = 0f;
                        newFrame.alpha = 0f;
                        comingSoonType.alpha = 0f;
                    }
                    break;
            }

        }

        /// <summary>
        /// Enabled hides the status badge, and the other two states show it with their own sprite.
        /// Any other value leaves the badge as it is.
        /// </summary>
        public void SetStuts(GameEntry.GameStatus value)
        {
            switch (value)
            {
                case GameEntry.GameStatus.Enabled:
                    NGUITools.SetActive(gameStatus.gameObject, false);
                    break;
                case GameEntry.GameStatus.Disabled:
                    NGUITools.SetActive(gameStatus.gameObject, true);
                    gameStatus.spriteName = "closed";
                    break;
                case GameEntry.GameStatus.NotAvailable:
                    NGUITools.SetActive(gameStatus.gameObject, true);
                    gameStatus.spriteName = "coming_soon";
                    break;
            }
        }

        public void SetRequiredLevel(int level)
        {
            requiredLevel.text = level.ToString();
        }

        /// <summary>
        /// Showing the lock also hides the file-status button. HideLevelLock does not bring that
        /// button back; the next SetFileStatus call decides it.
        /// </summary>
        public void ShowLevelLock()
        {
            NGUITools.SetActive(levelLock.gameObject, true);
            NGUITools.SetActive(fileStatus.gameObject, false);
        }

        public void HideLevelLock()
        {
            NGUITools.SetActive(levelLock.gameObject, false);
        }

        /// <summary>
        /// Reads the lock's current visibility, so the lock methods should be called before this
        /// method. Every branch sets the progress, message and file-status widgets itself, so the
        /// display does not depend on the previous status.
        /// </summary>
        public void SetFileStatus(SceneFileInfo.FileStatus value)
        {
            // True when the level lock is hidden. In that case the download or renew button may
            // show; while the lock is visible, the button stays hidden.
            bool hasLevelLock = ! levelLock.gameObject.activeSelf;

            switch (value)
            {
                case SceneFileInfo.FileStatus.Newest:
                    {
                        gameLogo.color = Color.white;
                        NGUITools.SetActive(progressContainer.gameObject, false);
                        NGUITools.SetActive(messageContainer.gameObject, false);
                        NGUITools.SetActive(fileStatus.gameObject, false);
                        break;
                    }
                case SceneFileInfo.FileStatus.NotExist:
                    {
                        gameLogo.color = Color.white;
                        NGUITools.SetActive(progressContainer.gameObject, false);
                        NGUITools.SetActive(messageContainer.gameObject, false);
                        NGUITools.SetActive(fileStatus.gameObject, hasLevelLock);
                        fileStatus.spriteName = "btn_download";
                        break;
                    }
                case SceneFileInfo.FileStatus.Outdated:
                    {
                        gameLogo.color = Color.white;
                        NGUITools.SetActive(progressContainer.gameObject, false);
                        NGUITools.SetActive(messageContainer.gameObject, false);
                        NGUITools.SetActive(fileStatus.gameObject, hasLevelLock);
                        fileStatus.spriteName = "btn_renew";
                        break;
                    }
                // A queued download shows only a text message and no button or progress circle.
                case SceneFileInfo.FileStatus.WaitDownload:
                    {
                        gameLogo.color = Color.white;
                        NGUITools.SetActive(progressContainer.gameObject, false);
                        NGUITools.SetActive(messageContainer.gameObject, true);
                        NGUITools.SetActive(fileStatus.gameObject, false);
                        messageLabel.text = RentetiaUtility.GetSystemMsg(50019);
                        break;
                    }
                // The logo is greyed only while a download is running; every other branch sets it
                // back to white.
                case SceneFileInfo.FileStatus.Downloading:
                    {
                        gameLogo.color = Color.grey;
                        NGUITools.SetActive(progressContainer.gameObject, true);
                        NGUITools.SetActive(messageContainer.gameObject, false);
                        NGUITools.SetActive(fileStatus.gameObject, false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Expects a fraction. The circle fill takes the value as it is, and the label truncates
        /// the percentage: 0.456 fills 45.6% of the circle and shows "45%".
        /// </summary>
        public void SetDownloadProgress(float value)
        {
            progressCircle.fillAmount = value;
            progressLabel.text = (int)(100 * value) + "%";
        }

        public void SetClickCallback(System.Action callback)
        {
            mOnClickCallback = callback;
        }

        /// <summary>
        /// The click handler is hooked up once for the unit's lifetime, and the callback it runs
        /// can be swapped at any time through SetClickCallback.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick += OnClickGame;
        }

        private void OnScrollingStart()
        {
            mIsScrolling = true;
        }

        private void OnScrollingEnd()
        {
            mIsScrolling = false;
        }

        /// <summary>
        /// When the list is not scrolling, every click runs the callback. While it is scrolling, a
        /// click runs the callback only if at least 2 seconds have passed since the last one that
        /// did. For example, clicks at 10.0 and 11.5 during a drag: the second is ignored. A click
        /// at 12.1 runs.
        /// </summary>
        private void OnClickGame(GameObject go)
        {
            // NOTE : While scrolling, click can not repeat in 2 seconds.
            if (!mIsScrolling || (Time.time - mLastClickTime >= 2f))
            {
                mLastClickTime = Time.time;

                if (mOnClickCallback != null)
                {
                    mOnClickCallback();
                }
            }
        }
    }
}
