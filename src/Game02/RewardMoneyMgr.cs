/*
 * Keeps the latest reward-money amount and opens a page that shows it, wiring that page back to
 * this manager so a withdrawal can reset the amount.
 */
using UnityEngine;

namespace Game02
{
	public class RewardMoneyMgr : MonoBehaviour
	{
		private int m_RewardMoney;
		public Game02 m_Root;
		public GameObject m_RewardMoneyPrefab;
		private RewardMoneyPage m_RewardMoneyPage;
		public void UpdateRewardMoney(int RewardMoney, bool bShowMessage)
		{
			m_RewardMoney = RewardMoney;
			if (m_RewardMoneyPage != null)
			{
                m_RewardMoneyPage.UpdateRewardMoney(RewardMoney, bShowMessage);
            }
		}

		public void OnRewardMoneyBtnClick()
		{
			// Every click opens a new page and replaces the stored reference. It then pushes the
			// stored amount without a message.
			m_RewardMoneyPage = m_Root.OpenPage<RewardMoneyPage> (m_RewardMoneyPrefab, m_Root.transform);
            UpdateRewardMoney(m_RewardMoney, false);
            m_RewardMoneyPage.m_RewardMoneyMgr = this;
		}
	}
}
