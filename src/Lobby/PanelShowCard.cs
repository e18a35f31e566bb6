/*
 * Displays a card's details inside an ItemPanel and wires its use button. show splits the
 * description into a title and a body, shows the owned amount and the card sprite, and picks the
 * button label and click handler from the item type. showInput and cancelInput toggle a separate
 * input node, and hide deactivates the panel.
 */
using UnityEngine;
using System;

namespace Lobby
{
    public class PanelShowCard : MonoBehaviour
    {
        public UISprite card;
        public UIInput target;
        public UILabel title;
        public UILabel number;
        public GameObject cardNode;
        public GameObject inputNode;
        public GameObject btnUse;
        public UITextList descList;

        public int CardIndex
        {
            get
            {
                return this.mCardIndex;
            }
        }

        private int mCardIndex;

        private ItemPanel mItemPanel;

        void Awake()
        {
            // The panel must sit under an ItemPanel, whose handlers are bound to the use button.
            this.mItemPanel = this.GetComponentInParent<ItemPanel>();
        }


        public void show(string a_desc, string a_spriteName, bool canUsed, int a_cardIndex)
        {
            int nIndex = a_desc.IndexOf('\n');
            // Only descriptions with a newline after at least one character are shown; otherwise
            // the panel keeps its current state.
            if (nIndex > 0)
            {
                this.cardNode.SetActive(true);
                this.inputNode.SetActive(false);
                this.gameObject.SetActive(true);

                int amount = ItemPanel.getItemNumber(a_cardIndex);
                var item = ItemInfo.getItemInfo(a_cardIndex);
                var cmp = this.btnUse.GetComponent<UIButton>();
                var label = this.btnUse.GetComponentInChildren<Public.SystemLabel>(true);

                this.mCardIndex = a_cardIndex;
                this.title.text = a_desc.Substring(0, nIndex);
                this.descList.Clear();
                // Escaped \n sequences in the body become real line breaks.
                this.descList.Add(a_desc.Substring(nIndex + 1).Replace("\\n", Environment.NewLine));
                this.descList.scrollValue = 0;

                if (Utility.TeachMgr.isTeaching(2))
                {
                    amount = 1;
                }

                number.text = Utility.RentetiaUtility.GetSystemMsg(20041) + amount.ToString();
                card.spriteName = a_spriteName;
                // Clearing first keeps handlers from earlier calls from stacking on the button.
                cmp.onClick.Clear();

                // Item type 4 always enables the button. It uses KnockEgg when GetEggCardType
                // returns 0 or more, and otherwise just closes the panel. Every other item is
                // enabled according to canUsed and uses onClickUse.
                if (item != null && item.itemType == 4)
                {
                    cmp.isEnabled = true;
                    if (ItemPanel.GetEggCardType(item.index) >= 0)
                    {
                        label.systemCode = 12163;
                        EventDelegate.Add(cmp.onClick, this.mItemPanel.KnockEgg);
                    }
                    else
                    {
                        label.systemCode = 167;
                        EventDelegate.Add(cmp.onClick, hide);
                    }
                }
                else
                {
                    cmp.isEnabled = canUsed;
                    label.systemCode = 12163;
                    EventDelegate.Add(cmp.onClick, this.mItemPanel.onClickUse);
                }

                label.refreshText();
            }
        }

        public bool showInput(string a_defaultText)
        {
            // Returns false, without touching the input, when the input is already open.
            if (inputNode.activeSelf)
                return false;

            target.defaultText = a_defaultText;
            this.target.value = String.Empty;
            inputNode.SetActive(true);
            return true;
        }

        public void hide()
        {
            // If deactivating throws, XMain's NGUI error handler is notified while XMain exists;
            // otherwise the error is rethrown with the object's full transform name.
            try
            {
                gameObject.SetActive(false);
            }
            catch (Exception e)
            {
                if (!XMain.isDestroy)
                {
                    XMain.instance.onErrorNGUI();
                }
                else
                {
                    throw new Exception("PanelShowCard:hide: " + Utility.RentetiaUtility.GetFullName(this.transform), e);
                }
            }
        }

        public void cancelInput()
        {
            inputNode.SetActive(false);
        }
    }
}
