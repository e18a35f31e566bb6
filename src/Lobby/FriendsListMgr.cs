/*
 * Keeps one scrolled list of players; FriendsMgr uses one instance for friends and one for blocked
 * players. Entries are FriendInfo values in m_FriendsListData, and the SliderPanel calls
 * repaintAsk to draw the row at a given index, which picks the online or offline look from the
 * stored gender string. AddFriend appends an entry and refreshes the panel, and Clear empties both
 * panel and data before a rebuild. Clicking a row stores its name and opens that player's info
 * view.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Utility;

namespace Lobby
{
    public class FriendsListMgr : MonoBehaviour,ScrolledPanelDataCenter
    {
        public SliderPanel m_List;
        private string m_SelectName;
        /// <summary>
        /// Row data indexed like the panel's items; repaintAsk reads it and writes it back by
        /// index.
        /// </summary>
        public List<FriendInfo> m_FriendsListData = new List<FriendInfo>();

        //-------------------------------------------------------------------------
        void Awake()
        {
            // Assigned in Awake, before Start runs the panel's item calls, so rows get click
            // handlers when the panel reports it is initialized.
            m_List.m_OnInitialized = OnNameListInitialized;
        }

        void Start()
        {
            // Set before the item calls so the panel can ask this object for row data through
            // repaintAsk.
            m_List.m_DataCenter = this;
            m_List.AddItem();
            m_List.RemoveItem();
            m_List.UpdateItem();
        }
        //-------------------------------------------------------------------------
        void OnNameListInitialized()
        {
            // Every child row of the container gets OnItemClick as its click handler.
            Transform Container = m_List.m_Container.transform;
            for (int i = 0; i < Container.childCount; i++)
                UIEventListener.Get(Container.GetChild(i).gameObject).onClick = OnItemClick;
        }
        //-------------------------------------------------------------------------
        public void repaintAsk(int Index, GameObject Sender)
        {
            if (XMain.isDestroy)
                return;
            if (null == XMain.instance.lobby) return;
            // Indexes outside the data are ignored, so such rows are left unchanged.
            if (Index < 0) return;
            if (Index >= m_FriendsListData.Count) return;

            FriendInfo Info = m_FriendsListData[Index];
            FriendUnit FU = Sender.transform.GetComponent<FriendUnit>();
            FU.m_sName.text = Info.m_Name;
            // FriendInfo is a struct, so the changed copy has to be written back into the list for
            // m_IsOnline to be kept.
            Info.m_IsOnline = true;
            m_FriendsListData[Index] = Info;
            FU.m_sName.color = Color.white;
            // Only gender strings "0" to "4" count as online and load the user photo; any other
            // value, such as the "A" given to offline players, shows a gray name and the nobody
            // sprite.
            if (Info.m_Gender.Equals("0") ||
                Info.m_Gender.Equals("1") ||
                Info.m_Gender.Equals("2") ||
                Info.m_Gender.Equals("3") ||
                Info.m_Gender.Equals("4"))
            {
                FU.m_PhotoFB.gameObject.SetActive(true);
                FU.m_Photo.gameObject.SetActive(false);
                FU.m_PhotoFB.LoadPhotoWithCache(Info.m_Name);
            }
            else
            {
                Info.m_IsOnline = false;
                m_FriendsListData[Index] = Info;
                FU.m_sName.color = Color.gray;
                FU.m_PhotoFB.gameObject.SetActive(false);
                FU.m_Photo.gameObject.SetActive(true);
                FU.m_Photo.atlas = XMain.instance.lobby.m_LobbyGenericV2;
                FU.m_Photo.spriteName = "nobody";
            }
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// 刪除選取的朋友
        /// </summary>
        private void OnRemovePlayerClick(GameObject Sender)
        {
            if (XMain.isDestroy)
                return;

            if (null == XMain.instance) return;

            if (XMain.instance.lobby == null)
                return;

            if (null == XMain.instance.lobby.ChatRoom) return;

            // Removal is sent only for a name that is currently a friend or blocked; otherwise a
            // message box is shown. The name comes from the last row clicked.
            if (!XMain.instance.lobby.IsFriendPlayer(m_SelectName)
                && !XMain.instance.lobby.IsBlockPlayer(m_SelectName))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30006), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            XMain.instance.lobby.ChatRoom.PlayerDataCenter.SendRemovePlayer(m_SelectName);
        }
        //-------------------------------------------------------------------------
        void OnItemClick(GameObject Sender)
        {
            // Reads the label on the row's child named Name and keeps it for OnRemovePlayerClick.
            m_SelectName = Sender.transform.Find("Name").GetComponent<UILabel>().text;
            XMain.instance.lobby.OpenPlayerInfo(m_SelectName, 0, Public.TriggerSource.Unknow);
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// 加入朋友
        /// </summary>
        public bool AddFriend(string PlayerName, string Gender)
        {
            bool ResultOk = false;
            FriendInfo Info;
            Info.m_Name = PlayerName;
            Info.m_Gender = Gender;
            // "A" marks an offline entry and is cached as gender 255; a numeric gender is cached
            // as its value, e.g. "3" gives 3, and any other string leaves the cache untouched.
            Info.m_IsOnline = !Gender.Equals("A");


            m_FriendsListData.Add(Info);
            m_List.AddItem();
            ResultOk = true;

            if (Gender.Equals("A"))
            {
                Public.UITextureWithUserPhoto.UpdateGender(PlayerName, 255);
            }
            else
            {
                int tempGender=0;

                if (int.TryParse(Gender, out tempGender))
                {
                    //更新性別快取資料
                    Public.UITextureWithUserPhoto.UpdateGender(PlayerName, tempGender);
                }
            }
            
            //更新
            if (this.gameObject.activeSelf)
            {
                // The panel is redrawn only while the list is shown.
                m_List.UpdateItem();
            }

            // Lets an open player info view refresh its buttons for the newly added name.
            if (null != XMain.instance)
            {
                if (null != XMain.instance.lobby)
                {
                    if (null != XMain.instance.lobby.m_UIPlayerInfo)
                    {
                        XMain.instance.lobby.m_UIPlayerInfo.UpdateBtnStatus(PlayerName);
                    }
                }
            }

            return ResultOk;
        }
        //-------------------------------------------------------------------------
        public void Clear()
        {
            m_List.ClearItem();
            m_FriendsListData.Clear();
        }
    }
}
