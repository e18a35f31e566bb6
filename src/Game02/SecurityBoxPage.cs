/*
 * Lets the player enter deposit and withdraw amounts for the safe box and sends them to the
 * server. The value-change handlers clamp each input to what the player or the box holds, and
 * UpdateSecurityBoxMoney reruns them after the balance changes. Both click handlers send a packet
 * through m_Root and then destroy the page. The typed password is copied into
 * SecurityBoxMgr.m_PswData.
 */
using System;
using System.Text;
using UnityEngine;

namespace Game02
{
    public class SecurityBoxPage : MonoBehaviour
    {
        public UILabel m_CoinLb;
        public UIInput m_PswInput;
        public UIInput m_DepositInput;
        public UIInput m_WithdrawInput;
        public SecurityBoxMgr m_SecurityBoxMgr;

        public void UpdateSecurityBoxMoney()
        {
            this.m_CoinLb.text = this.m_SecurityBoxMgr.m_SecurityBoxMoney.ToString();
            this.OnDepositValueChange();
            this.OnWithdrawValueChange();
        }

        public void OnDepositValueChange()
        {
            long amount = 0L;
            // With 1000 money, "1500" becomes "1000" and "-5" becomes "0". Non-numeric or
            // out-of-range text becomes the full 1000, and an empty field is left empty.
            if (long.TryParse(this.m_DepositInput.value, out amount))
            {
                amount = Utility.RentetiaUtility.LongClamp(amount, 0L, Lobby.BasicInfo.Money);
                this.m_DepositInput.value = amount.ToString();
            }
            else if (!string.IsNullOrEmpty(this.m_DepositInput.value))
            {
                this.m_DepositInput.value = Lobby.BasicInfo.Money.ToString();
            }
        }

        public void OnWithdrawValueChange()
        {
            int amount = 0;
            if (int.TryParse(this.m_WithdrawInput.value, out amount))
            {
                // The same rule applies against the box balance, using int range.
                amount = Mathf.Clamp(amount, 0, this.m_SecurityBoxMgr.m_SecurityBoxMoney);
                this.m_WithdrawInput.value = amount.ToString();
            }
            else if (!string.IsNullOrEmpty(this.m_WithdrawInput.value))
            {
                this.m_WithdrawInput.value = this.m_SecurityBoxMgr.m_SecurityBoxMoney.ToString();
            }
        }

        public void OnDepositClick()
        {
            if (string.IsNullOrEmpty(this.m_DepositInput.value))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102029), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                long amount = Convert.ToInt64(this.m_DepositInput.value);
                if (amount > 0)
                {
                    // The payload is the 8-byte amount followed by a fixed Unicode-encoded suffix.
                    // The first SendPacket argument is 31 for deposit and 30 for withdraw.
                    byte[] data = A.NetUtil.Concat(new byte[][] { A.NetUtil.ToBytes(amount), Encoding.Unicode.GetBytes("㍿") });
                    this.m_SecurityBoxMgr.m_Root.SendPacket(31, data, 2);
                }
            }

            // The page is destroyed even after the empty-input message or a zero amount, so the
            // player must reopen it to try again.
            UnityEngine.Object.Destroy(base.gameObject);
        }

        public void OnWithdrawClick()
        {
            if (string.IsNullOrEmpty(this.m_WithdrawInput.value))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102030), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                int amount = Convert.ToInt32(this.m_WithdrawInput.value);
                if (amount > 0)
                {
                    // The int amount is widened to long, so both requests use the same 8-byte
                    // layout.
                    byte[] data = A.NetUtil.Concat(new byte[][] { A.NetUtil.ToBytes((long)amount), Encoding.Unicode.GetBytes("㍿") });
                    this.m_SecurityBoxMgr.m_Root.SendPacket(30, data, 2);
                }
            }

            UnityEngine.Object.Destroy(base.gameObject);
        }

        public void OnPswChanged()
        {
            this.m_SecurityBoxMgr.m_PswData = this.m_PswInput.value;
        }
    }
}
