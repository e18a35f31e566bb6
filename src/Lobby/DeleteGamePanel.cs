using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Lobby
{
    public class DeletableGameUnit : MonoBehaviour
    {
        public enum Status
        {
            Unselected,
            Selected,
            Downloading,
            InGame
        }

        [SerializeField]
        private UISprite gameLogo;
        [SerializeField]
        private UIWidget selectableContainer;
        [SerializeField]
        private UIWidget unselectableContainer;
        [SerializeField]
        private UILabel selectableLabel;
        [SerializeField]
        private UILabel unselectableLabel;
        [SerializeField]
        private UISprite selectableBackground;
        [SerializeField]
        private UISprite checkBox;
        [SerializeField]
        private BoxCollider clickCollider;

        [SerializeField]
        private UIAtlas[] logoAtlas;

        private Status mStatus = Status.Unselected;
        private Action<GameObject> mOnClickedCallback = null;

        public bool Selected
        {
            get { return mStatus == Status.Selected; }
            set
            {
                if (value)
                {
                    SetStatus(Status.Selected);
                }
                else
                {
                    SetStatus(Status.Unselected);
                }
            }
        }

        public Status NowStatus
        {
            get { return mStatus; }
        }

        private void OnClick()
        {
            if (mStatus == Status.Unselected)
            {
                SetStatus(Status.Selected);
            }
            else if (mStatus == Status.Selected)
            {
                SetStatus(Status.Unselected);
            }

            if (mOnClickedCallback != null)
            {
                mOnClickedCallback(gameObject);
            }
        }

        public void RegisterOnClickCallback(Action<GameObject> callback)
        {
            mOnClickedCallback += callback;
        }

        public void UnregisterOnClickCallback(Action<GameObject> callback)
        {
            mOnClickedCallback -= callback;
        }

        public void SetGameLogo(string gameName)
        {
            foreach (var atlas in logoAtlas)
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
            return;
        }

        public void SetStatus(Status status)
        {
            mStatus = status;
            switch (status)
            {
                case Status.Unselected:
                    NGUITools.SetActive(selectableContainer.gameObject, true);
                    NGUITools.SetActive(unselectableContainer.gameObject, false);
                    selectableLabel.text = Utility.RentetiaUtility.GetSystemMsg(50030);
                    selectableBackground.spriteName = "btn_removegame3";
                    checkBox.spriteName = "frame_tickbox";
                    clickCollider.enabled = true;
                    break;
                case Status.Selected:
                    NGUITools.SetActive(selectableContainer.gameObject, true);
                    NGUITools.SetActive(unselectableContainer.gameObject, false);
                    selectableLabel.text = Utility.RentetiaUtility.GetSystemMsg(50031);
                    selectableBackground.spriteName = "btn_removegame1";
                    checkBox.spriteName = "frame_tick";
                    clickCollider.enabled = true;
                    break;
                case Status.Downloading:
                    NGUITools.SetActive(selectableContainer.gameObject, false);
                    NGUITools.SetActive(unselectableContainer.gameObject, true);
                    unselectableLabel.text = Utility.RentetiaUtility.GetSystemMsg(50032);
                    clickCollider.enabled = false;
                    break;
                case Status.InGame:
                    NGUITools.SetActive(selectableContainer.gameObject, false);
                    NGUITools.SetActive(unselectableContainer.gameObject, true);
                    unselectableLabel.text = Utility.RentetiaUtility.GetSystemMsg(50033);
                    clickCollider.enabled = false;
                    break;
            }
        }
    }

    public class DeleteGamePanel : MonoBehaviour
    {
        // Private member data
        private class DisposableMsgBox : IDisposable
        {
            private bool mResponsed;
            private string mMessage;
            private Action mOKHandler;
            private Action mCancelHandler;
            private bool mShowed;
            private bool mDisposed;

            public DisposableMsgBox(string message, Action clickOKEventHander, Action clickCancelEventHandler)
            {
                mResponsed = false;
                mShowed = false;
                mMessage = message;
                mOKHandler = clickOKEventHander;
                mCancelHandler = clickCancelEventHandler;
            }

            public void Show()
            {
                if (!mShowed)
                {
                    mShowed = true;
                    UIMsgBox.Show(mMessage, HandleClickOKEvent, HandleClickCancelEvent, MsgBoxType.MsgBoxType_OkCancel);
                }
            }

            private void HandleClickOKEvent(GameObject go)
            {
                if (!mResponsed)
                {
                    if (!mDisposed)
                    {
                        mResponsed = true;
                        if (mOKHandler != null)
                            mOKHandler();
                    }
                }
            }

            private void HandleClickCancelEvent(GameObject go)
            {
                if (!mResponsed && !mDisposed)
                {
                    mResponsed = true;
                    if (mCancelHandler != null)
                        mCancelHandler();
                }
            }

            protected void Dispose(bool disposing)
            {
                if (!mDisposed)
                {
                    if (disposing)
                    {
                        if (!mResponsed)
                            UIMsgBox.RemoveMessage(mMessage);
                        mCancelHandler = null;
                        mOKHandler = null;
                    }
                    mDisposed = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
            }
        }

        // wait reposition end
        private class WaitReposition : CustomYieldInstruction
        {
            private int mSpringCount = 0;

            public WaitReposition(UIGrid grid)
            {
                var childs = grid.GetChildList();
                for (int i = 0, imax = childs.Count; i < imax; ++i)
                {
                    var sp = childs[i].GetComponent<SpringPosition>();
                    if (sp == null)
                        continue;

                    if (!sp.enabled)
                        continue;

                    ++mSpringCount;
                    sp.onFinished += OnSpringFinished;
                }
            }

            public override bool keepWaiting { get { return mSpringCount > 0; } }

            private void OnSpringFinished()
            {
                --mSpringCount;
            }
        }

        [SerializeField]
        private GameObject gameUnitPrefab;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private UIWidget dragableBg;
        [SerializeField]
        private UIGrid contentGrid;
        [SerializeField]
        private UILabel hasNoGameLabel;
        [SerializeField]
        private UIButton deleteBtn;
        [SerializeField]
        private UIButton clearBtn;
        [SerializeField]
        private UIButton closeBtn;



        private List<DeletableGameUnit> mGameUnitPool = new List<DeletableGameUnit>();
        private Dictionary<int, DeletableGameUnit> mGameUnits = new Dictionary<int, DeletableGameUnit>();
        private Coroutine mRefreshTask = null;
        private Coroutine mDeleteTask = null;
        private Vector3 mResetPosition;
        private bool mFirstTime;
        private int mPlayingGameID;
        private int mSelectedGameCount;
        private int mRequestRefreshTimes;
        private string mAfterRefreshedMessage;
        private DisposableMsgBox mDeletePrompt = null;

        private int SelectedCount
        {
            get { return mSelectedGameCount; }
            set
            {
                mSelectedGameCount = value;
                if (value < 0)
                {
                    Debug.LogWarning("Selected count not valid.");
                }

                if (mSelectedGameCount > 0)
                {
                    deleteBtn.isEnabled = true;
                    clearBtn.isEnabled = true;
                }
                else
                {
                    deleteBtn.isEnabled = false;
                    clearBtn.isEnabled = false;
                }
            }
        }

        private void Awake()
        {
            EventDelegate.Add(deleteBtn.onClick, () => { ShowDeletePrompt(); });
            EventDelegate.Add(clearBtn.onClick, () => { ClearSelection(); });
            EventDelegate.Add(closeBtn.onClick, () => { NGUITools.SetActive(gameObject, false); });

            var item = gameUnitPrefab.GetComponent<UIWidget>();
            float width = item.width;
            float height = item.height;
            mResetPosition = new Vector3(-width, height);
            mFirstTime = true;
            mPlayingGameID = -1;
            mRequestRefreshTimes = 0;
            mAfterRefreshedMessage = string.Empty;
        }

        private void OnEnable()
        {
            XMain.instance.OnLoadedScene += OnSceneLoaded;

            var gameEntries = GameSelect.GetGameEntries();
            if (gameEntries != null)
            {
                foreach (var entry in gameEntries)
                {
                    entry.RegisterFileChangedCallback(OnGameFileChanged);
                }
            }

            mPlayingGameID = XMain.instance.getCurrentGameIndex();

            Refresh();
        }

        private void OnDisable()
        {
            XMain.instance.OnLoadedScene -= OnSceneLoaded;

            var gameEntries = GameSelect.GetGameEntries();
            if (gameEntries != null)
            {
                foreach (var entry in gameEntries)
                {
                    entry.UnregisterFileChangedCallback(OnGameFileChanged);
                }
            }

            if (mRefreshTask != null)
            {
                StopCoroutine(mRefreshTask);
                mRefreshTask = null;
                XMain.instance.DestroyLoading();
            }

            if (mDeleteTask != null)
            {
                StopCoroutine(mDeleteTask);
                mDeleteTask = null;
                XMain.instance.DestroyLoading();
            }

            if (mDeletePrompt != null)
            {
                mDeletePrompt.Dispose();
            }

            ClearSelection();
            mRequestRefreshTimes = 0;
            mAfterRefreshedMessage = string.Empty;
        }

        private void OnSceneLoaded(object sender, string sceneName)
        {
            mPlayingGameID = XMain.instance.getCurrentGameIndex();
            Refresh();
        }

        private void OnGameFileChanged(SceneFileInfo.FileStatus status)
        {
            if (status == SceneFileInfo.FileStatus.Downloading)
                return;
            if (mDeleteTask != null)
                return;
            Refresh();
        }

        private void Refresh()
        {
            if ((mRefreshTask == null) && (mDeleteTask == null))
            {
                mRequestRefreshTimes = 0;
                mRefreshTask = StartCoroutine(DoRefresh());
            }
            else
            {
                mRequestRefreshTimes++;
            }
        }

        private IEnumerator DoRefresh()
        {
            XMain.instance.ShowLoading();

            yield return null;

            var gameEntries = GameSelect.GetGameEntries();
            if (gameEntries != null)
            {
                bool hasNoGame = true;
                bool hasAddOrRemove = false;

                foreach (var entry in gameEntries)
                {
                    if (!entry.IsGame)
                        continue;

                    int gameID = entry.GameID;
                    if (mGameUnits.ContainsKey(gameID))
                    {
                        var valid = mGameUnits[gameID];
                        if (entry.FileExist)
                        {
                            var oldStatus = valid.NowStatus;
                            var newStatus = oldStatus;
                            if (entry.IsDownloading)
                            {
                                newStatus = DeletableGameUnit.Status.Downloading;
                            }
                            else if (mPlayingGameID == gameID)
                            {
                                newStatus = DeletableGameUnit.Status.InGame;
                            }
                            else if (oldStatus == DeletableGameUnit.Status.Downloading ||
                                     oldStatus == DeletableGameUnit.Status.InGame)
                            {
                                newStatus = DeletableGameUnit.Status.Unselected;
                            }

                            if (oldStatus == DeletableGameUnit.Status.Selected && newStatus != oldStatus)
                                --SelectedCount;

                            valid.SetStatus(newStatus);
                            hasNoGame = false;
                        }
                        else
                        {
                            NGUITools.SetActive(valid.gameObject, false);
                            valid.UnregisterOnClickCallback(OnClickGameUnit);
                            mGameUnitPool.Add(valid);
                            bool removed = mGameUnits.Remove(gameID);
                            --SelectedCount;
                            hasAddOrRemove = true;
                        }
                    }
                    else
                    {
                        if (entry.FileExist)
                        {
                            var newUnit = GetGameUnit();
                            NGUITools.SetActive(newUnit.gameObject, true);
                            string gameName = string.Format("Game{0:00}", gameID);
                            newUnit.name = gameName;
                            newUnit.SetGameLogo(gameName);
                            newUnit.RegisterOnClickCallback(OnClickGameUnit);
                            newUnit.transform.localPosition = mResetPosition;

                            if (entry.IsWaitingDownload)
                            {
                                newUnit.SetStatus(DeletableGameUnit.Status.Downloading);
                            }
                            else if (mPlayingGameID == gameID)
                            {
                                newUnit.SetStatus(DeletableGameUnit.Status.InGame);
                            }
                            else
                            {
                                newUnit.SetStatus(DeletableGameUnit.Status.Unselected);
                            }

                            mGameUnits.Add(gameID, newUnit);
                            hasNoGame = false;
                            hasAddOrRemove = true;
                            yield return null;
                        }
                    }
                }

                SelectedCount = mSelectedGameCount;
                NGUITools.SetActive(hasNoGameLabel.gameObject, hasNoGame);

                if (hasAddOrRemove)
                {
                    if (mFirstTime)
                    {
                        mFirstTime = false;
                        contentGrid.animateSmoothly = false;
                    }
                    else
                    {
                        contentGrid.animateSmoothly = true;
                    }

                    contentGrid.Reposition();

                    var vbar = scrollView.verticalScrollBar;
                    var repositionWaiter = new WaitReposition(contentGrid);

                    while (repositionWaiter.keepWaiting)
                    {
                        scrollView.verticalScrollBar = vbar;
                        scrollView.UpdateScrollbars(true);
                        scrollView.verticalScrollBar = null;
                        yield return null;
                    }

                    var bounds = NGUIMath.CalculateRelativeWidgetBounds(contentGrid.transform);
                    dragableBg.height = (int)(bounds.size.y);

                    yield return null;

                    scrollView.verticalScrollBar = vbar;
                    scrollView.UpdateScrollbars(true);
                    scrollView.UpdatePosition();
                }
            }

            XMain.instance.DestroyLoading();

            mRefreshTask = null;

            if (mRequestRefreshTimes > 0)
            {
                Refresh();
            }
            else if (!string.IsNullOrEmpty(mAfterRefreshedMessage))
            {
                UIMsgBox.Show(mAfterRefreshedMessage);
                mAfterRefreshedMessage = string.Empty;
            }
        }

        private DeletableGameUnit GetGameUnit()
        {
            if (mGameUnitPool.Count > 0)
            {
                var re = mGameUnitPool[0];
                mGameUnitPool.RemoveAt(0);
                return re;
            }
            return CreateGameUnit();
        }

        private DeletableGameUnit CreateGameUnit()
        {
            var newGameObj = NGUITools.AddChild(contentGrid.gameObject, gameUnitPrefab);
            var dragScrollView = newGameObj.GetComponent<UIDragScrollView>();
            dragScrollView.scrollView = scrollView;
            return newGameObj.GetComponent<DeletableGameUnit>();
        }

        private void OnClickGameUnit(GameObject unitObject)
        {
            var unit = unitObject.GetComponent<DeletableGameUnit>();
            if (unit.Selected)
            {
                SelectedCount++;
            }
            else
            {
                SelectedCount--;
            }
        }

        void ShowDeletePrompt()
        {
            string msg = Utility.RentetiaUtility.GetSystemMsg(50034);
            if (mDeletePrompt != null)
            {
                mDeletePrompt.Dispose();
            }
            mDeletePrompt = new DisposableMsgBox(msg, () => { Delete(); }, null);
            mDeletePrompt.Show();
        }

        private void Delete()
        {
            mDeletePrompt = null;
            if ((mDeleteTask == null) && (mRefreshTask == null))
            {
                mDeleteTask = StartCoroutine(DoDelete());
            }
        }

        private IEnumerator DoDelete()
        {
            XMain.instance.ShowLoading();

            yield return null;

            var sb = new StringBuilder();
            foreach (var pair in mGameUnits)
            {
                var unit = pair.Value;
                if (unit.Selected)
                {
                    //判断存储最近游戏的DontCareMeDataExt.txt文件是否只有一个数据
                    string gameName = unit.name;
                    if (gameName.Length > 4)
                    {
                        if (XMain.instance.appInterface != null)
                        {
                            if (XMain.instance.appInterface.app_game != null)
                            {
                                int mGameID = int.Parse(gameName.Substring(4, 2));

                                var entry = GameSelect.GetGameByID(mGameID);
                                if (entry != null)
                                {
                                    var err = entry.Delete();

                                    if (err == null)
                                    {
                                        sb.Append("ID: ");
                                        sb.Append(gameName);
                                        sb.Append(":no error\n");
                                    }
                                    else
                                    {
                                        sb.Append("ID: ");
                                        sb.Append(gameName);
                                        sb.Append(":");
                                        sb.Append(err);
                                        sb.Append("\n");
                                    }
                                }

                                XMain.instance.appInterface.app_game.RemoveNewGameDateFromDataExtPath(mGameID);
                                XMain.instance.lobby.FillNewGameIDs();
                                XMain.instance.lobby.fillGameShotcutButtons();
                            }

                        }
                    }
                }
            }

            if (sb.Length > 0)
            {
                mAfterRefreshedMessage = sb.ToString();
            }
            XMain.instance.DestroyLoading();
            mDeleteTask = null;

            Refresh();
        }

        private void ClearSelection()
        {
            foreach (var pair in mGameUnits)
            {
                var unit = pair.Value;
                if (unit.Selected)
                {
#if UNITY_EDITOR
                    Debug.Log("Try to unselect!");
#endif
                    unit.Selected = false;
                }
            }

            SelectedCount = 0;
        }
    }

    public class AutoDisableFollowPanel : MonoBehaviour
    {
        void Awake()
        {
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.followPanel == null)
            {
                return;
            }

            FollowPanel followPanel = XMain.instance.lobby.followPanel;
            followPanel.Behaviour = FollowPanel.DisplayBehaviour.ManualControl;
            followPanel.Display = false;
        }

        void OnDestroy()
        {
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.followPanel == null)
            {
                return;
            }

            FollowPanel followPanel = XMain.instance.lobby.followPanel;
            followPanel.Behaviour = FollowPanel.DisplayBehaviour.AutoDisplayAfterLoading;
        }
    }
}
