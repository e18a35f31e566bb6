using UnityEngine;

namespace Elveria
{
    /// <summary>
    /// Offline play without a server: it deals random boards (no bonus) and answers a bet with a
    /// packet in the server's layout (GameData.RecvGameData), scored by the game's own rules.
    /// </summary>
    public class TestPanel : MonoBehaviour
    {
        private SingleRoller.IconData[] m_TestIconData = new SingleRoller.IconData[17];
        private long m_lMoney = 1000000;

        public void OnStartInit()
        {
            gameObject.SetActive(GameRoot.instance.m_bOffline);
        }

        /// <summary>A random board of the 17 fields, without wild or bonus icons.</summary>
        public void CreateNormalGame()
        {
            for (int i = 0; i < m_TestIconData.Length; i++)
            {
                m_TestIconData[i] = new SingleRoller.IconData();
                m_TestIconData[i].m_Icon = Random.Range(0, (int)GameBasicData.IconType.eWild);
            }
        }

        public SingleRoller.IconData[][] GetTestIconDataTwoArray()
        {
            GameBasicData basic = GameRoot.instance.m_GameBasicData;
            SingleRoller.IconData[][] icons = new SingleRoller.IconData[basic.ROLL_NUM][];
            for (int i = 0; i < basic.ROLL_NUM; i++)
                icons[i] = new SingleRoller.IconData[basic.ROW_NUM[i]];
            for (int i = 0; i < m_TestIconData.Length; i++)
            {
                GameBasicData.FieldData field = basic.m_DataPosChangeFieldData[i];
                icons[field.m_nRoll][field.m_nRow] = m_TestIconData[i];
            }
            return icons;
        }

        public void SendBet(long bet)
        {
            CreateNormalGame();
            long score = new SlotRoundData(bet, m_TestIconData).m_lTotalWin;
            m_lMoney += score - bet;

            byte[] data = new byte[22];
            data[0] = 20;
            WriteInt32(data, 1, (int)m_lMoney);
            WriteInt32(data, 5, (int)score);
            for (int i = 0; i < 8; i++)
                data[9 + i] = (byte)(m_TestIconData[i * 2].m_Icon | (m_TestIconData[i * 2 + 1].m_Icon << 4));
            data[17] = (byte)m_TestIconData[16].m_Icon;
            // 18..20: no 20% fields, 21: no bonus.
            GameRoot.instance.TestRcvGameDataStart2(data);
        }

        private static void WriteInt32(byte[] data, int index, int value)
        {
            data[index] = (byte)(value >> 24);
            data[index + 1] = (byte)(value >> 16);
            data[index + 2] = (byte)(value >> 8);
            data[index + 3] = (byte)value;
        }
    }
}
