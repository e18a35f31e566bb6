/*
 * Opens and closes the chat room by moving its UI container to the origin or off to x = -1280, and
 * reports each change through OnToggleChatRoomEvent. Opening also passes the chat room to the
 * launch bar's checkMutex and loads teach entry 22 when TeachMgr.isTeach returns true.
 */
using System;
using UnityEngine;
using Utility;

namespace Lobby
{
    public class ChatRoomKnob : MonoBehaviour
    {
        private const int ChatRoomTeachId = 22;

        [SerializeField]
        private UIWidget chatRoomUIContainer;
        [SerializeField]
        private ChatRoom chatRoom;

        public Action<bool> OnToggleChatRoomEvent;

        public void Open()
        {
            XMain.instance.lobby.launchBar.checkMutex(chatRoom.gameObject);
            chatRoomUIContainer.transform.localPosition = Vector3.zero;
            if(TeachMgr.isTeach(ChatRoomTeachId) )
                TeachMgr.LoadTeach(ChatRoomTeachId);
            if (OnToggleChatRoomEvent != null)
            {
                OnToggleChatRoomEvent(true);
            }
        }

        public void Close()
        {
            chatRoomUIContainer.transform.localPosition = new Vector3(-1280, 0, 0);
            if (OnToggleChatRoomEvent != null)
            {
                OnToggleChatRoomEvent(false);
            }
        }
    }
}
