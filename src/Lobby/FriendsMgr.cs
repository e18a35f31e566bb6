/*
 * Runs the friends panel, splitting the players held by a PlayerDataCenter into a friends list and
 * a block list and keeping both current. Initialize subscribes once to relationship and status
 * changes and, if the data is not ready yet, holds the first fill until the data center reports it
 * is initialized. Each change then calls SetData, which rebuilds both FriendsListMgr lists from
 * scratch in sorted order, marking offline players with "A". The add buttons open the shared
 * AddInputMgr in friend or block mode.
 */
using Public;
using System;
using UnityEngine;
using System.Collections.Generic;
using Utility;

namespace Lobby
{
    public class FriendsMgr : MonoBehaviour
    {
        public FriendsListMgr m_BlackList;
        public FriendsListMgr m_FriendsList;
        public AddInputMgr m_AddInputMgr;
        /// <summary>
        /// Set once by Initialize; later Initialize calls are ignored because of mInit.
        /// </summary>
        private PlayerDataCenter mDataCenter;
        private bool mInit;

        //-------------------------------------------------------------------------
        void Awake()
        {
            gameObject.SetActive(false);
        }

        void Start()
        {
            // Awake hid the panel; Start runs at its first open, which keeps it shown.
        }
        //-------------------------------------------------------------------------
        public void Initialize(PlayerDataCenter playerDataCenter)
        {
            if (!mInit)
            {
                mInit = true;
                mDataCenter = playerDataCenter;
                mDataCenter.OnPlayerRelationshipChanged += OnPlayerRelationshipChanged;
                mDataCenter.OnPlayerStatusChanged +=OnPlayerStatusChanged;
                
                // Without ready data the first fill waits for OnInitialized; with ready data it
                // happens at once.
                if (!mDataCenter.IsInitialized)
                {
                    mDataCenter.OnInitialized += OnDataInitialized;
                }
                else
                {
                    SetData(mDataCenter);
                }
            }
        }
        //-------------------------------------------------------------------------
        void OnDataInitialized()
        {
            // Unsubscribes itself so this initial fill runs only once.
            mDataCenter.OnInitialized -= OnDataInitialized;
            SetData(mDataCenter);
        }
        //-------------------------------------------------------------------------
        void OnPlayerRelationshipChanged(string playerName, PlayerRelationship oldValue, PlayerRelationship newValue, string error)
        {
            // Messages appear only while the panel is shown, but the lists are rebuilt either way.
            if (gameObject.activeSelf)
            {
                string message = error;
                // A new Friend or Black relationship gets a system message with the player name;
                // any other new value shows the error text, and an empty or null error shows
                // nothing.
                if (newValue == PlayerRelationship.Friend)
                {
                    message = string.Format(RentetiaUtility.GetSystemMsg(50089), playerName);
                }
                else if (newValue == PlayerRelationship.Black)
                {
                    message = string.Format(RentetiaUtility.GetSystemMsg(50091), playerName);
                }

                if (!string.IsNullOrEmpty(message))
                {
                    UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok);
                }
            }

            SetData(mDataCenter);
        }
        //-------------------------------------------------------------------------
        void OnPlayerStatusChanged(string playerName, PlayerStatus oldValue ,PlayerStatus newValue)
        {
            // Any status change triggers a full rebuild so online marks and sort order stay
            // current.
            SetData(mDataCenter);
        }
        //-------------------------------------------------------------------------
        void OnDestroy()
        {
            // Unsubscribes the change handlers and drops the data center reference.
            if (mDataCenter != null)
            {
                mDataCenter.OnPlayerRelationshipChanged -= OnPlayerRelationshipChanged;
                mDataCenter.OnPlayerStatusChanged -= OnPlayerStatusChanged;
                mDataCenter = null;
            }
        }
        //-------------------------------------------------------------------------
        void SetData(PlayerDataCenter dataCenter)
        {
            if (dataCenter != null)
            {
                int playerCount = dataCenter.PlayerCount;
                List<Player> friendList = new List<Player>(playerCount);
                List<Player> blackList = new List<Player>(playerCount);
                for (int i = 0, imax = playerCount; i < imax; ++i)
                {
                    Player player = dataCenter.GetPlayerAt(i);
                    // Friends are checked first; players that are neither friend nor blocked are
                    // left out of both lists.
                    if (player.Relationship.Value.IsFriend())
                    {
                        friendList.Add(player);
                    }
                    else if (player.Relationship.Value.IsBlack())
                    {
                        blackList.Add(player);
                    }
                }

                // Both lists are sorted with Player.CompareStatusName, then the old rows are
                // cleared and re-added in that order.
                friendList.Sort(Player.CompareStatusName);
                blackList.Sort(Player.CompareStatusName);    
                m_FriendsList.Clear();
                m_BlackList.Clear();
                for (int i = 0, imax = friendList.Count; i < imax; ++i)
                {
                    Player player = friendList[i];
                    // Only online players pass their gender; others get "A", which FriendsListMgr
                    // shows as offline.
                    if (player.Status.Value == PlayerStatus.Online)
                    {
                        m_FriendsList.AddFriend(player.Name, player.Gender);
                    }
                    else
                    {
                        m_FriendsList.AddFriend(player.Name, "A");
                    }
                }

                for (int i = 0, imax = blackList.Count; i < imax; ++i)
                {
                    Player player = blackList[i];
                    if (player.Status.Value == PlayerStatus.Online)
                    {
                        m_BlackList.AddFriend(player.Name, player.Gender);
                    }
                    else
                    {
                        m_BlackList.AddFriend(player.Name, "A");
                    }
                }
            }
        }
        //-------------------------------------------------------------------------
        public void OnAddFriendBtnClick()
        {
            // Opens the shared input dialog in friend mode; the block button below opens it in
            // block mode.
            m_AddInputMgr.Open(PlayerRelationship.Friend);
        }
        //-------------------------------------------------------------------------
        public void OnAddBalckBtnClick()
        {
            m_AddInputMgr.Open(PlayerRelationship.Black);
        }
        //-------------------------------------------------------------------------
        public void OnColseBtnClick()
        {
            // Closing goes through the lobby launch bar's friends switch.
            XMain.instance.lobby.launchBar.SwitchFriends();
        }
    }
}
