/*
 * Shows a yes/no dialog for a point exchange or a first stored-value result, and destroys itself
 * once a known button is clicked. SetYNBoxType must run first: it stores the points and type,
 * fills the text, wires the buttons and turns off the lobby Back action. Each click turns Back on
 * again, updates flags on the scene's Game02 object and, for Yes, sends the amount to the assigned
 * StorePointMgr through a confirmation box.
 */
using UnityEngine;

namespace Game02
{
    public class ExchangePointYNBox : MonoBehaviour
    {
        private int m_Point;
        private byte m_Type;
        [HideInInspector]
        public StorePointMgr m_StorePointMgr;

        public void SetYNBoxType(byte Type, int Point)
        {
            this.m_Point = Point;
            this.m_Type = Type;
            // Type 0, or any type while store points are off, uses the system message and lets a
            // Mask click close the box; otherwise a hard-coded text is shown and Mask is not
            // wired.
            if (this.m_Type == 0 || !Utility.RentetiaUtility.m_UseStorePoint)
            {
                transform.Find("Content").GetComponent<UILabel>().text = string.Format(Utility.RentetiaUtility.GetSystemMsg(102107), Point.ToString());
                UIEventListener.Get(transform.Find("Mask").GetComponent<UISprite>().gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickEvent);
            }
            else
            {
                transform.Find("Content").GetComponent<UILabel>().text = string.Format("首度成功儲值{0}點!!\n並獲得首儲獎勵500,000銀幣", Point.ToString());
            }

            UIEventListener.Get(transform.Find("YesBtn").GetComponent<UIButton>().gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickEvent);
            UIEventListener.Get(transform.Find("NoBtn").GetComponent<UIButton>().gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickEvent);
            // Back stays disabled until OnClickEvent runs for a non-null sender.
            Lobby.BasicInfo.BackEnabled = false;
        }

        private void OnClickEvent(GameObject Sender)
        {
            if (Sender == null)
            {
                return;
            }

            // The Game02 flags are updated before the button name is checked, so an unrecognized
            // sender still reaches this step.
            Lobby.BasicInfo.BackEnabled = true;
            Game02 game = FindObjectOfType<Game02>();
            if (game != null)
            {
                if (game.isReceive80 || game.isReceive81)
                {
                    game.StartRouttle();
                }
                else if (game.isStoreGash)
                {
                    game.isStoreGash = false;
                }
                else
                {
                    game.isExchangePointSuccess = true;
                }
            }

            string name = Sender.name;
            switch (name)
            {
                case "YesBtn":
                    if (this.m_StorePointMgr != null)
                    {
                        // The confirmation shows the points and a value 100 times larger, for
                        // example 50 and 5000; OK goes to OnSureExchangePointClick and Cancel goes
                        // to OnClickCancel.
                        UIMsgBox.Show(string.Format(Utility.RentetiaUtility.GetSystemMsg(102109), this.m_Point.ToString(), (this.m_Point * 100).ToString()), new UIMsgBox.OnClickEvent(this.m_StorePointMgr.OnSureExchangePointClick), new UIMsgBox.OnClickEvent(this.OnClickCancel), MsgBoxType.MsgBoxType_OkCancel, 0f);
                    }

                    // The dialog is destroyed whether or not a StorePointMgr was set.
                    DestroyImmediate(base.gameObject);
                    break;
                case "NoBtn":
                case "Mask":
                    DestroyImmediate(base.gameObject);
                    break;
                default:
                    return;
            }
        }

        private void OnClickCancel(GameObject Sender)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102179), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
        }

        public bool IsFirstBuy()
        {
            // Any nonzero type counts as a first purchase.
            return m_Type != 0;
        }
    }
}
