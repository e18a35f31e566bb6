/*
 * Holds the player's exchangeable point balance and forwards it to an ExchangePointPage while one
 * is open. Game02 routes server command 40 to RcvExchangePointData, which updates money and points
 * and shows the exchanged amount.
 */
using System;
using UnityEngine;
using Utility;

namespace Game02
{
    public class ExchangePointMgr : MonoBehaviour
    {
        public Game02 m_Root;
        public GameObject m_ExchangePointPrefab;
        private Int64 m_PlayerPoint = 0;
        private ExchangePointPage m_ExchangePointPage;

        public void UpdatePlayerPoint(Int64 Point, Boolean bShowMessage)
        {
            m_PlayerPoint = Point;
            if (m_ExchangePointPage != null)
            {
                m_ExchangePointPage.UpdatePoint(m_PlayerPoint, bShowMessage);
            }
        }

        public void onClickExchangePoint()
        {
            // Unity's overloaded null check is also true after the page destroys itself, so a
            // later click opens a fresh page.
            if (m_ExchangePointPage == null)
            {
                m_ExchangePointPage = m_Root.OpenPage<ExchangePointPage>(m_ExchangePointPrefab, m_Root.transform);
                // Pushes the cached balance into the new page with the message flag false, since a
                // true flag would destroy the page at once.
                UpdatePlayerPoint(m_PlayerPoint, false);
            }
        }
        public Int64 GetPlayerPoint()
        {
            return m_PlayerPoint;
        }
        public Boolean RcvExchangePointData(ref Byte[] Data)
        {
            Int32 PointValue = ByteTool.ToInt24(Data[2], Data[3], Data[4]);
            Lobby.BasicInfo.Money = ByteTool.ToInt64(new byte[] { Data[5], Data[6], Data[7], Data[8], Data[9], Data[10], Data[11], Data[12] }, 0);
            UpdatePlayerPoint(ByteTool.ToInt64(new byte[] { Data[13], Data[14], Data[15], Data[16], Data[17], Data[18], Data[19], Data[20] }, 0), true);
            UIMsgBox.Show("已成功兌換" + PointValue.ToString() + "點點數", null, null, MsgBoxType.MsgBoxType_Ok);
            if (Utility.TeachMgr.isTeach(1))
            {
                PlayerPrefs.SetInt(Utility.RentetiaUtility.getRedCodeKey(string.Empty), 2);
            }
            return true;
        }
    }
}
