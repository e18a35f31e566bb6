/*
 * Hooks the send button so that clicking it passes the input's text to the TextMessageSender. The
 * input is cleared only if sending returns normally; any exception is shown in an OK message box
 * and the typed text is kept.
 */
using UnityEngine;
using System;

namespace Lobby
{
    public class TextMessageSubmission : MonoBehaviour
    {
        [SerializeField] private UIButton sendButton;
        [SerializeField] private UIInput inputField;
        [SerializeField] private TextMessageSender messageSender;

        private void Awake()
        {
            EventDelegate.Add(sendButton.onClick, OnSubmit);
        }

        void OnSubmit()
        {
            try
            {
                messageSender.SendText(inputField.value);
                inputField.value = string.Empty;
            }
            catch (Exception ex)
            {
                UIMsgBox.Show(ex.Message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }
    }

}
