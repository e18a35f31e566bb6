/*
 * Lets the player enter an amount of points to exchange, checks it against the bank balance last
 * pushed through UpdatePoint, and sends command 40 with the amount. The page destroys itself after
 * any click. It also destroys itself when UpdatePoint is called with bShowMessage true, which is
 * how the successful exchange reply closes it.
 */
using Utility;
using System;
using Public;
using UnityEngine;

namespace Game02
{
    public class ExchangePointPage : MonoBehaviour
    {
        private Int64 m_BankPoint = 0;

        void Start()
        {
            // During teaching step 1 the input is fixed to 100 and its collider is turned off, so
            // the amount cannot be changed.
            if (Utility.TeachMgr.isTeaching(1))
            {
                Transform SendPswInput = transform.Find("ExchangeEditBox");
                if (SendPswInput == null)
                {
                    return;
                }
                SendPswInput.GetComponent<UIInput>().value = "100";
                SystemLabel sysLabel = SendPswInput.GetComponentInChildren<SystemLabel>();
                if (sysLabel != null)
                {
                    sysLabel.enabled = false;
                }
                SendPswInput.GetComponentInChildren<UILabel>().text = "100";
                SendPswInput.GetComponent<BoxCollider>().enabled = false;
        }
        }

        public void OnExchangePointClick()
        {
            Int64 Point = 0;
            String Value = transform.Find("ExchangeEditBox").GetComponent<UIInput>().value;
            if (String.IsNullOrEmpty(Value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102003), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Int64.TryParse(Value, out Point))
            {
                if (Point > 0)
                {
                    // Example: with m_BankPoint 500, an input of 100 is sent as {2, 40} followed
                    // by the amount cast to Int32. An input of 600 shows message 102004, and 0 or
                    // a negative number shows 102005.
                    if (Point <= m_BankPoint)
                    {
                        Byte[] tempbyte = { 2, 40 };
                        Byte[] sendbyte = ByteTool.Combine(new Byte[][] {
                        tempbyte,
                        ByteTool.GetBytes((Int32)Point) });
                        XMain.instance.send(sendbyte);
                    }
                    else
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102004), null, null, MsgBoxType.MsgBoxType_Ok);
                    }
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102005), null, null, MsgBoxType.MsgBoxType_Ok);
                }
            }
            // Reached on every path, including empty or unparsable input, so the page closes after
            // any click.
            Destroy(this.gameObject);
        }

        public void UpdatePoint(Int64 Point, Boolean bShowMessage)
        {
            m_BankPoint = Point;
            transform.Find("CurrentPoint").GetComponent<UILabel>().text = m_BankPoint.ToString();

            if (bShowMessage)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
