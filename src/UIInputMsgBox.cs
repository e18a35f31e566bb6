/*
 * Single shared text-input dialog found under the loading root. Show sets the prompt, OK/Cancel
 * callbacks, input rules and background size, then activates it. Either button passes the typed
 * text to its callback, clears the field and hides the dialog; ClearEvent lets a caller withdraw a
 * callback and close the dialog.
 */
using UnityEngine;

public class UIInputMsgBox : MonoBehaviour
{
    public struct InputMsgBoxInfo
    {
        public string m_Message;
        public OnClickEvent m_OkEvent;
        public OnClickEvent m_CancelEvent;
    }

    public delegate void OnClickEvent(GameObject Sender, string InputValue);
    OnClickEvent OnOkBtnClick;
    OnClickEvent OnCancelBtnClick;

    private static UIInputMsgBox Current;
    /// <summary>
    /// Looks the component up lazily among XMain.instance._loading's children; the true flag
    /// includes inactive objects, so a hidden dialog is still found.
    /// </summary>
    public static UIInputMsgBox m_Current
    {
        get
        {
            if (Current == null)
                Current = XMain.instance._loading.GetComponentInChildren<UIInputMsgBox>(true);

            return Current;
        }
    }

    public UIInput m_Input;
    public UILabel m_Message;
    public UIButton m_OkBtn;
    public UIButton m_CancelBtn;
    public UIWidget m_BGWidget;
    public UIWidget m_MessageWidget;

    private void Awake()
    {
        UIEventListener.Get(m_OkBtn.gameObject).onClick = OnBtnClick;
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnBtnClick;
    }

    void OnDestroy()
    {
        if (Current != null)
        {
            Destroy(Current.gameObject);
            Current = null;
        }
    }

    private void OnBtnClick(GameObject Sender)
    {
        if (Sender.Equals(m_OkBtn.gameObject))
        {
            if (OnOkBtnClick != null)
            {
                // Callbacks get the current text before the field is cleared below.
                OnOkBtnClick(m_OkBtn.gameObject, m_Input.value);
            }
        }
        else if (Sender.Equals(m_CancelBtn.gameObject))
        {
            if (OnCancelBtnClick != null)
            {
                OnCancelBtnClick(m_CancelBtn.gameObject, m_Input.value);
            }
        }
        m_Input.value = string.Empty;
        NGUITools.SetActive(gameObject, false);
    }

    public static void Show(string Message, OnClickEvent Ok = null, OnClickEvent Cancel = null,
       UIInput.Validation validation = UIInput.Validation.None,
       int iCharLimit = 50,
       UIInput.InputType inputType = UIInput.InputType.Standard
        )
    {
        if (Current == null)
        {
            Current = m_Current;
        }
        InputMsgBoxInfo info = new InputMsgBoxInfo();
        info.m_Message = Message;
        info.m_OkEvent = Ok;
        info.m_CancelEvent = Cancel;

        // Blank or single-space prompt: callbacks are dropped and a fixed system message is shown,
        // so the buttons only close the dialog.
        if (string.IsNullOrEmpty(info.m_Message) || info.m_Message.Equals(" "))
        {
            Current.OnOkBtnClick = null;
            Current.OnCancelBtnClick = null;
            info.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);
            Current.m_Message.text = info.m_Message;
        }
        else
        {
            Current.m_Message.text = info.m_Message;
            Current.OnOkBtnClick = info.m_OkEvent;
            Current.OnCancelBtnClick = info.m_CancelEvent;
        }
        // The background follows the message widget's size, e.g. a 400 by 100 message gives a 436
        // by 340 background.
        Current.m_BGWidget.SetDimensions(Current.m_MessageWidget.width + 36, Current.m_MessageWidget.height + 240);

        Current.m_Input.validation = validation;
        // The limit is 50 characters unless the caller passes iCharLimit.
        Current.m_Input.characterLimit = iCharLimit;
        Current.m_Input.inputType = inputType;

        NGUITools.SetActive(Current.gameObject, true);
    }

    /// <summary>
    /// Matches by delegate equality, so pass the same method and target given to Show; a match on
    /// either button clears that callback and hides the dialog. Does nothing before any Show.
    /// </summary>
    public static void ClearEvent(OnClickEvent a_event)
    {
        if (Current == null)
            return;

        if (Current.OnOkBtnClick != null)
        {
            if (Current.OnOkBtnClick.Equals(a_event))
            {
                Current.OnOkBtnClick = null;
                NGUITools.SetActive(Current.gameObject, false);
            }
        }

        if (Current.OnCancelBtnClick != null)
        {
            if (Current.OnCancelBtnClick.Equals(a_event))
            {
                Current.OnCancelBtnClick = null;
                NGUITools.SetActive(Current.gameObject, false);
            }
        }
    }
}
