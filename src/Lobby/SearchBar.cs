/*
 * Lets the user type a player name and open a chat with that player. Typing updates the search
 * button and the exposed SearchString, and switching chat room pages clears the input. The button
 * sends the name to the lobby only after several checks pass.
 */
using System;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Search bar.
    /// </summary>
    public class SearchBar : MonoBehaviour
    {
        [SerializeField]
        private ChatRoom chatRoom;

        [SerializeField]
        private UIInput textInput;

        [SerializeField]
        private UIButton searchBtn;

        /// <summary>
        /// Time the last request was sent, used to ignore clicks within half a second of it. It
        /// starts at 0, so clicks in the first half second after start are ignored too.
        /// </summary>
        private float mLastSearchTime;

        private UniRx.ReactiveProperty<string> mSearchString = new UniRx.ReactiveProperty<string>();

        public UniRx.IReadOnlyReactiveProperty<string> SearchString
        {
            get
            {
                return mSearchString;
            }
        }

        private void Awake()
        {
            EventDelegate.Add(textInput.onChange, new EventDelegate.Callback(this.OnInputChanged));
            EventDelegate.Add(searchBtn.onClick, new EventDelegate.Callback(this.OnClickSearchBtn));
            chatRoom.CurrentPage.Subscribe(delegate (ChatPage x)
            {
                OnChatRoomPageChanged();
            });
        }

        private void Start()
        {
            textInput.value = string.Empty;
        }

        private void OnInputChanged()
        {
            // The button is enabled only while the input holds text.
            if (textInput.value.Length > 0)
            {
                searchBtn.isEnabled = true;
            }
            else
            {
                searchBtn.isEnabled = false;
            }
            mSearchString.Value = textInput.value;
        }

        private void OnChatRoomPageChanged()
        {
            textInput.value = string.Empty;
        }

        private void OnClickSearchBtn()
        {
            string searchRegex = textInput.value;
            if (XMain.isDestroy)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(searchRegex))
            {
                return;
            }
            // Throttle: if the last request went out at 10.0 s, clicks up to 10.5 s are ignored.
            if (Time.time - mLastSearchTime <= 0.5f)
            {
                return;
            }
            // Searching for the local player's own name shows a message box instead of sending a
            // request, and clears the input.
            if (string.Equals(BasicInfo.playerName, searchRegex))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(30026), null, null, MsgBoxType.MsgBoxType_Ok);
                textInput.value = string.Empty;
                return;
            }
            XMain.instance.lobby.RequestOpenPlayerChat(textInput.value);
            mLastSearchTime = Time.time;
            textInput.value = string.Empty;
        }
    }
}
