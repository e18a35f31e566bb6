/*
 * Shows the reward-money amount and lets the player withdraw it by sending a fixed request, after
 * which the amount and the lobby's referral display are reset.
 */
using UnityEngine;

namespace Game02
{
	public class RewardMoneyPage : MonoBehaviour
	{
		private int m_RewardMoney;
		public UILabel m_RewardMoneyLb;
		public RewardMoneyMgr m_RewardMoneyMgr;

	    public void OnWithdrawRewardMoneyClick()
		{
            // For a positive amount, the request is sent and the manager sets the amount to 0 with
            // a message, which destroys this page; the lobby referral text and UI are reset after
            // that. Zero or a negative amount only shows a message and closes the page.
            if (m_RewardMoney > 0)
            {
                XMain.instance.send(new byte[] { 0x02, 0x20 });
                m_RewardMoneyMgr.UpdateRewardMoney( 0, true );

                Lobby.Lobby.strReferralMoney = "0";
                Lobby.Lobby.updateReferralUI();
            }                       
            else
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102023), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                Destroy(gameObject);
            }
		}


        public void UpdateRewardMoney(int RewardMoney, bool bShowMessage)
        {
            // The label shows the raw integer.
            m_RewardMoney = RewardMoney;
            m_RewardMoneyLb.text = m_RewardMoney.ToString();
            if (bShowMessage)
            {
                // 顯示訊息
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102024), null, null, MsgBoxType.MsgBoxType_Ok, 0f);

                Destroy(gameObject);
            }
        }
	}	
}
