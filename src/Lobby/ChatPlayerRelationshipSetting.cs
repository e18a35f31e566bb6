/*
 * Shows a bar with add-friend and block buttons below the chat message list when the selected
 * conversation is with an ordinary player who is neither a friend nor blocked. It watches the chat
 * room's current record and the player data center's relationship events, and both paths end in
 * Show or Hide, which also reserve or release blank lines at the bottom of the list. Each button
 * sends a request for the remembered player name, shows a loading indicator and attaches a handler
 * that reports the answer in a message box.
 */
using UnityEngine;
using UniRx;
using Utility;

namespace Lobby
{
    /// <summary>
    /// 聊天室_玩家關係_設置
    /// </summary>
    public class ChatPlayerRelationshipSetting : MonoBehaviour
    {
        [SerializeField]
        private ChatRoom mChatRoom;

        [SerializeField]
        private MessageListView mMessageListView;

        [SerializeField]
        private UIButton mAddFriendBtn;

        [SerializeField]
        private UIButton mAddBlackBtn;

        private bool mIsShow;

        /// <summary>
        /// 玩家名
        /// </summary>
        private string mPlayerName = string.Empty;
        /// <summary>
        /// 官方名稱
        /// </summary>
        private string mOfficeName = "官方-";

        /// <summary>
        /// 玩家名
        /// </summary>
        public string PlayerName
        {
            get { return mPlayerName; }
        }

        /// <summary>
        /// 是否顯示
        /// </summary>
        public bool IsShow
        {
            get { return mIsShow; }
        }

        private void Start()
        {
            EventDelegate.Add(mAddBlackBtn.onClick, () =>
            {
                AddBlack(mPlayerName);
            });
            EventDelegate.Add(mAddFriendBtn.onClick, () =>
            {
                AddFriend(mPlayerName);
            });

            var token = mChatRoom.CurrentRecord.Subscribe(OnChatRoomChangedCurrentRecord);

            // Relationship events for any player reach OnPlyaerRelationshipChanged, which compares
            // the event's name with mPlayerName.
            mChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged += OnPlyaerRelationshipChanged;
        }

        /// <summary>
        /// 當目前訊息改變
        /// </summary>
        /// <param name="record"></param>
        private void OnChatRoomChangedCurrentRecord(MessageRecord record)
        {
            bool isShow = false;
            Player playerInfo = null;

            var playerChatRecord = record as PlayerChatRecord;
            if (playerChatRecord != null)
            {
                playerInfo = playerChatRecord.ChatTarget;
            }
            // The checks run in order: a missing record, or a name containing the official prefix,
            // hides the bar first, so official players stay hidden even when their record is a
            // player record.
            if (record == null || record.Name.Contains(mOfficeName))
            {
                isShow = false;
                mPlayerName = string.Empty;
            }
            else if (playerChatRecord == null)
            {
                isShow = false;
                mPlayerName = string.Empty;
            }
            else if (playerInfo == null)
            {
                // A player record with no known target still shows the bar and takes the name from
                // the record itself.
                isShow = true;
                mPlayerName = record.Name;
            }
            else
            {
                var isFriend = playerInfo.Relationship.Value.IsFriend();
                var isBlack = playerInfo.Relationship.Value.IsBlack();

                // With relationship data, the bar shows only when the player is neither friend nor
                // blocked, and the name comes from the player info rather than the record.
                isShow = (!isFriend && !isBlack);
                mPlayerName = playerInfo.Name;
            }

            if (isShow)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// 當玩家關係改變
        /// </summary>
        /// <param name="playerName"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnPlyaerRelationshipChanged(string playerName,
            PlayerRelationship oldValue, PlayerRelationship newValue, string error)
        {
            // An empty name on either side hides the bar; events about other players leave it
            // unchanged.
            if (!string.IsNullOrEmpty(playerName) && !string.IsNullOrEmpty(mPlayerName))
            {
                if (playerName.Contains(mOfficeName) || mPlayerName.Contains(mOfficeName))
                {
                    Hide();
                }
                else if (string.Equals(playerName, mPlayerName))
                {
                    var isShow = (!newValue.IsFriend() && !newValue.IsBlack());
                    if (isShow)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                }
            }
            else
            {
                Hide();
            }

        }

        /// <summary>
        /// 顯示
        /// </summary>
        private void Show()
        {
            // Show and Hide set mIsShow and the active state together, so IsShow matches what
            // these two methods last applied.
            mIsShow = true;
            gameObject.SetActive(true);

            // 設置至訊息清單底部要留白3行
            mMessageListView.BlankLineCount = 3;
        }

        /// <summary>
        /// 隱藏
        /// </summary>
        private void Hide()
        {
            mIsShow = false;
            gameObject.SetActive(false);

            // 設置至訊息清單底部要留白0行
            mMessageListView.BlankLineCount = 0;
        }

        /// <summary>
        /// 當加好友按鈕被按下
        /// </summary>
        private void OnClickAddFriendBtn()
        {
            AddFriend(mPlayerName);
        }

        /// <summary>
        /// 當加封鎖按鈕被按下
        /// </summary>
        private void OnClickAddBlackBtn()
        {
            AddBlack(mPlayerName);
        }

        /// <summary>
        /// Sends an add-friend request unless local data already marks the player as a friend, in
        /// which case system message 30007 is shown and nothing is sent. A player that GetPlayer
        /// cannot find counts as not a friend.
        /// </summary>
        private void AddFriend(string playerName)
        {
            var relationshipMgr = mChatRoom.PlayerDataCenter;

            var isFriend = false;
            var playerInfo = relationshipMgr.GetPlayer(playerName);
            if (playerInfo != null)
            {
                isFriend = playerInfo.Relationship.Value.IsFriend();
            }

            if (isFriend)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30007), null, null,
                    MsgBoxType.MsgBoxType_Ok);

                return;
            }

            XMain.instance.ShowLoading();

            // Removing the handler before adding it keeps only one copy attached if the button is
            // pressed again before the answer arrives.
            relationshipMgr.OnPlayerRelationshipChanged -= OnRecvAddFriendResponse;
            relationshipMgr.OnPlayerRelationshipChanged += OnRecvAddFriendResponse;

            relationshipMgr.SendAddFriend(playerName);
        }

        /// <summary>
        /// A one-shot handler that detaches on the first relationship event it gets. It picks its
        /// message in this order: the error text, then success message 50089 with the player name,
        /// then generic message 346.
        /// </summary>
        private void OnRecvAddFriendResponse(string playerName,
            PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error)
        {
            // Nothing is done once XMain.isDestroy is set, not even closing the loading indicator.
            if (XMain.isDestroy)
            {
                return;
            }

            XMain.instance.DestroyLoading();

            mChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged -= OnRecvAddFriendResponse;

            var msg = string.Empty;
            if (!string.IsNullOrEmpty(error))
            {
                msg = error;
            }
            else if (newRelationship.IsFriend())
            {
                msg = string.Format(RentetiaUtility.GetSystemMsg(50089), playerName);
            }
            else
            {
                msg = RentetiaUtility.GetSystemMsg(346);
            }

            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
        }

        /// <summary>
        /// Works like AddFriend for the block list, showing message 30008 when the player is
        /// already blocked.
        /// </summary>
        private void AddBlack(string playerName)
        {
            var relationshipMgr = mChatRoom.PlayerDataCenter;

            var isBlack = false;
            var playerInfo = relationshipMgr.GetPlayer(playerName);
            if (playerInfo != null)
            {
                isBlack = playerInfo.Relationship.Value.IsBlack();
            }

            if (isBlack)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30008), null, null,
                    MsgBoxType.MsgBoxType_Ok);
                return;
            }

            XMain.instance.ShowLoading();

            relationshipMgr.OnPlayerRelationshipChanged -= OnRecvAddBlackResponse;
            relationshipMgr.OnPlayerRelationshipChanged += OnRecvAddBlackResponse;

            relationshipMgr.SendAddBlack(playerName);
        }

        /// <summary>
        /// Follows the same one-shot pattern as OnRecvAddFriendResponse, with message 50091 on
        /// success.
        /// </summary>
        private void OnRecvAddBlackResponse(string playerName,
            PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error)
        {
            if (XMain.isDestroy)
            {
                return;
            }

            XMain.instance.DestroyLoading();

            mChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged -= OnRecvAddBlackResponse;

            var msg = string.Empty;
            if (!string.IsNullOrEmpty(error))
            {
                msg = error;
            }
            else if (newRelationship.IsBlack())
            {
                msg = string.Format(RentetiaUtility.GetSystemMsg(50091), playerName);
            }
            else
            {
                msg = RentetiaUtility.GetSystemMsg(346);
            }

            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
        }
    }
}
