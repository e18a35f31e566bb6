/*
 * Shows a received-card notice: show looks up the card, fills sprite and message, hides the
 * message-box panel and activates the tween node. Destroying the panel, through onClose or
 * otherwise, re-enables that panel if show hid it and opens an OK box with the stored message.
 * While a LimitedWheelPage is active under the lobby's function panel, Update disables this
 * object's UIPanel every frame, caching the component after the first lookup.
 */
using UnityEngine;
namespace Lobby
{
	public class AddItemPanel : MonoBehaviour {
        public UISprite card;
        public UILabel msg;

        public GameObject tweenerNode;
        public TweenAlpha tweenerAlpha;
        
        private string mMessage;
        private UIPanel panel;
        private bool isHideMsgBox;
        void Awake ()
        {
            card.spriteName = string.Empty;
        }

        void Update()
        {
            LimitedWheelPage gachapon = XMain.instance.lobby.functionPanel.GetComponentInChildren<LimitedWheelPage>(false);
            if (gachapon != null)
            {
                if (panel == null)
                {
                    panel = this.gameObject.GetComponent<UIPanel>();
                }
                if (panel == null)
                    return;
                panel.enabled = false;
            }
        }

        void OnDestroy()
        {
            if (isHideMsgBox)
                UIMsgBox.setPanel(true);
            UIMsgBox.Show(mMessage, null, null, MsgBoxType.MsgBoxType_Ok, 0);
        }

        public void show(int cardNumber)
        {
            UIMsgBox.setPanel(false);
            // Set before the lookup so that even the early close for an unknown card restores the
            // message-box panel in OnDestroy.
            isHideMsgBox = true;
            ItemInfo itemInfo = ItemInfo.getItemInfo(cardNumber);
            
            if (itemInfo == null)
            {
                this.onClose();
                return;
            }
            mMessage = Utility.RentetiaUtility.GetSystemMsg(247) + itemInfo.itemName;
            card.spriteName = itemInfo.code;
            msg.text = mMessage;
            tweenerNode.SetActive(true);
        }

        public void onClose()
        {
            DestroyImmediate(gameObject);
            Public.BundleLoader.Delete();
        }

        public void StartTweenerAlpha()
        {
            tweenerAlpha.enabled = true;
        }
    }
}
