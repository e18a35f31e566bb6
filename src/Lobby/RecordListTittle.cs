/*
 * Sets a title label from the chat room's current page, looking up each page's text by its system
 * message id. The subscription made in Awake is disposed in OnDestroy, so the label stops
 * following the page once the object is gone.
 */
using System;
using UniRx;
using Utility;
using UnityEngine;

namespace Lobby
{
    public class RecordListTittle : MonoBehaviour
    {
        [SerializeField]
        private ChatRoom chatRoom;

        [SerializeField]
        private UILabel label;

        private IDisposable mSubscription;

        /// <summary>
        /// Subscribes in Awake, so chatRoom must already be assigned in the inspector when the
        /// object wakes.
        /// </summary>
        private void Awake()
        {
            this.mSubscription = this.chatRoom.CurrentPage.Subscribe(new Action<ChatPage>(this.OnPageChanged));
        }

        private void OnDestroy()
        {
            if (this.mSubscription != null)
            {
                this.mSubscription.Dispose();
                this.mSubscription = null;
            }
        }

        private void OnPageChanged(ChatPage page)
        {
            // Pages not listed below leave the label empty rather than keeping the previous title.
            string text = string.Empty;
            switch (page)
            {
                case ChatPage.Main:
                    {
                        text = Utility.RentetiaUtility.GetSystemMsg(50081);
                        break;
                    }
                case ChatPage.FriendList:
                    {
                        text = Utility.RentetiaUtility.GetSystemMsg(50082);
                        break;
                    }
                case ChatPage.ChattedList:
                    {
                        text = Utility.RentetiaUtility.GetSystemMsg(50083);
                        break;
                    }
                case ChatPage.BlackList:
                    {
                        text = Utility.RentetiaUtility.GetSystemMsg(50084);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            this.label.text = text;
        }
    }
}
