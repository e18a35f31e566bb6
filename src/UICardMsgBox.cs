/*
 * Drives one shared card message box. Show binds the static Current to the component on the given
 * object the first time, then sets the message and OK/Cancel callbacks and activates it. A button
 * press calls the matching callback and then hides the box. A null, empty or single-space message
 * is replaced with a fixed system message and both callbacks are dropped, so either button only
 * closes the box. SetCardUISprite and SetCardUISprite2 pick the card picture shown on Current.
 */
using UnityEngine;

public class UICardMsgBox : MonoBehaviour
{
    /// <summary>
    /// Staging copy of Show's arguments before they are applied to Current.
    /// </summary>
    public struct UICardMsgBoxInfo
    {
        public string m_Message;
        public OnClickEvent m_OkEvent;
        public OnClickEvent m_CancelEvent;
    }

    public delegate void OnClickEvent(GameObject Sender);
    private OnClickEvent OnOkBtnClick;
    private OnClickEvent OnCancelBtnClick;

    /// <summary>
    /// Shared instance used by all static calls; set by the first Show and cleared on destroy so
    /// the next Show binds again.
    /// </summary>
    private static UICardMsgBox Current;

    public UILabel m_Message;
    public UIButton m_OkBtn;
    public UIButton m_CancelBtn;
    public UIWidget m_BGWidget;
    public UIWidget m_MessageWidget;

    public UISprite m_Card;

    private void Awake()
    {
        // Both buttons share one handler, which tells them apart by the sender object.
        UIEventListener.Get(m_OkBtn.gameObject).onClick = OnBtnClick;
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnBtnClick;
    }

    private void OnDestroy()
    {
        // Destroys the shared box object along with this one so Current does not keep pointing at
        // a destroyed box.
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
                OnOkBtnClick(m_OkBtn.gameObject);
            }
        }
        else if (Sender.Equals(m_CancelBtn.gameObject))
        {
            if (OnCancelBtnClick != null)
            {
                OnCancelBtnClick(m_CancelBtn.gameObject);
            }
        }
        // Hiding comes after the callback returns, so the box ends hidden even if the callback
        // called Show again.
        NGUITools.SetActive(gameObject, false);
    }

    public static UICardMsgBox Show(GameObject obj, string Message, OnClickEvent Ok = null, OnClickEvent Cancel = null)
    {
        // Only the first call reads obj; later calls reuse Current and ignore obj until it is
        // cleared.
        if (Current == null)
        {
            Current = obj.GetComponent<UICardMsgBox>();
        }
        UICardMsgBoxInfo info = new UICardMsgBoxInfo();
        info.m_Message = Message;
        info.m_OkEvent = Ok;
        info.m_CancelEvent = Cancel;

        // Fallback for a blank message: both callbacks are nulled so no earlier callbacks fire
        // from this showing.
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

        NGUITools.SetActive(Current.gameObject, true);
        return Current;
    }

    /// <summary>
    /// 設定對話框卡片
    /// </summary>    
    public void SetCardUISprite(int cardNo)
    {
        // The sprite name is the item's code; a cardNo with no item info leaves the current
        // picture unchanged.
        Lobby.ItemInfo tempItemInfo = Lobby.ItemInfo.getItemInfo(cardNo);
        if (null != tempItemInfo)
        {            
            Current.m_Card.spriteName = tempItemInfo.code;
        }
    }
    public void SetCardUISprite2(int cardNo)
    {
        // Ids 1 to 28 are matched only against the listed event codes, mapping to the thanks,
        // money or lottery sprites; an id in this range that matches none leaves the sprite as it
        // was. Other ids use the item code as SetCardUISprite does.
        if (cardNo > 0 && cardNo <= 28)
        {
            switch (cardNo)
            {
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_THANKS:
                    Current.m_Card.spriteName = "thanks";
                    break;
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S1:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S2:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S3:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S4:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S5:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S6:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S7:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S8:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S9:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S10:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S11:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S12:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S13:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S14:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S15:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S16:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S17:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S18:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S19:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S20:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S21:
                case (int)Lobby.eItemCode.ITEM_CODE_EVENT_MONEY_CARD_S22:
                    Current.m_Card.spriteName = "money";
                    break;
                case (int)Lobby.eItemCode.ITEM_CODE_SPRITE_EVENT_BOTTLE:
                case (int)Lobby.eItemCode.ITEM_CODE_SPRITE_EVENT_SHOES:
                case (int)Lobby.eItemCode.ITEM_CODE_SPRITE_EVENT_5CUP:
                case (int)Lobby.eItemCode.ITEM_CODE_SPRITE_EVENT_CLOCK:
                case (int)Lobby.eItemCode.ITEM_CODE_SPRITE_EVENT_TEAPOT:
                    Current.m_Card.spriteName = "lottery";
                    break;       
            }
        }
        else
        {
            Lobby.ItemInfo tempItemInfo = Lobby.ItemInfo.getItemInfo(cardNo);
            if (null != tempItemInfo)
            {
                Current.m_Card.spriteName = tempItemInfo.code;
            }
        }
    }
}
