/*
 * Tracks the local player's friend, black-list and referrer relationships, plus the online state
 * of those players. Updates come from chat-server packets passed to ProcessReceivedData, where a
 * one-byte command selects a handler for the initial full list, a single relationship change, or
 * an online or offline notice. Each handler updates Player objects in mPlayers and keeps the
 * referrer name lists and the referral UI in step. Handlers also show lobby notices and raise the
 * events that subscribers listen to. The Send methods build outgoing friend-operation packets for
 * XMain to send, and name lookups are case-insensitive linear scans.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Utility;
using Public;
using Lobby;


namespace Lobby
{
    public class PlayerDataCenter : MonoBehaviour
    {
        /// <summary>
        /// error is empty for entries from the initial list and for successful changes. It carries
        /// the server's text when a change request failed.
        /// </summary>
        public delegate void RelationshipChangedEvent(string playerName, PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error);
        public delegate void StatusChangedEvent(string playerName, PlayerStatus oldStatus, PlayerStatus newStatus);

        private bool mIsInitialized;
        private List<Player> mPlayers;
        /// <summary>
        /// Names of every player seen with the Referrer relationship. Names are added here, but no
        /// method in this class removes them.
        /// </summary>
        private List<string> mReferrers;
        /// <summary>
        /// Referrers currently known to be online. Each one's online notice shows only once until
        /// an offline notice removes the name.
        /// </summary>
        private List<string> mOnlineReferrers;

        public event Action OnInitialized;
        public event RelationshipChangedEvent OnPlayerRelationshipChanged;
        public event StatusChangedEvent OnPlayerStatusChanged;

        public bool IsInitialized
        {
            get
            {
                return mIsInitialized;
            }
        }

        public int PlayerCount
        {
            get
            {
                return mPlayers.Count;
            }
        }

        /// <summary>
        /// The lists are created here, so lookups work before any packet has arrived.
        /// </summary>
        public PlayerDataCenter()
        {
            mPlayers = new List<Player>();
            mReferrers = new List<string>();
            mOnlineReferrers = new List<string>();
        }


        /// <summary>
        /// Skips the first two bytes, reads the command from the third byte and dispatches.
        /// Unlisted commands are ignored, and the method returns true either way. data is only read
        /// here and is not reassigned despite being passed by ref.
        /// </summary>
        public bool ProcessReceivedData(ref byte[] data)
        {
            ByteArray readPacket = new ByteArray(data);
            readPacket.position = 2;
            int cmd = readPacket.readInt(1);
            switch ((eChatCmd)cmd)
            {
                case eChatCmd._FriendInit:
                    Initialze(readPacket);
                    break;
                case eChatCmd._FriendUpdate:
                    ChangedRelationship(readPacket);
                    break;
                case eChatCmd._FriendOnline:
                    NotifyPlayerOnline(readPacket);
                    break;
                case eChatCmd._FriendOffline:
                    NotifyPlayerOffline(readPacket);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Reads a 2-byte player count, then for each player a 1-byte online flag, a 2-byte count
        /// of relationship codes, that many 1-byte codes, and the player data. mIsInitialized is
        /// set before parsing, while OnInitialized fires only after every entry is processed.
        /// Players absent from the packet stay in mPlayers.
        /// </summary>
        private void Initialze(ByteArray data)
        {
            mIsInitialized = true;

            int playerCount = data.readInt(2);

            for (int i = 0; i < playerCount; i++)
            {
                string playerName = string.Empty;
                string selectFigure = string.Empty;
                int gender = 0;
                int rank = 0;

                int loadingLobby = data.readInt(1);
                bool bIsLoadingLobby = loadingLobby == 1;

                int relationshipsCount = data.readInt(2);

                PlayerRelationship relationship = PlayerRelationship.None;
                // Codes are combined with OR, so codes 1 and 3 give Friend | Referrer. Any code
                // other than 0, 1 or 3 is ignored, and an empty code list leaves None.
                for (int rindex = 0; rindex < relationshipsCount; ++rindex)
                {
                    int rshipValue = data.readInt(1);
                    if (rshipValue == 0) { relationship |= PlayerRelationship.Black; }
                    if (rshipValue == 1) { relationship |= PlayerRelationship.Friend; }
                    if (rshipValue == 3) { relationship |= PlayerRelationship.Referrer; }
                }

                // Online entries are read through the out parameters of A.NetUtil.ReadPlayer.
                // Offline entries hold only a 2-byte name length and the name, with invalid
                // characters replaced by '?', so their gender and rank stay 0.
                if (bIsLoadingLobby)
                {
                    A.NetUtil.ReadPlayer(data, out gender, out rank, out playerName, out selectFigure);
                }
                else
                {
                    int playerNameLen = data.readInt(2);
                    playerName = data.readString(playerNameLen);
                    playerName = TextTool.replaceInvalidChar(playerName, '?');
                    UITextureWithUserPhoto.UpdateGender(playerName, 255);
                }

                bool alreadyHathPlayer = false;
                Player playerOf = GetPlayer(playerName);
                PlayerRelationship oldRship = PlayerRelationship.None;
                PlayerStatus oldStatus = PlayerStatus.Unknow;
                // An existing entry, matched ignoring case, is updated in place, and its old
                // values are kept for the events below. A new entry is appended and raises no
                // per-player event; only OnInitialized covers it.
                if (playerOf == null)
                {
                    playerOf = new Player(playerName);
                    mPlayers.Add(playerOf);
                }
                else
                {
                    alreadyHathPlayer = true;
                    oldRship = playerOf.Relationship.Value;
                    oldStatus = playerOf.Status.Value;
                }

                playerOf.Relationship.Value = relationship;
                playerOf.Status.Value = bIsLoadingLobby ? PlayerStatus.Online : PlayerStatus.Offline;
                // Gender is stored as a decimal string, so an offline entry's gender is "0".
                playerOf.Gender = gender.ToString();

                //set online referrer
                if (playerOf.HasRelationship(PlayerRelationship.Referrer))
                {
                    // mReferrers stays free of duplicates, and the referral total is updated only
                    // when a new name is added.
                    if (!mReferrers.Contains(playerName))
                    {
                        mReferrers.Add(playerName);
                        UIReferralList.totalCount = mReferrers.Count;
                    }

                    if (bIsLoadingLobby)
                    {
                        AddOnlineReferrer(playerName, rank);
                    }
                }

                // Events fire only for players that already existed, and only for values that
                // actually changed.
                if (alreadyHathPlayer)
                {
                    PlayerRelationship newRship = playerOf.Relationship.Value;
                    if (OnPlayerRelationshipChanged != null && newRship != oldRship)
                    {
                        OnPlayerRelationshipChanged(playerName, oldRship, newRship, string.Empty);
                    }

                    PlayerStatus newStatus = playerOf.Status.Value;
                    if (OnPlayerStatusChanged != null && newStatus != oldStatus)
                    {
                        OnPlayerStatusChanged(playerName, oldStatus, newStatus);
                    }
                }
            }

            if (OnInitialized != null)
            {
                OnInitialized();
            }
        }

        /// <summary>
        /// Rank and referral state are pushed to the referral UI on every call. The notice shows
        /// only the first time the name joins mOnlineReferrers. While UIMsgBox.loadingLobby is set
        /// the name is still recorded, so that appearance produces no notice at all.
        /// </summary>
        private void AddOnlineReferrer(string playerName, int rank)
        {
            UIReferralList.setRank(playerName, rank);
            UIReferralList.setReferral(playerName, true, true);
            if (!mOnlineReferrers.Contains(playerName))
            {
                mOnlineReferrers.Add(playerName);

                if (!UIMsgBox.loadingLobby)
                {
                    string content = string.Format(RentetiaUtility.GetSystemMsg(21255), playerName);
                    XMain.instance.lobby.showOnlineNotify(content, playerName);
                }
            }
        }

        /// <summary>
        /// A leading 1 means success, followed by a player record in the same layout as one
        /// Initialze entry. Any other value means failure, followed by a 2-byte length and an error
        /// string. OnPlayerRelationshipChanged is raised in both cases; on failure the name is
        /// empty and both relationships are None.
        /// </summary>
        private void ChangedRelationship(ByteArray data)
        {
            string playerName = string.Empty;
            string error = string.Empty;
            PlayerRelationship oldRship = PlayerRelationship.None;
            PlayerRelationship newRship = PlayerRelationship.None;

            int status = data.readInt(1);
            bool ownerOp = status == 1;
            if (ownerOp)
            {
                string selectFigure = string.Empty;
                int gender = 0;
                int rank = 0;
                int loadingLobby = 0;

                loadingLobby = data.readInt(1);
                bool bIsLoadingLobby = loadingLobby == 1;

                int relationshipCount = data.readInt(2);
                for (int i = 0; i < relationshipCount; ++i)
                {
                    int rshipValue = data.readInt(1);
                    if (rshipValue == 0) { newRship |= PlayerRelationship.Black; }
                    if (rshipValue == 1) { newRship |= PlayerRelationship.Friend; }
                    if (rshipValue == 3) { newRship |= PlayerRelationship.Referrer; }
                }

                if (bIsLoadingLobby)
                {
                    A.NetUtil.ReadPlayer(data, out gender, out rank, out playerName, out selectFigure);
                }
                else
                {
                    int playerNameLen = data.readInt(2);
                    playerName = data.readString(playerNameLen);
                    playerName = TextTool.replaceInvalidChar(playerName, '?');
                    UITextureWithUserPhoto.UpdateGender(playerName, 255);
                }

                Player playerOf = GetPlayer(playerName);
                // For a known player only the relationship is replaced, and the status is left as
                // it was. Reaching None removes the player from mPlayers. None carries no Referrer
                // flag, so the referrer block below is then skipped.
                if (playerOf != null)
                {
                    oldRship = playerOf.Relationship.Value;
                    playerOf.Relationship.Value = newRship;
                    if (newRship == PlayerRelationship.None)
                    {
                        mPlayers.Remove(playerOf);
                    }
                }
                else
                {
                    // An unknown player is added with a status taken from the online flag, and
                    // oldRship stays None in the event.
                    playerOf = new Player(playerName);
                    playerOf.Relationship.Value = newRship;
                    playerOf.Status.Value = bIsLoadingLobby ? PlayerStatus.Online : PlayerStatus.Offline;
                    playerOf.Gender = gender.ToString();
                    mPlayers.Add(playerOf);
                }

                //add online referrer
                if (playerOf.HasRelationship(PlayerRelationship.Referrer))
                {
                    if (!mReferrers.Contains(playerName))
                    {
                        mReferrers.Add(playerName);
                        UIReferralList.totalCount = mReferrers.Count;
                    }

                    if (bIsLoadingLobby)
                    {
                        AddOnlineReferrer(playerName, rank);
                    }
                }
            }
            else
            {
                int errorLen = data.readInt(2);
                error = data.readString(errorLen);
                error = TextTool.replaceInvalidChar(error, '?');
            }

            if (OnPlayerRelationshipChanged != null)
            {
                OnPlayerRelationshipChanged(playerName, oldRship, newRship, error);
            }
        }

        /// <summary>
        /// The packet holds only the fields read by A.NetUtil.ReadPlayer. A known player becomes
        /// Online and, if a friend, triggers a notice. An unknown player is not added, but the
        /// event still fires with old status Unknow. Referrer handling runs separately, so a friend
        /// who is also a referrer can produce two notices.
        /// </summary>
        private void NotifyPlayerOnline(ByteArray data)
        {
            string playerName = string.Empty;
            string selectFigure = string.Empty;
            PlayerStatus playerOldStatus = PlayerStatus.Unknow;
            PlayerStatus playerNewStatus = PlayerStatus.Online;
            int gender = 0;
            int rank = 0;

            A.NetUtil.ReadPlayer(data, out gender, out rank, out playerName, out selectFigure);

            Player playerOf = GetPlayer(playerName);
            if (playerOf != null)
            {
                playerOldStatus = playerOf.Status.Value;
                playerOf.Status.Value = playerNewStatus;
                if (playerOf.HasRelationship(PlayerRelationship.Friend))
                {
                    string content = string.Format(RentetiaUtility.GetSystemMsg(21174), playerName);
                    XMain.instance.lobby.showOnlineNotify(content, playerName);
                }
            }

            if (mReferrers.Contains(playerName))
            {
                AddOnlineReferrer(playerName, rank);
            }

            if (OnPlayerStatusChanged != null)
            {
                OnPlayerStatusChanged(playerName, playerOldStatus, playerNewStatus);
            }
        }

        /// <summary>
        /// Only a 2-byte name length and the name follow. A known player becomes Offline, and a
        /// referrer is marked offline in the referral UI every time. The notice shows, and the name
        /// leaves mOnlineReferrers, only if the name was listed there; that lets a later online
        /// notice show again.
        /// </summary>
        private void NotifyPlayerOffline(ByteArray data)
        {
            string playerName = string.Empty;
            PlayerStatus playerOldStatus = PlayerStatus.Unknow;
            PlayerStatus playerNewStatus = PlayerStatus.Offline;

            int playerNameLen = data.readInt(2);
            playerName = data.readString(playerNameLen);
            playerName = TextTool.replaceInvalidChar(playerName, '?');

            Player playerOf = GetPlayer(playerName);
            if (playerOf != null)
            {
                playerOldStatus = playerOf.Status.Value;
                playerOf.Status.Value = playerNewStatus;
            }

            if (mReferrers.Contains(playerName))
            {
                UIReferralList.setReferral(playerName, false, true);
                if (mOnlineReferrers.Contains(playerName))
                {
                    mOnlineReferrers.Remove(playerName);
                    string content = string.Format(RentetiaUtility.GetSystemMsg(21256), playerName);
                    XMain.instance.lobby.showOnlineNotify(content, playerName);
                }
            }

            if (OnPlayerStatusChanged != null)
            {
                OnPlayerStatusChanged(playerName, playerOldStatus, playerNewStatus);
            }
        }

        /// <summary>
        /// Scans linearly with ordinal case-insensitive comparison; null or empty input returns
        /// null without scanning. The handlers find players through this method, so names that
        /// differ only in case share one Player.
        /// </summary>
        public Player GetPlayer(string playerName)
        {
            if (string.IsNullOrEmpty(playerName))
            {
                return null;
            }

            for (int i = 0, imax = mPlayers.Count; i < imax; i++)
            {
                Player playerOf = mPlayers[i];
                if (string.Equals(playerName, playerOf.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return playerOf;
                }
            }

            return null;
        }

        /// <summary>
        /// Has no bounds check: an index outside 0 to PlayerCount - 1 makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Player GetPlayerAt(int index)
        {
            return mPlayers[index];
        }

        /// <summary>
        /// Counts only entries that pass IsFriend. Players kept only as black-listed or as
        /// referrers are left out here but still count in PlayerCount.
        /// </summary>
        public int GetFriendCount()
        {
            int friendCount = 0;
            for (int i = 0, imax = mPlayers.Count; i < imax; i++)
            {
                Player playerOf = mPlayers[i];
                if (playerOf.Relationship.Value.IsFriend())
                {
                    friendCount++;
                }
            }

            return friendCount;
        }

        public bool HasPlayer(string playerName)
        {
            return GetPlayer(playerName) != null;
        }

        /// <summary>
        /// Sends nothing if the player is already a friend, but an unknown name is still sent. The
        /// packet is 0, the _FriendOp command and 1, then the length prefix from
        /// A.NetUtil.ToShortBytes and the name as UTF-16 little-endian bytes. It ends with 1, the
        /// code that marks Friend in incoming relationship lists.
        /// </summary>
        public void SendAddFriend(string playerName)
        {
            Player playerOf = GetPlayer(playerName);
            if (playerOf != null)
            {
                if (playerOf.Relationship.Value.IsFriend())
                {
                    return;
                }
            }

            byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(playerName);
            List<byte> postData = new List<byte>();
            postData.AddRange(new byte[] { 0, (byte)eChatCmd._FriendOp, 1 });
            postData.AddRange(A.NetUtil.ToShortBytes(nameBytes.Length));
            postData.AddRange(nameBytes);
            postData.Add(1);
            XMain.instance.send(postData.ToArray());
        }

        /// <summary>
        /// Uses the same layout as SendAddFriend but ends with 0, the code incoming lists use for
        /// Black. Nothing is sent if the player is already black-listed.
        /// </summary>
        public void SendAddBlack(string playerName)
        {
            Player playerOf = GetPlayer(playerName);
            if (playerOf != null)
            {
                if (playerOf.Relationship.Value.IsBlack())
                {
                    return;
                }
            }

            byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(playerName);
            List<byte> postData = new List<byte>();
            postData.AddRange(new byte[] { 0, (byte)eChatCmd._FriendOp, 1 });
            postData.AddRange(A.NetUtil.ToShortBytes(nameBytes.Length));
            postData.AddRange(nameBytes);
            postData.Add(0);
            XMain.instance.send(postData.ToArray());
        }

        /// <summary>
        /// Sends nothing for unknown players. The third byte is 0 here, where both add requests use
        /// 1. The trailing byte picks the list, with Friend checked before Black; a player that is
        /// neither, such as a referrer only, sends 0.
        /// </summary>
        public void SendRemovePlayer(string playerName)
        {
            Player playerOf = GetPlayer(playerName);
            if (playerOf == null)
            {
                return;
            }

            byte operand = 0;
            if (playerOf.Relationship.Value.IsFriend())
            {
                operand = 1; // 好友
            }
            else if (playerOf.Relationship.Value.IsBlack())
            {
                operand = 0; // 黑名單
            }

            byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(playerName);
            List<byte> postData = new List<byte>();
            postData.AddRange(new byte[] { 0, (byte)eChatCmd._FriendOp, 0 });
            postData.AddRange(A.NetUtil.ToShortBytes(nameBytes.Length));
            postData.AddRange(nameBytes);
            postData.Add(operand);
            XMain.instance.send(postData.ToArray());
        }

    }
}
