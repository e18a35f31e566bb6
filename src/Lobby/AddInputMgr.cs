/*
 * Runs the small input dialog that adds a player as a friend or to the block list. Open sets the
 * mode, picks the title and description texts for that mode, empties the input and shows the
 * dialog. OnAddBtnClick checks the typed name against the player's own name, name validity and the
 * existing relationship, then asks the chat room's PlayerDataCenter to send the request.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
    public class AddInputMgr : MonoBehaviour
    {
        public UILabel m_Title;
        public UILabel m_Description;
        public UIInput m_InputBox;
        /// <summary>
        /// Mode set by Open and read by OnAddBtnClick; any value other than Friend takes the
        /// block-list path.
        /// </summary>
        private PlayerRelationship m_eType;
        //-------------------------------------------------------------------------
        public void Open(PlayerRelationship e_eType)
        {
            
            m_eType = e_eType;
            m_Title.text = RentetiaUtility.GetSystemMsg((m_eType == PlayerRelationship.Friend) ? 30021 : 30022);
            m_Description.text = RentetiaUtility.GetSystemMsg((m_eType == PlayerRelationship.Friend) ? 30023 : 30024);
            // Emptied on each Open so a name typed earlier is not sent again.
            m_InputBox.value = string.Empty;
            NGUITools.SetActive(gameObject, true);
        }
        //-------------------------------------------------------------------------
        public void OnAddBtnClick()
        {
            // If XMain, the lobby or the chat room is missing, the click does nothing and the
            // dialog stays open.
            if (XMain.isDestroy)
                return;

            if (null == XMain.instance) return;

            if (XMain.instance.lobby == null)
                return;

            if (null == XMain.instance.lobby.ChatRoom) return;

            //自己不可以加自己
            if (BasicInfo.playerName.Equals(m_InputBox.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30026), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if(RentetiaUtility.isPlayerNameValid(m_InputBox.value))
            {
                string playerName = m_InputBox.value;
                // A name that already has the chosen relationship gets a message and closes the
                // dialog without sending anything.
                if(m_eType == PlayerRelationship.Friend)
                {
                    //加的或封鎖的玩家若已不在黑名單或好友就不重覆執行
                    if (XMain.instance.lobby.IsFriendPlayer(playerName))
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30007), null, null, MsgBoxType.MsgBoxType_Ok);
                        OnCancelBtnClick();
                        return;
                    }

                    XMain.instance.lobby.ChatRoom.PlayerDataCenter.SendAddFriend(playerName);
                }
                else //PlayerRelationship.Black
                {
                    if (XMain.instance.lobby.IsBlockPlayer(playerName))
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30008), null, null, MsgBoxType.MsgBoxType_Ok);
                        OnCancelBtnClick();
                        return;
                    }

                    XMain.instance.lobby.ChatRoom.PlayerDataCenter.SendAddBlack(playerName);
                }
            }

            // Reached after the own-name message, an invalid name or a sent request, so each of
            // these closes the dialog; an invalid name closes it with no message.
            OnCancelBtnClick();
        }
        //-------------------------------------------------------------------------
        public void OnCancelBtnClick()
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
