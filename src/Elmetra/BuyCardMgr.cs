using UnityEngine;

namespace Elmetra
{
    /// <summary>
    /// The buy panel of the purchase screen: keeps how many cards of the chosen type are bought,
    /// enables the buy button only when the balance covers them, and sends the purchase (20,
    /// server card type, count); the reply is parsed by Game79Main.NetworkManager.
    /// </summary>
    public class BuyCardMgr : MonoBehaviour
    {
        public UIButton m_btnBuy;
        private Game79Main m_game79Main;
        private int m_iBuyCount = 1;

        public void Init()
        {
            m_game79Main = GetComponentInParent<BuyPage>().m_game79Main;
        }

        public void Reset()
        {
            m_iBuyCount = 1;
        }

        public void SetBuyMoney(int count)
        {
            m_iBuyCount = count;
            CheckPlayerMoney();
        }

        public bool CheckPlayerMoney()
        {
            bool enough = m_game79Main.GetPlayerMoney() >= m_iBuyCount * m_game79Main.GetCurrentBuyCardCost();
            if (m_btnBuy != null)
                m_btnBuy.isEnabled = enough;
            return enough;
        }

        public void BuyCard()
        {
            if (!CheckPlayerMoney())
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                return;
            }
            m_game79Main.SetBuyCardCount(m_iBuyCount);
            if (m_game79Main.m_bTestServer)
            {
                m_game79Main.ScratchPageOpen();
                return;
            }
            int serverType = m_game79Main.ChangeServerCardTypeNum(m_game79Main.GetBuyCardTypeNum());
            m_game79Main.m_Network.getCard79(new byte[] { 20, (byte)serverType, (byte)m_iBuyCount });
        }
    }

    /// <summary>
    /// Clip the item frames play when they appear (an index into SoundManager's clips).
    /// </summary>
    public static class Music
    {
        public const int ItemAniSound = 6;
    }

    public static class DataBaseConstants
    {
        /// <summary>
        /// Kinds of the small games on a card, as the purchase reply numbers them (1..7).
        /// </summary>
        public enum SmallCardType
        {
            DataType1 = 1,
            DataType2 = 2,
            DataType3 = 3,
            DataType4 = 4,
            DataType5 = 5,
            DataType6 = 6,
            DataType7 = 7,
        }
    }
}
