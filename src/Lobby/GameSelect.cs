/*
 * Runs the lobby's game selection screen. On Start, a coroutine waits until the lobby has received
 * the player's basic info. It then parses a text asset of game definitions into entries, sorts
 * them and pads them with empty entries. Each padded entry gets a unit in a grid, and category
 * sliders are pointed at their games. After that it hides the loading screen and runs the
 * lobby-entry prompts. Entry arrays, the cached enable list, failed downloads and the lobby entry
 * count are static. Static callers can therefore query or enable games while no screen exists, and
 * enable calls made before the entries are built are cached and applied at the end of
 * initialization. Dispose clears that static state.
 */
using UnityEngine;
using System.Collections;
using Utility;
using OnePF;
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
namespace Lobby
{
    /// <summary>
    /// Only the latest instance is kept in mInstance; Awake destroys the previous instance's
    /// component before taking over, and the static enable methods restyle buttons through this
    /// reference.
    /// </summary>
    public class GameSelect : MonoBehaviour
    {
        /// <summary>
        /// 第一層的背景圖.
        /// </summary>
        public GameObject Layer00;

        /// <summary>
        /// 第二層的背景圖.
        /// </summary>
        public GameObject Layer01;

        /// <summary>
        /// 所有的遊戲容器.
        /// 舊版，由於容器為 100px by 100px（不能放大）且
        /// 容器裡的子容器設定無法作用在 GridData，故放棄使用。
        /// </summary>
        public UITable gameTable;
        /// <summary>
        /// The grid that InitializeGameEntryDisplayUnit fills with one child per entry, named
        /// "{order:00}Game{id:00}"; gameTeachOn parses and renames these children and re-sorts the
        /// grid alphabetically.
        /// </summary>
        public UIGrid gameTable2;

        /// <summary>
        /// 遊戲滾動條.
        /// 舊版遊戲容器使用 UIWrapContent 會造成非預期的錯誤，
        /// 該行為造成錯誤項目修改之後造成選取指標閃爍，因此捨棄。
        /// 此問題由 GameSelectHandler 製ヘ應對（暫時的）。
        /// </summary>
        public UIScrollView gameScrollView;
        /// <summary>
        /// The scroll view's panel, fetched in Awake; its clipOffset is saved together with the
        /// scroll position in SaveScrollViewSetting and put back in RestoreScrollViewPos.
        /// </summary>
        UIPanel gameScrollPanel;
        /// <summary>
        /// 遊戲元件的 Prefab.
        /// </summary>
        public GameObject prefabGameUnit2;

        /// <summary>
        /// 按鈕：玩法說明.
        /// </summary>
        public GameObject btnGuide;

        /// <summary>
        /// 按鈕：遊戲新聞
        /// </summary>
        public GameObject btnNews;

        /// <summary>
        /// 按鈕：拼圖拿好禮.
        /// </summary>
        public GameObject btnACode;

        /// <summary>
        /// 按鈕：活動拼圖
        /// </summary>
        public GameObject btnPuzzle;

        /// <summary>
        /// 按鈕：活動代碼 - 紅燈
        /// </summary>
        public UISprite spActivityCode;

        /// <summary>
        /// Counts HideLoading retries while BasicInfo.gameNoInServer is nonzero; on the 51st retry,
        /// about five seconds at 0.1 s each, the value is forced to 0 so loading can finish.
        /// </summary>
        int waitGameNumberCount = 0;

        /// <summary>
        /// 遊戲存取資料檔.
        /// </summary>
        public TextAsset gameStreetDataFile;

        /// <summary>
        /// Opens the invite-friend panel; wired to OpenInviteFriendPanel in Awake.
        /// </summary>
        public UIButton activityCodeBtn;

        /// <summary>
        /// Sends the player to the bank ID through GameSelectHandler.CheckAndGotoGame; dimmed or
        /// undimmed with the bank ID's enabled state.
        /// </summary>
        public UIButton bankBtn;

        /// <summary>
        /// Goes to the gift ID; it shares the gift ID's enabled state with giftBtn, and the two are
        /// always restyled together.
        /// </summary>
        public UIButton game01Btn;

        public UIButton giftBtn;

        /// <summary>
        /// Goes to the activity-announcement ID and is styled by that ID's enabled state.
        /// </summary>
        public UIButton game76Btn;

        public UIButton mailBoxBtn;

        /// <summary>
        /// Shows the unread mail count from the lobby mail manager, hidden at zero and capped at
        /// 99.
        /// </summary>
        public UILabel txtMailUnread;

        /// <summary>
        /// 遊戲類型位置讀條.
        /// </summary>
        public SliderToGame[] sliderToGames;

        /// <summary>
        /// Set on drag start and cleared when the scroll view stops moving; FixedUpdate refreshes
        /// the slider selection only while it is true.
        /// </summary>
        bool mIsScrolling = false;

        /// <summary>
        /// Stays false until Initialize has built every unit and run its last step; it gates
        /// FixedUpdate, HideLoading and the move sound in OnCenterCallback.
        /// </summary>
        bool isLoadAllGame = false;

        /// <summary>
        /// Null whenever no screen exists, which is also the condition OnLevelChanged needs before
        /// it rebuilds mGameEntries.
        /// </summary>
        static GameSelect mInstance;

        /// <summary>
        /// Entries that have a game type, sorted and padded so that each type starts at an even
        /// index; array index matches the order of grid children, because units are added in this
        /// order.
        /// </summary>
        static GameEntry[] mGameEntries;

        /// <summary>
        /// Entries whose type is None; they get no grid unit and are only looked up by ID, as the
        /// function buttons are.
        /// </summary>
        static GameEntry[] mNonGameEntries;

        /// <summary>
        /// Enable state received before the entries exist; ApplyCachedEnableList applies it once
        /// and then sets it to null, so later early calls must recreate it.
        /// </summary>
        static List<int> mCachedEnableList = new List<int>();

        /// <summary>
        /// Game IDs whose download failed while returning from a game; TryShowDownloadError reports
        /// them once and clears the list.
        /// </summary>
        static List<int> mDownloadFailedGames = new List<int>();

        /// <summary>
        /// Number of lobby entries that reached the advertising branch of HideLoading; the activity
        /// notifications receive it, so the first visit passes 0.
        /// </summary>
        static int mEnterLobbyTimes = 0;

        /// <summary>
        /// Clears all static state so the next screen rebuilds its entries from the data file; each
        /// entry is disposed before the arrays are dropped.
        /// </summary>
        public static void Dispose()
        {
            mInstance = null;

            if (mGameEntries != null)
            {
                for (int i = 0; i < mGameEntries.Length; i++)
                {
                    mGameEntries[i].Dispose();
                }
            }

            mGameEntries = null;
            mNonGameEntries = null;
            mCachedEnableList = null;
            mDownloadFailedGames = null;
            mEnterLobbyTimes = 0;

            // The level-change handler is removed only while the main object is still alive,
            // because basicInfo is reached through it.
            if(!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.OnLevelChanged -= OnLevelChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the static array itself, placeholders included, so callers see later rebuilds
        /// only by calling again; it is null before the first build and after Dispose.
        /// </summary>
        public static GameEntry[] GetGameEntries()
        {
            return mGameEntries;
        }

        /// <summary>
        /// 依照遊戲識別碼取得遊戲資料.
        /// </summary>
        /// <returns>The game entry.</returns>
        /// <param name="gameId">Game I.</param>
        public static GameEntry GetGameEntry(int gameId)
        {
            // Both arrays are assigned together in InitializeGameEntryData, so any lookup before
            // the first build returns null.
            if (mGameEntries == null || mNonGameEntries == null)
            {
                return null;
            }

            // Game entries are searched before non-game entries, so if an ID appears in both, the
            // game entry is returned.
            foreach (GameEntry entry in mGameEntries)
            {
                if (entry.GameID == gameId)
                {
                    return entry;
                }
            }

            foreach (GameEntry entry in mNonGameEntries)
            {
                if (entry.GameID == gameId)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// 依照遊戲名稱取得遊戲資料.
        /// </summary>
        /// <returns>The game entry.</returns>
        /// <param name="gameName">Game name.</param>
        public static GameEntry GetGameEntry(string gameName)
        {
            int gameId = -1;
            // Drops the first four characters and parses the rest, so "Game12" gives 12; a
            // non-numeric tail returns null, and a name shorter than four characters makes
            // Substring throw.
            string strGameId = gameName.Substring(4, gameName.Length - 4);
            if (int.TryParse(strGameId, out gameId))
            {
                return GetGameEntry(gameId);
            }
            return null;
        }

        /// <summary>
        /// 有檔案更新的時候，要通知 GameSetect 重新檢查.
        /// </summary>
        public static void NotifyFileUpdate(string fileName)
        {
            // Before the entries exist the notice is dropped rather than cached; only game
            // entries, not function entries, are rechecked.
            if (mGameEntries == null || mNonGameEntries == null)
            {
                return;
            }

            foreach (GameEntry entry in mGameEntries)
            {
                // A match on either the game's file name or its manifest name makes the entry
                // recheck its files.
                if (entry.FileName == fileName ||
                    entry.ManifestName == fileName)
                {
                    entry.CheckGameFile();
                }
            }
        }

        /// <summary>
        /// 依照遊戲識別碼取得該遊戲的類型.
        /// </summary>
        /// <returns>The game type.</returns>
        /// <param name="gameID">Game I.</param>
        public static GameEntry.Type GetGameType(int gameID)
        {
            // Unknown IDs and calls made before the build give Type.None rather than null.
            GameEntry entry = GetGameEntry(gameID);
            if (entry != null)
            {
                return entry.GameType;
            }

            return GameEntry.Type.None;
        }

        /// <summary>
        /// 判斷是否具有不使用點卡模式
        /// </summary>
        /// <returns>是否具備.</returns>
        /// <param name="gameID">遊戲ID.</param>
        public static bool HasSilverMode(int gameID)
        {
            // Unknown IDs and calls made before the build report no silver mode.
            GameEntry entry = GetGameEntry(gameID);
            if (entry != null)
            {
                return entry.HasSilverMode;
            }

            return false;
        }

        /// <summary>
        /// The game or function entry of this id, or null before the entries are built.
        /// </summary>
        public static GameEntry GetGameByID(int gameID)
        {
            // Unlike GetGameEntry, it checks each array for null separately, searching game
            // entries first.
            foreach (var entries in new[] { mGameEntries, mNonGameEntries })
                if (entries != null)
                    foreach (GameEntry entry in entries)
                        if (entry.GameID == gameID)
                            return entry;
            return null;
        }

        /// <summary>
        /// 開關特定遊戲.
        /// </summary>
        /// <param name="gameID">Game I.</param>
        /// <param name="enabled">If set to <c>true</c> enabled.</param>
        public static void EnableGame(int gameID, bool enabled)
        {
            // Before the entries exist, the request is recorded in the cache: enabling adds the ID
            // once and disabling removes it, and ApplyCachedEnableList later applies the cache as
            // a whole.
            if (mGameEntries == null || mNonGameEntries == null)
            {
                // The cache is nulled after it is applied and by Dispose, so it is recreated here
                // on demand.
                if (mCachedEnableList == null)
                {
                    mCachedEnableList = new List<int>();
                }

                if (enabled)
                {
                    if (!mCachedEnableList.Contains(gameID))
                    {
                        mCachedEnableList.Add(gameID);
                    }
                }
                else
                {
                    if (mCachedEnableList.Contains(gameID))
                    {
                        mCachedEnableList.Remove(gameID);
                    }
                }
                return;
            }

            // The first entry with this ID is switched and the method returns, so the function
            // buttons below are not restyled for IDs that have an entry.
            foreach (GameEntry entry in mGameEntries)
            {
                if (entry.GameID == gameID)
                {
                    entry.Enabled = enabled;
                    return;
                }
            }

            foreach (GameEntry entry in mNonGameEntries)
            {
                if (entry.GameID == gameID)
                {
                    entry.Enabled = enabled;
                    return;
                }
            }

            // Reached only when no entry carries this ID; the bank, gift and activity-announcement
            // buttons are then dimmed or undimmed by matching the ID.
            if (mInstance != null)
            {
                if (gameID == MiscTable.ID.GameId_Bank)
                {
                    mInstance.SetButtonDisplay(mInstance.bankBtn.gameObject, enabled);
                }
                if (gameID == MiscTable.ID.GameId_Gift)
                {
                    mInstance.SetButtonDisplay(mInstance.giftBtn.gameObject, enabled);
                    mInstance.SetButtonDisplay(mInstance.game01Btn.gameObject, enabled);
                }
                if (gameID == MiscTable.ID.GameId_ActivityAnnouncement)
                {
                    mInstance.SetButtonDisplay(mInstance.game76Btn.gameObject, enabled);
                }
            }
        }

        /// <summary>
        /// 依照指定的識別碼列表開關對應遊戲.
        /// </summary>
        /// <param name="enabledGames">Enabled games.</param>
        public static void EnableGames(List<int> enabledGames)
        {
            // Before the build, a null cache takes the caller's list object itself; otherwise the
            // IDs are merged in without duplicates. The cache only grows here, so IDs already
            // cached stay enabled.
            if (mGameEntries == null || mNonGameEntries == null)
            {
                if (mCachedEnableList == null)
                {
                    mCachedEnableList = enabledGames;
                }
                else
                {
                    for (int i = 0; i < enabledGames.Count; i++)
                    {
                        int id = enabledGames[i];
                        if (!mCachedEnableList.Contains(id))
                        {
                            mCachedEnableList.Add(id);
                        }
                    }
                }

                return;
            }

            // After the build, the list replaces the whole state: every entry whose ID is missing
            // from it becomes disabled.
            foreach (GameEntry entry in mGameEntries)
            {
                entry.Enabled = enabledGames.Contains(entry.GameID);
            }

            foreach (GameEntry entry in mNonGameEntries)
            {
                entry.Enabled = enabledGames.Contains(entry.GameID);
            }

            // All four function buttons are restyled from the list on every call, whether or not
            // entries carry those IDs.
            if (mInstance != null)
            {
                bool bankEnabled = enabledGames.Contains(MiscTable.ID.GameId_Bank);
                bool giftEnabled = enabledGames.Contains(MiscTable.ID.GameId_Gift);
                bool activityAnnouncement = enabledGames.Contains(MiscTable.ID.GameId_ActivityAnnouncement);
                mInstance.SetButtonDisplay(mInstance.bankBtn.gameObject, bankEnabled);
                mInstance.SetButtonDisplay(mInstance.game01Btn.gameObject, giftEnabled);
                mInstance.SetButtonDisplay(mInstance.giftBtn.gameObject, giftEnabled);
                mInstance.SetButtonDisplay(mInstance.game76Btn.gameObject, activityAnnouncement);
            }
        }

        /// <summary>
        /// 新增下載失敗的遊戲識別碼.
        /// </summary>
        /// <param name="gameId">Game identifier.</param>
        public static void AddDownloadFailedGameId(int gameId)
        {
            // With an index of 0 or below the ID is not recorded; otherwise it is kept once until
            // the next TryShowDownloadError.
            if(GameSelectHandler.index <= 0) // 不是從遊戲回來才提示
            {
                return;
            }

            if (mDownloadFailedGames == null)
            {
                mDownloadFailedGames = new List<int>();
            }

            if (!mDownloadFailedGames.Contains(gameId))
            {
                mDownloadFailedGames.Add(gameId);
            }
        }

        /// <summary>
        /// 在副區塊按下邀請好友.
        /// </summary>
        public void OpenInviteFriendPanel()
        {
            // Opens the invite panel only when none is recorded, and closes mutually exclusive
            // panels through checkMutex first; OnPanelRedEnvelopeCodeLoaded parents the panel and
            // records it.
            if (XMain.isDestroy)
            {
                return;
            }

            if (XMain.instance.lobby == null)
            {
                return;
            }

            if (XMain.instance.lobby.panelRedEnvelopeCode != null)
            {
                return;
            }

            if (XMain.instance.lobby.launchBar == null)
            {
                return;
            }
            // panelRedEnvelopeCode is always null at this point, because a non-null value returned
            // above.
            XMain.instance.lobby.launchBar.checkMutex(XMain.instance.lobby.panelRedEnvelopeCode);

            //讀取本頁面
            if (Public.BundleLoader.Create("PanelSMS2Friend", OnPanelRedEnvelopeCodeLoaded, true, true))
            {
                //邀請好友公告教學
                if (Utility.TeachMgr.isTeach(7))
                {
                    // The teaching for step 7 loads only when the bundle load was started and
                    // TeachMgr.isTeach(7) returned true.
                    Utility.TeachMgr.LoadTeach(7);
                }
            }
        }

        void Awake()
        {
            // An older instance's component is destroyed so that static calls reach only this
            // screen.
            if (mInstance != null)
            {
                Destroy(mInstance);
            }
            mInstance = this;
            // The bank, gift and announcement buttons use fixed IDs through CheckAndGotoGame,
            // which is also the path the auto-jump in HideLoading uses.
            EventDelegate.Add(bankBtn.onClick, () =>
            {
                GameSelectHandler.CheckAndGotoGame(MiscTable.ID.GameId_Bank);
            });
            EventDelegate.Add(game01Btn.onClick, () =>
            {
                GameSelectHandler.CheckAndGotoGame(MiscTable.ID.GameId_Gift);
            });
            EventDelegate.Add(game76Btn.onClick, () =>
            {
                GameSelectHandler.CheckAndGotoGame(MiscTable.ID.GameId_ActivityAnnouncement);
            });
            // giftBtn opens the gift shop directly rather than going through CheckAndGotoGame.
            EventDelegate.Add(giftBtn.onClick, OnClickGiftBtn);
            EventDelegate.Add(mailBoxBtn.onClick, OnBtnMailBoxClick);


            {
                EventDelegate.Add(activityCodeBtn.onClick, OpenInviteFriendPanel);
                // These two events drive mIsScrolling; OnDestroy removes them again.
                gameScrollView.onDragStarted += OnScrollStart;
                gameScrollView.onStoppedMoving += OnStoppedMoving;
                gameScrollPanel = gameScrollView.GetComponent<UIPanel>();
            }
        }

        void Start()
        {
            // Initialization runs as a coroutine so that the loading bar can update between
            // frames.
            StartCoroutine(Initialize());
        }

        /// <summary>
        /// 初始化.
        /// </summary>
        IEnumerator Initialize()
        {
            // Requests the lobby panel bundle when no lobby exists yet; the wait loop below holds
            // until that lobby has received basic info.
            if (XMain.instance.lobby == null)
            {
                Public.BundleLoader.Create("LobbyPanel", null);
            }

            // Index 0 means the lobby was not entered by returning from a game; only then are game
            // files checked and the store inventory requested.
            bool checkGameFile = (GameSelectHandler.index == 0);
            string loadingMsg = Utility.DalleTia.GetSystemMsg(21243) + Utility.DalleTia.GetSystemMsg(12023);

            isLoadAllGame = false;
            waitGameNumberCount = 0;
            ShowLoadProgress(loadingMsg + "0%", 0);
            yield return null;

            // Polls once per frame until the lobby exists and has its basic info, and ends the
            // coroutine if the main object is destroyed meanwhile.
            while(true)
            {
                if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo)
                {
                    break;
                }

                if (XMain.isDestroy)
                {
                    yield break;
                }

                yield return null;
            }

            int playerLevel = BasicInfo.Level;

            // Parses the data file only on the first build; later screens reuse the static
            // entries, including a reordering done by OnLevelChanged.
            InitializeGameEntryData(playerLevel);

            // Progress grows from 0 toward 0.9 with the entry index; for example, 20 entries at i
            // = 10 give 10 / 20 × 0.9 = 0.45, shown with the "p" percent format.
            for (int i = 0; i < mGameEntries.Length; i++)
            {
                float progress = (float)i / (float)mGameEntries.Length * 0.9f;
                // When files are checked, each entry costs one extra frame on top of the frame
                // yielded after its unit is built.
                if (checkGameFile)
                {
                    mGameEntries[i].CheckGameFile();
                    ShowLoadProgress(loadingMsg + progress.ToString("p"), progress);
                    yield return null;
                }

                GameEntry entry = mGameEntries[i];
                // Every entry, placeholders included, gets a grid child, which keeps the grid
                // order equal to the array order.
                InitializeGameEntryDisplayUnit(entry);
                TrySetGameTypeSlider(entry, playerLevel);
                ShowLoadProgress(loadingMsg + progress.ToString("p"), progress);

                yield return null;
            }

            // Points the slot slider at the first entry in the array, replacing any target
            // TrySetGameTypeSlider gave it.
            SliderToGame slotSlider = GetSlider(GameEntry.Type.Slot);
            slotSlider.TargetGameID = mGameEntries[0].GameID;
            
            //非遊戲區
            InitializeNonGameEntryDisplayUnit();
            //有可能在 GameEntry 資料未建立時就已經收到關閉遊戲的訊息
            ApplyCachedEnableList();

            // Both containers reposition; the frame waited afterwards lets the grid lay out before
            // the scroll bounds are recalculated.
            gameTable.repositionNow = true;
            gameTable2.repositionNow = true;

            yield return null;//等一個Frame，讓UIGrid有刷新
            gameScrollView.InvalidateBounds();
            ShowLoadProgress(loadingMsg + "90%", 0.9f);

            yield return null;
            // Restored only after the bounds refresh, so the saved position applies to the
            // laid-out grid.
            RestoreScrollViewPos();

            ShowLoadProgress(loadingMsg + "92%", 0.92f);

            yield return null;
            // Highlights the starting category from the restored position, since FixedUpdate only
            // does this while scrolling.
            UpdateSelectedSlider();

            ShowLoadProgress(loadingMsg + "94%", 0.94f);

            yield return null;
            // The inventory request runs only without store points, only on a fresh entry and only
            // when purchasing is supported; the coroutine waits for it, and
            // TryShowUnfinishedPurchaseMessage later reads the result.
            if (!Utility.DalleTia.m_UseStorePoint)
            {
                if (checkGameFile)
                {
                    InAppPurchase iap = XMain.instance.GetComponentInChildren<InAppPurchase>();
                    if (iap != null && iap.Supported)
                    {
                        yield return iap.RequestInventory();

                        ShowLoadProgress(loadingMsg + "96%", 0.96f);
                    }
                }
            }

            // HideLoading runs before isLoadAllGame becomes true, so its first call finds the flag
            // false and reschedules itself 0.1 s later; the real work happens on a retry.
            HideLoading();
            isLoadAllGame = true;

            // 監聽郵箱信件未讀數量
            m_MailUnreadSubs = XMain.instance.lobby.MailBoxMgr.UnReadCount.Subscribe(value => UpdateMailUnread(value));
        }

        /// <summary>
        /// 顯示讀取進度.
        /// </summary>
        /// <param name="message">訊息內容.</param>
        /// <param name="progress">進度（0~1f).</param>
        void ShowLoadProgress(string message, float progress)
        {
            // Opens the loading overlay only when it is not already showing, so repeated calls
            // just update the message and the bar.
            if (!XMain.instance.isLoadingShowing())
            {
                XMain.instance.ShowLoading();
            }
            XMain.instance.SetLoadingMsg(message);
            XMain.instance.SetLoadingProgress(progress);
        }

        void FixedUpdate()
        {
            // Nothing runs until loading has finished, and slider selection is recomputed only
            // while the scroll view is moving.
            if (!isLoadAllGame)
                return;

            if (mIsScrolling)
            {
                UpdateSelectedSlider();
            }
        }

        /// <summary>
        /// 更新滑桿的選定位置.
        /// </summary>
        void UpdateSelectedSlider()
        {
            // The content moves left as the player scrolls right, so the negated x is the scrolled
            // distance. An entry counts as centered when that distance minus the entry's x lies in
            // [-10, 190). For example, at a distance of 400, an entry at 300 gives 100 and is
            // selected, while one at 600 gives -200 and is not.
            float containerPos = gameScrollView.transform.localPosition.x * -1;
            foreach (GameEntry entry in mGameEntries)
            {
                float entryPos = entry.DisplayUnit.transform.localPosition.x;
                float deltaPos = containerPos - entryPos;

                bool isCentered = (deltaPos >= -10 && deltaPos < 190);
                if (isCentered)
                {
                    // Each centered entry calls SetSelected(true) on its type's slider; nothing
                    // here deselects, and a type with no slider is skipped.
                    SliderToGame slider = GetSlider(entry.GameType);
                    if (slider != null)
                    {
                        slider.SetSelected(true);
                    }
                }
            }
        }

        void OnDestroy()
        {
            // Ends the mail-count subscription made at the end of Initialize; it is still null if
            // the screen is destroyed before initialization completes.
            if (m_MailUnreadSubs != null)
            {
                m_MailUnreadSubs.Dispose();
                m_MailUnreadSubs = null;
            }
            // Clearing the instance lets OnLevelChanged rebuild the entries while no screen
            // exists.
            mInstance = null;

            if(!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if(XMain.instance.lobby.backgroundPanel != null)
                    {
                        // The background panel is reactivated when the screen goes away, as long
                        // as the main object survives.
                        XMain.instance.lobby.backgroundPanel.SetActive(true);
                    }
                }
            }

            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.launchBar != null)
                    {
                        // The guide and news buttons given to the launch bar in HideLoading are
                        // taken back here.
                        XMain.instance.lobby.launchBar.btnGuide = null;
                        XMain.instance.lobby.launchBar.btnNews = null;
                    }
                }
            }

            {
                gameScrollView.onDragStarted -= OnScrollStart;
                gameScrollView.onStoppedMoving -= OnStoppedMoving;
                // Saved into the handler's static fields so that RestoreScrollViewPos on the next
                // screen can put the view back after a game.
                SaveScrollViewSetting();
            }
        }

        void OnScrollStart()
        {
            mIsScrolling = true;
        }

        void OnStoppedMoving()
        {
            mIsScrolling = false;
        }

        /// <summary>
        /// 隱藏讀取中.
        /// </summary>
        void HideLoading()
        {
            // Retries every 0.1 s through Invoke until loading has finished, all listed lobby
            // parts exist and gameNoInServer is 0.
            if (!isLoadAllGame)
            {
                Invoke("HideLoading", 0.1f);
                return;
            }

            if (XMain.instance.lobby == null || !XMain.instance.lobby.isRecvBasicInfo || XMain.instance.lobby.backgroundPanel == null || XMain.instance.lobby.launchBar == null || XMain.instance.lobby.followPanel == null || XMain.instance.lobby.basicInfo == null)
            {
                Invoke("HideLoading", 0.1f);
                return;
            }

            // A nonzero gameNoInServer delays the lobby; after more than 50 retries it is set to 0
            // so the wait ends.
            if (BasicInfo.gameNoInServer != 0)
            {
                waitGameNumberCount++;
                if (waitGameNumberCount > 50)
                {
                    BasicInfo.gameNoInServer = 0;
                }
                Invoke("HideLoading", 0.1f);
                return;
            }

            Lobby lobby = XMain.instance.lobby;
            // Both flags are read before index is reset further down; they decide between the
            // tutorial and the auto slide.
            bool isTeach = TeachMgr.isTeach(2);
            bool index0OrGoback = (GameSelectHandler.index == 0);

            // Removing before adding keeps exactly one subscription across repeated lobby entries.
            lobby.basicInfo.OnLevelChanged -= OnLevelChanged;
            lobby.basicInfo.OnLevelChanged += OnLevelChanged;

            for (int i = 0; i < mGameEntries.Length; i++)
            {
                // Each entry gets the lobby's basic info before the grid is shown.
                mGameEntries[i].SetBasicInfo(lobby.basicInfo);
            }

            lobby.backgroundPanel.SetActive(true);
            MusicPlayer.Unmute();

            XMain.instance.checkPlayerMoney();
            // The tutorial takes priority over the auto slide; the slide happens only on a fresh
            // entry when the level is above 0.
            if (isTeach)
            {
                gameTeachOn();
            }
            else if (index0OrGoback)
            {
                if (BasicInfo.Level > 0)
                {
                    SlidToNewGame();
                }
            }

            // Reset so that the next screen treats its entry as fresh unless the handler sets the
            // index again.
            GameSelectHandler.index = 0;

            XMain.instance.keepOneCamera();

            XMain.instance.DestroyLoading();
            XMain.instance.ReleaseMemory();

            // The puzzle button is hidden. With showActivityCode fixed at false, the news button's
            // first child sprite is greyed and its collider disabled, so it cannot be clicked.
            btnPuzzle.SetActive(false);

            // 目前活動公告撤掉了
            bool showActivityCode = false;

            btnNews.transform.GetChild(0).GetComponent<UISprite>().color = showActivityCode ? Color.white : Color.gray;
            btnNews.GetComponent<Collider>().enabled = showActivityCode;

            gameTable.repositionNow = true;

            // The launch bar reaches these buttons through the lobby; OnDestroy clears the guide
            // and news references.
            lobby.launchBar.btnGuide = this.btnGuide;
            lobby.launchBar.btnNews = this.btnNews;
            lobby.launchBar.btnACode = this.btnACode;

            PanelLottery.updateTicketNumbers();
            PanelCustomerService.updateNumbers();

            ItemPanel.ResetCurrentUsePostfix(-1);

            // Resets the help title state each time the lobby finishes loading.
            Public.GameHelpTitle.Dispose();//因為當初活動玩法說明不符合大廳玩法說明是以類型區分，但是有某些活動遊戲與類型玩法相同，因此取消會顯示活動玩法說明

            if (XMain.instance.needUpdateApp)
            {
                XMain.instance.CheckVerFromServer(true);
            }

            lobby.followPanel.Behaviour = FollowPanel.DisplayBehaviour.AutoDisplayAfterLoading;

            JSNewsShowFast.instance.SetDisplayPosition( JSNewsShowFast.DisplayPosition.Default );

            UIMsgBox.loadingLobby = false;

            Utility.TeachMgr.checkPassiveTeaches();
            //先判斷是否要自動跳轉，如果有跳轉，則教學訊息則不跳，改到遊戲內跳
            if(lobby.basicInfo != null && lobby.basicInfo.gotoGame != 0)
            {
                // A pending auto-jump takes precedence: the tutorial check, prompts and ads are
                // skipped on this entry, and mEnterLobbyTimes is not incremented.
                int gotoGameID = XMain.instance.lobby.basicInfo.gotoGame;
                GameSelectHandler.CheckAndGotoGame(gotoGameID);
            }
            else if (isTeach)
            {
                // With the tutorial active, the passive checks above have already run and the
                // remaining prompts are skipped.
                Utility.TeachMgr.checkTeach();
            }
            else
            {
                //有沒有下載失敗的遊戲.
                TryShowDownloadError();

                // Reads the inventory that Initialize requested, which is filled only on a fresh
                // entry with store purchases supported.
                TryShowUnfinishedPurchaseMessage();

                // 檢查是否要顯示首儲加碼活動
                TryShowFirstPurchaseBonusAdvertising( lobby, mEnterLobbyTimes );

                TryShowGoldPigAdvertising(lobby, mEnterLobbyTimes);

                // 檢查是否要顯示新品回饋活動
                TryShowIntroductionFeedbackAdvertising(lobby, mEnterLobbyTimes);

                // If a rule panel exists, its agree action runs on this entry.
                if (lobby.rulePanel != null)
                    lobby.rulePanel.GetComponent<RulePanel>().onClickAgree();

                // Incremented after the three notifications have read the current value, so they
                // see 0, 1, 2 across visits.
                mEnterLobbyTimes++;
            }
            

            // Item prices are requested on every completed lobby load, whichever branch ran.
            ItemPanel.RequestItemsPrice();
        }

        /// <summary>
        /// The highest RequiredLevel among the game entries, computed on the first
        /// ShowUnlockGameTips call with a positive level; 0 means not yet computed.
        /// </summary>
        static int Max_Unlock_Level = 0;
        /// <summary>
        /// 玩家升級的時候要看有無新解的遊戲可以玩.
        /// </summary>
        /// <param name="iLevel"></param>
        static void OnLevelChanged(int iLevel)
        {
            //等級 0 的時候會跳過
            if (iLevel == 1)
            {
                //大廳升級會透過 BasicInfo 的 Level 而更新，此時若遊戲項目的識別碼動態
                //變更將會導致遊戲與按鈕連動錯亂。但若只有副區塊的遊戲會更動，目前仍舊可行.
                if (mGameEntries != null && mInstance == null)
                {
                    //1.取得排序後的所有項目
                    int entryCount = mGameEntries.Length;
                    // Entries with a GameID not above 0 are dropped before re-sorting, so the
                    // array is sorted again by type and level. It is re-padded without the level-0
                    // exception, and the next screen builds its grid in this new order.
                    List<GameEntry> listEntries = new List<GameEntry>(entryCount);
                    for (int i = 0; i < entryCount; i++)
                    {
                        GameEntry entry = mGameEntries[i];
                        if (entry.GameID > 0)
                        {
                            listEntries.Add(entry);
                        }
                    }

                    // Sorting before padding keeps each type contiguous, so placeholders appear
                    // only at type boundaries.
                    listEntries.Sort(SortByTypeAndLevel);

                    //2.在相同遊戲類型轉換處，在偶數位元置插空.
                    //  要先依 GameType 與 RequiredLevel 排序，否則副區塊與
                    //  主區塊的遊戲交錯比對的時候會沒完沒的被插空.
                    FillEmptyGameToEven(listEntries, false);

                    //3.重建 mGameEntries
                    mGameEntries = listEntries.ToArray();
                }
            }

            // Tips run on every level change, whether or not the array was rebuilt.
            ShowUnlockGameTips(iLevel);
        }

        /// <summary>
        /// 有下載失敗的遊戲要提示玩家重試.
        /// </summary>
        void TryShowDownloadError()
        {
            // Nothing is shown when no failures were recorded or the list was nulled by Dispose.
            if (mDownloadFailedGames == null || 
                mDownloadFailedGames.Count == 0)
                return;

            string errMsg = GetDownloadFailedMsg();
            UIMsgBox.Show(errMsg);

            // Cleared after showing, so each failure is reported once.
            mDownloadFailedGames.Clear();
        }

        void TryShowUnfinishedPurchaseMessage()
        {
            if (Utility.DalleTia.m_UseStorePoint) return;

            // Without the purchase component or its inventory, nothing is reported.
            InAppPurchase iapManager = XMain.instance.GetComponentInChildren<InAppPurchase>();
            if (iapManager == null)
            {
                return;
            }

            Inventory iap = iapManager.Inventory;
            if(iap == null)
            {
                return;
            }
            List<Purchase> purchases = iap.GetAllPurchases();
            if (purchases.Count == 0)
            {
                return;
            }

            // Purchases without a payload or with an empty player name are not counted here but
            // still appear in purchases.Count.
            Dictionary<string, int> uncompleteCountByPlayerName = new Dictionary<string, int>();
            for (int i = 0, countI = purchases.Count; i < countI; ++i)
            {
                Purchase purchase = purchases[i];
                Payload payload = InAppPurchase.GetPayload(purchase);
                if (payload != null)
                {
                    //Note: 原本只拿 payload 裡可能為 null 的 ExtraData，會出現 NullReferenceException.
                    if (!String.IsNullOrEmpty(payload.PlayerName))
                    {
                        string playerName = payload.PlayerName;

                        if (uncompleteCountByPlayerName.ContainsKey(playerName))
                        {
                            uncompleteCountByPlayerName[playerName] = uncompleteCountByPlayerName[playerName] + 1;
                        }
                        else
                        {
                            uncompleteCountByPlayerName.Add(playerName, 1);
                        }
                    }
                }
            }

            string strMsg = String.Empty;
            // For the current player, message 120010 is shown with their own count. If no purchase
            // carries a name, the same message shows the total count. Otherwise one line of
            // message 120013 is built per named player: with names A, A and B and a different
            // current player, the lines are A with 2 and B with 1.
            if (uncompleteCountByPlayerName.ContainsKey(BasicInfo.playerName))
            {
                int count = uncompleteCountByPlayerName[BasicInfo.playerName];
                strMsg = String.Format(DalleTia.GetSystemMsg(120010), count);
            }
            else if (uncompleteCountByPlayerName.Count == 0)
            {
                strMsg = String.Format(DalleTia.GetSystemMsg(120010), purchases.Count);
            }
            else
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                foreach (var pair in uncompleteCountByPlayerName)
                {
                    String playerName = pair.Key;
                    int count = pair.Value;
                    builder.Append(String.Format(DalleTia.GetSystemMsg(120013), playerName, count));
                }
                strMsg = builder.ToString();
            }

            UIMsgBox.Show(strMsg);
        }

        private void TryShowFirstPurchaseBonusAdvertising(Lobby lobby, int enterLobbyTimes)
        {
            // Each notification helper looks up its component under the lobby and passes the entry
            // count; when the component is absent, nothing is shown.
            Activity.FirstPurchaseBonusLobbyNotification notification = lobby.GetComponentInChildren<Activity.FirstPurchaseBonusLobbyNotification>();
            if (notification != null)
            {
                notification.TryShowAdvertisingPage(enterLobbyTimes);
            }
        }

        private void TryShowGoldPigAdvertising(Lobby lobby, int enterLobbyTeims)
        {
            // Same pattern as the first-purchase helper, for the gold pig notification.
            Activity.GoldPigLobbyNotification notification = lobby.GetComponentInChildren<Activity.GoldPigLobbyNotification>();
            if (notification != null)
            {
                notification.TryShowAdvertisingPage(enterLobbyTeims);
            }
        }

        private void TryShowIntroductionFeedbackAdvertising(Lobby lobby, int enterLobbyTeims)
        {
            // Same pattern again, for the introduction feedback notification.
            Activity.IntroductionFeedbackLobbyNotification notification = lobby.GetComponentInChildren<Activity.IntroductionFeedbackLobbyNotification>();
            if (notification != null)
            {
                notification.TryShowAdvertisingPage(enterLobbyTeims);
            }
        }

        /// <summary>
        /// 依照下載有失敗的遊戲數量取得對應的訊息.
        /// </summary>
        /// <returns>The download failed message.</returns>
        string GetDownloadFailedMsg()
        {
            // One failure gives its name followed by message 50020. Two or three failures list
            // every name on its own line. With four or more, the first two names are listed, the
            // third gets "...", and the loop stops. For example, five failures show names 1 and 2,
            // then name 3 with "...", then the message.
            int count = mDownloadFailedGames.Count;
            if (count == 0)
            {
                return string.Empty;
            }
            else if (count == 1)
            {
                return Utility.DalleTia.GetGameName(mDownloadFailedGames[0]) + Utility.DalleTia.GetSystemMsg(50020);
            }

            System.Text.StringBuilder contentBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < count; i++)
            {
                int gameId = mDownloadFailedGames[i];
                if (i < 2 || count == 3)
                {
                    contentBuilder.Append(Utility.DalleTia.GetGameName(gameId)).Append("\n");
                }
                else
                {
                    contentBuilder.Append(Utility.DalleTia.GetGameName(gameId)).Append("...").Append("\n");
                    break;
                }
            }
            contentBuilder.Append(Utility.DalleTia.GetSystemMsg(50020));
            return contentBuilder.ToString();
        }

        /// <summary>
        /// 滑到有新遊戲的分類上.
        /// </summary>
        void SlidToNewGame()
        {
            // Slides to the first slider, in array order, whose new icon is on; later ones are
            // ignored.
            for (int i = 0; i < sliderToGames.Length; i++)
            {
                SliderToGame slider = sliderToGames[i];
                if (slider.NewIconEnabled)
                {
                    slider.Slide(false);
                    return;
                }
            }
        }

        void OnCenterCallback(GameObject centeredObject)
        {
            // The move sound plays only while Layer01 is active and loading has finished.
            if (Layer01 != null && Layer01.activeSelf)
            {
                if (XMain.instance.lobby != null && XMain.instance.lobby.sounds != null &&
                    this.isLoadAllGame)
                {
                    XMain.instance.lobby.sounds.Play("09.move",true);
                }
            }
        }
        /// <summary>
        /// 按左下角彩金禮物按鈕
        /// </summary>
        public void OnClickGiftBtn()
        {
            // The shop opens only when the gift entry exists and is enabled; a player below level
            // 1 gets the member-only message instead.
            GameEntry entry = GetGameEntry(MiscTable.ID.GameId_Gift);
            if (entry != null && entry.Enabled)
            {
                if (BasicInfo.Level < 1)
                {
                    UIMsgBox.Show("須為正式會員，才可購買。");
                    return;
                }
                Public.BundleLoader.Create("PanelGiftShop", OnPanelGiftShopLoaded, isUiPanel: true);
            }

        }


        void OnPanelGiftShopLoaded(GameObject go)
        {
            // The shop panel is placed under the lobby's function panel at unit scale and position
            // (-640, 360, 0), the same placement the mail box and invite panels get.
            if (go == null)
            {
                return;
            }
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.functionPanel == null)
            {
                return;
            }
            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);
        }

        /// <summary>
        /// 玩家升級的時候要看有無新解的遊戲可以玩
        /// </summary>
        /// <param name="iLevel"></param>
        static void ShowUnlockGameTips(int iLevel)
        {
            // Announces the games unlocked at exactly iLevel and, if higher levels exist, the
            // games at the next unlock level. For example, with RequiredLevels 3, 5, 5 and 8,
            // level 5 announces both level-5 games and then the level-8 game; level 9 exceeds the
            // maximum and returns.
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (iLevel > 0 && mGameEntries!=null)
            {
                // Computed once; if every RequiredLevel is 0, it stays 0 and is recomputed on each
                // call.
                if (Max_Unlock_Level == 0)
                {
                    for (int i = 0, countI = mGameEntries.Length; i < countI; i++)
                    {
                        if (Max_Unlock_Level < mGameEntries[i].RequiredLevel)
                            Max_Unlock_Level = mGameEntries[i].RequiredLevel;
                    }
                }

                // Past the highest unlock level there is nothing to announce.
                if (iLevel > Max_Unlock_Level) //大於所有遊戲等級了
                {
                    return;
                }

                string gameName = String.Empty;
                GameEntry entry = null;

                for (int i = 0, countI = mGameEntries.Length; i < countI; i++)
                {
                    entry = mGameEntries[i];
                    // Coming-soon games are left out; names are wrapped in 【】, joined with 、, and
                    // each one also gets its own tip.
                    if (entry.RequiredLevel == iLevel && entry.GameFeature != GameEntry.Feature.ComingSoon)
                    {
                        if (string.IsNullOrEmpty(gameName))
                        {
                            gameName = "【" + Utility.DalleTia.GetGameName(entry.GameID) + "】";
                        }
                        else
                        {
                            gameName = gameName + "、【" + Utility.DalleTia.GetGameName(entry.GameID) + "】";
                        }
                        UIUnlockedGameTip.AddNewGameTip(Utility.DalleTia.GetGameName(entry.GameID));
                    }
                }
                if (!string.IsNullOrEmpty(gameName))
                {
                    // System message 50061 receives the level and the joined names, and is sent
                    // only when at least one game matched.
                    string msg = String.Format(Utility.DalleTia.GetSystemMsg(50061), iLevel, gameName);
                    XMain.instance.lobby.AddSystemMessage(msg);
                }

                // The next-level announcement runs only when some game still needs a higher level.
                if (iLevel < Max_Unlock_Level)
                {
                    // Starts at the maximum and takes the smallest RequiredLevel above iLevel;
                    // with levels 3, 5 and 8 and iLevel 3, this gives 5.
                    int targetLevel = Max_Unlock_Level;
                    for (int i = 0, countI = mGameEntries.Length; i < countI; i++)
                    {
                        entry = mGameEntries[i];
                        if (entry.RequiredLevel > iLevel)
                        {
                            if (entry.RequiredLevel < targetLevel)
                                targetLevel = entry.RequiredLevel;
                        }
                    }


                    gameName = string.Empty;
                    for (int i = 0, countI = mGameEntries.Length; i < countI; i++)
                    {
                        entry = mGameEntries[i];
                        if (entry.RequiredLevel == targetLevel)
                        {
                            if (entry.GameFeature != GameEntry.Feature.ComingSoon)
                            {
                                if (string.IsNullOrEmpty(gameName))
                                {
                                    gameName = "【" + Utility.DalleTia.GetGameName(entry.GameID) + "】";
                                }
                                else
                                {
                                    gameName = gameName + "、【" + Utility.DalleTia.GetGameName(entry.GameID) + "】";
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(gameName))
                    {
                        // System message 50062 receives the next unlock level and its game names.
                        string msg = String.Format(Utility.DalleTia.GetSystemMsg(50062), targetLevel, gameName);
                        XMain.instance.lobby.AddSystemMessage(msg);
                    }
                }
               
            }
        }
        public void OnBtnMailBoxClick()
        {
            // Opens the mail box only while in the lobby, after closing the other exclusive
            // panels.
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.launchBar == null)
            {
                return;
            }
            //檢查是否在大廳

            if (XMain.instance.isInLobby())
            {
                XMain.instance.lobby.launchBar.checkMutex(null);
                Public.BundleLoader.Create("PanelMailBox", OnPanelMailBoxLoaded, isUiPanel: true);
            }
        }

        void OnPanelMailBoxLoaded(GameObject go)
        {
            // Same placement as the gift shop: under the function panel at (-640, 360, 0) and unit
            // scale.
            if (go == null)
            {
                return;
            }
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.functionPanel == null)
            {
                return;
            }
            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);
        }

        bool gameTeachOn()
        {
            // Scrolling is disabled during the tutorial, and no code in this class enables it
            // again.
            gameScrollView.enabled = false;
            Transform teachGameTransform = null;
            for (int i = 0; i < gameTable2.transform.childCount; i++)
            {
                Transform tran = gameTable2.GetChild(i);

                // A name such as "05Game12" splits into "05" and "12", giving order 5 and game 12;
                // children whose names do not parse are skipped.
                string[] words = tran.name.Split(new string[] { "Game" }, StringSplitOptions.None);
                if (words.Length < 2)
                {
                    continue;
                }
                int order;
                if (!int.TryParse(words[0], out order))
                {
                    continue;
                }
                int gameNum;
                if (!int.TryParse(words[1], out gameNum))
                {
                    continue;
                }

                // Remembers the child at order 0, which must come before the demo game in child
                // order for the swap below to happen.
                if (order == 0)
                {
                    teachGameTransform = tran;
                }

                if (gameNum == TeachMgr.GameDemoNum && order != 0)
                {
                    if (teachGameTransform != null)
                    {
                        // Swaps order prefixes: the demo game takes "00", and the former first
                        // child takes the demo's order. For example, "00Game03" and "05Game12"
                        // with demo 12 become "05Game03" and "00Game12", and alphabetic sorting
                        // then puts the demo first.
                        tran.name = "00Game" + TeachMgr.GameDemoNum;
                        teachGameTransform.name = teachGameTransform.name.Replace("00", order.ToString("D2"));
                        gameTable2.sorting = UIGrid.Sorting.Alphabetic;
                        gameTable2.repositionNow = true;

                        GameUnit2 sincGameUnit = tran.GetComponentInChildren<GameUnit2>();
                        if (sincGameUnit != null)
                        {
                            // The demo unit shows no level lock and reports its files as newest.
                            sincGameUnit.HideLevelLock();
                            sincGameUnit.SetFileStatus(SceneFileInfo.FileStatus.Newest);
                        }
                        return true;
                    }
                }
            }
            // Returns true whether or not the swap happened.
            return true;
        }

        void SaveScrollViewSetting()
        {
            GameSelectHandler.scrollViewPos = gameScrollView.transform.localPosition;
            GameSelectHandler.scrollViewOffset = gameScrollPanel.clipOffset;
        }

        /// <summary>
        /// 還原滾動條位置.
        /// </summary>
        bool RestoreScrollViewPos()
        {
            // The saved position is restored only when returning from a game (index above 0); the
            // scrollbars update 0.3 s later, and CancelInvoke keeps a single pending call.
            if (GameSelectHandler.index > 0)
            {
                gameScrollView.transform.localPosition = GameSelectHandler.scrollViewPos;
                gameScrollPanel.clipOffset = GameSelectHandler.scrollViewOffset;
            }
            CancelInvoke("UpdateScrollbars");
            Invoke("UpdateScrollbars", 0.3f);
            return true;
        }

        void UpdateScrollbars()
        {
            gameScrollView.UpdateScrollbars();
        }

        /// <summary>
        /// 初始化遊戲項目定義.
        /// </summary>
        void InitializeGameEntryData(int playerLevel)
        {
            // Runs only when no entries exist yet, so a later level change does not re-sort the
            // array here.
            if (mGameEntries != null && mGameEntries.Length > 0)
            {
                return;
            }

            // Splits the data on either line ending; any line whose GameEntry constructor throws
            // is logged as a warning and skipped.
            string[] lines = gameStreetDataFile.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            List<GameEntry> entryList = new List<GameEntry>(lines.Length + 6);

            for (int i = 0; i < lines.Length; ++i)
            {
                try
                {
                    GameEntry aEntry = new GameEntry(lines[i]);
                    entryList.Add(aEntry);
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(ex.Message);
                }
            }

            // At level 0, entries open for level 0 sort first; otherwise entries sort by type,
            // then level, then Order.
            if (playerLevel == 0)
            {
                entryList.Sort(SortByOpenLv0TypeAndLevel);
            }
            else
            {
                entryList.Sort(SortByTypeAndLevel);
            }

            List<GameEntry> normalEntries = new List<GameEntry>();
            List<GameEntry> specialEntries = new List<GameEntry>();
            for (int i = 0, countI = entryList.Count; i < countI; i++)
            {
                GameEntry entry = entryList[i];
                // Type None goes to the unpadded non-game array; every other type is padded and
                // shown in the grid.
                if (entry.GameType == GameEntry.Type.None)
                {
                    normalEntries.Add(entry);
                }
                else
                {
                    specialEntries.Add(entry);
                }
            }

            FillEmptyGameToEven(specialEntries, playerLevel == 0);
            mGameEntries = specialEntries.ToArray();
            mNonGameEntries = normalEntries.ToArray();
        }

        /// <summary>
        /// 對於遊戲項目進行排序，讓遊戲照分類、開放等級依小至大排序，
        /// 以遊戲類型的對組為主體，對於新舊 client 在偶數處放 empty 項目.
        /// </summary>
        /// <param name="gameEntries">Entries.</param>
        static void FillEmptyGameToEven(List<GameEntry> gameEntries, bool isLevel0)
        {
            // Walks pairs starting at even indices and inserts a placeholder when a pair mixes
            // types, so each type starts at an even index. For example, types A A A B B become A A
            // A _ B B. An odd last entry gets a placeholder appended, so A A B becomes A A B _.
            // The count is re-read on each pass.
            for (int i = 0; i < gameEntries.Count; i += 2)
            {
                if (gameEntries.Count > (i + 1))
                {
                    GameEntry entry1 = gameEntries[i];
                    GameEntry entry2 = gameEntries[i + 1];

                    // At level 0, pairs led by an entry open for level 0 are left unpadded.
                    if (isLevel0)
                    {
                        //Level 0 時可以玩兩個入門遊戲，不需要插入 gameEntry
                        if (entry1.OpenForLevel0)
                            continue;
                    }

                    if (entry1.GameType != entry2.GameType)
                    {
                        gameEntries.Insert(i + 1, new GameEntry());
                    }
                }
                else
                {
                    gameEntries.Add(new GameEntry());
                }
            }
        }


        /// <summary>
        /// 遊戲排序.OpenForLevel0
        /// </summary>
        /// <param name="a">The alpha component.</param>
        /// <param name="b">The blue component.</param>
        static int SortByOpenLv0TypeAndLevel(GameEntry a, GameEntry b)
        {
            //讓 level 0 可以看到的兩個遊戲靠前
            if (a.OpenForLevel0 && b.OpenForLevel0)
                return a.Order.CompareTo(b.Order);
            else if (a.OpenForLevel0 && !b.OpenForLevel0)
                return -1;
            else if (!a.OpenForLevel0 && b.OpenForLevel0)
                return 1;

            // Entries not open for level 0 use the same order as SortByTypeAndLevel.
            if (a.GameType == b.GameType)
            {
                if (a.RequiredLevel == b.RequiredLevel)
                {
                    return a.Order.CompareTo(b.Order);
                }
                else
                {
                    return a.RequiredLevel.CompareTo(b.RequiredLevel);
                }
            }
            else
            {
                return a.GameType.CompareTo(b.GameType);
            }
        }


        /// <summary>
        /// 遊戲排序.
        /// </summary>
        /// <param name="a">The alpha component.</param>
        /// <param name="b">The blue component.</param>
        static int SortByTypeAndLevel(GameEntry a, GameEntry b)
        {
            // Sorts by GameType, then by RequiredLevel ascending, then by Order; types compare by
            // their enum values.
            if (a.GameType == b.GameType)
            {
                if (a.RequiredLevel == b.RequiredLevel)
                {
                    return a.Order.CompareTo(b.Order);
                }
                else
                {
                    return a.RequiredLevel.CompareTo(b.RequiredLevel);
                }
            }
            else
            {
                return a.GameType.CompareTo(b.GameType);
            }
        }

        void ApplyCachedEnableList()
        {
            // EnableGames treats the cache as the full enabled set, so every entry not in it is
            // disabled; the cache is dropped afterwards.
            if (mCachedEnableList != null)
            {
                EnableGames(mCachedEnableList);
                mCachedEnableList = null;
            }
        }

        void InitializeGameEntryDisplayUnit(GameEntry entry)
        {
            // The current child count becomes the name prefix, so the fourth unit, for game 7, is
            // named "03Game07".
            int displayOrder = gameTable2.transform.childCount;

            GameObject go = NGUITools.AddChild(gameTable2.gameObject, prefabGameUnit2);
            GameUnit2 unit = go.GetComponent<GameUnit2>();
            go.name = string.Format("{0:00}Game{1:00}", displayOrder, entry.GameID);
            unit.SetScrollView(this.gameScrollView);

            // Binding links the entry to its unit, which UpdateSelectedSlider later reads through
            // entry.DisplayUnit.
            entry.BindGameUnit(unit);
        }

        SliderToGame GetSlider(GameEntry.Type type)
        {
            // Returns the first slider whose type matches, or null.
            for (int i = 0; i < sliderToGames.Length; i++)
            {
                SliderToGame slider = sliderToGames[i];
                if (slider.GameType == type)
                {
                    return slider;
                }
            }
            return null;
        }

        void TrySetGameTypeSlider(GameEntry entry, int playerLevel)
        {
            // At level 0, games open for level 0 do not claim a slider target or light a new icon.
            if (playerLevel == 0 && entry.OpenForLevel0)
            {
                return;
            }

            SliderToGame slider = GetSlider(entry.GameType);
            if (slider == null)
            {
                return;
            }

            // Only the first entry of each type in array order becomes the target, because the
            // target is set only while it is negative.
            if (slider.TargetGameID < 0)
            {
                slider.TargetGameID = entry.GameID;
            }

            // Any new game of the type lights the slider's new icon, and SlidToNewGame later looks
            // for that icon.
            if (entry.GameFeature == GameEntry.Feature.New)
            {
                slider.NewIconEnabled = true;
            }
        }

        void InitializeNonGameEntryDisplayUnit()
        {
            GameEntry entry = null;
            // Function buttons are styled from their entries; a missing or disabled entry dims the
            // button.
            entry = GetGameEntry(MiscTable.ID.GameId_Bank);
            if (entry != null && entry.Enabled)
            {
                SetButtonDisplay(bankBtn.gameObject, true);
            }
            else
            {
                SetButtonDisplay(bankBtn.gameObject, false);
            }

            entry = GetGameEntry(MiscTable.ID.GameId_Gift);
            if (entry != null && entry.Enabled)
            {
                SetButtonDisplay(game01Btn.gameObject, true);
                SetButtonDisplay(giftBtn.gameObject, true);
            }
            else
            {
                SetButtonDisplay(game01Btn.gameObject, false);
                SetButtonDisplay(giftBtn.gameObject, false);
            }

            entry = GetGameEntry(MiscTable.ID.GameId_ActivityAnnouncement);
            if (entry != null && entry.Enabled)
            {
                SetButtonDisplay(game76Btn.gameObject, true);
            }
            else
            {
                SetButtonDisplay(game76Btn.gameObject, false);
            }
        }

        void SetButtonDisplay(GameObject button, bool enabled)
        {
            if (button == null)
            {
                return;
            }

            // Only colour changes: enabled gives opaque white and disabled gives half alpha on
            // every child widget. Colliders and click handlers are left untouched.
            UIWidget[] widgets = button.GetComponentsInChildren<UIWidget>();
            Color color = enabled ? Color.white : new Color(1, 1, 1, 0.5f);
            foreach (UIWidget widget in widgets)
            {
                if (widget != null)
                {
                    widget.color = color;
                }
            }
        }

        /// <summary>
        /// 活動邀請好友處理
        /// </summary>
        /// <param name="go"></param>
        void OnPanelRedEnvelopeCodeLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.functionPanel == null)
            {
                return;
            }

            // Only when no panel is recorded is the loaded object parented and stored; the close
            // handler is then attached to whichever panel is recorded.
            if (XMain.instance.lobby.panelRedEnvelopeCode == null)
            {
                go.transform.parent = XMain.instance.lobby.functionPanel.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(-640, 360, 0);
                XMain.instance.lobby.panelRedEnvelopeCode = go;
            }
            GameObject panel = XMain.instance.lobby.panelRedEnvelopeCode;

            // Looks for a direct child named btnClose; without one, no close handler is attached.
            Transform transBtnCancel = panel.transform.Find("btnClose");
            if (transBtnCancel != null)
            {
                GameObject goBtnCancel = transBtnCancel.gameObject;
                if (goBtnCancel != null)
                {
                    UIEventListener.Get(goBtnCancel).onClick = OnActivityCodebtnCancelClick;
                }
            }
        }
        /// <summary>
        /// 刪除邀請好友
        /// </summary>
        /// <param name="go"></param>
        void OnActivityCodebtnCancelClick(GameObject go)
        {
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.panelRedEnvelopeCode == null)
            {
                return;
            }

            // Unregisters the panel from the bundle loader, destroys it immediately and clears the
            // field so that OpenInviteFriendPanel can open a new one.
            Public.BundleLoader.Delete(XMain.instance.lobby.panelRedEnvelopeCode);
            DestroyImmediate(XMain.instance.lobby.panelRedEnvelopeCode);
            XMain.instance.lobby.panelRedEnvelopeCode = null;
        }

        /// <summary>
        /// 更新郵箱未讀數量
        /// </summary>
        /// <param name="unreadNum"></param>
        void UpdateMailUnread(int unreadNum)
        {
            // Zero hides the label; 100 or more shows 99, so 150 shows "99" and 42 shows "42".
            if (unreadNum == 0)
            {
                NGUITools.SetActive(txtMailUnread.gameObject, false);
                return;
            }

            NGUITools.SetActive(txtMailUnread.gameObject, true);
            // 超過兩位數.
            if (unreadNum >= 100)
            {
                unreadNum = 99;
            }
            txtMailUnread.text = unreadNum.ToString();
        }

        /// <summary>
        /// Subscription to the mailbox unread count, created when initialization completes and
        /// disposed in OnDestroy.
        /// </summary>
        System.IDisposable m_MailUnreadSubs = null;
    }

}
