/*
 * Forwards bonus-round and history events to the historical-info object reached through
 * GameRoot.instance, and picks the background music from the no-bonus count shown on screen. Each
 * method is a thin wrapper; the only logic lies in the call order in recvUpdateHistory and the
 * number parse in getNoBonusRound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game29
{
    public class BonusRounds : MonoBehaviour
    {
        /// <summary>
        /// 計算歷史資料
        /// </summary>
        public void UpdateBonusData(bool bIsBonus, int iBet, int TotalGameMoney)
        {
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.updateHistoricalData(bIsBonus, iBet, TotalGameMoney, 1);
        }

        /// <summary>
        /// 收到最新的歷史記錄
        /// </summary>
        public void recvUpdateHistory(ByteArray Data)
        {
            // Both setters receive the same Data, the no-bonus count first; the music call below
            // then reads that count back through getNoBonusRound.
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.SetNoBonusRounds_New(Data);
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.SetHistoricalData_New(Data);
            //與未中獎局數對應的背景音樂
            SoundManager.GetInstance.PlaySound_BG(SoundManager.GetInstance.getChooseBgm(getNoBonusRound), true);
        }

        /// <summary>
        /// 收到次日歷史記錄
        /// </summary>
        public void SetNextDayHistoryData(ref byte[] historyData)
        {
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.recvHistoricalData(ref historyData);
        }

        /// <summary>
        /// 當遊戲進行時將遊戲視為正式開始
        /// </summary>
        public void SetGameIsPlaying()
        {
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo._bPlaying = true;
        }

        /// <summary>
        /// Parses the text of the first no-bonus label; int.Parse throws a FormatException if that
        /// text is not a plain integer, and the list must hold at least one label.
        /// </summary>
        public int getNoBonusRound { get { return int.Parse(GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.m_listTxtNoBonusRounds[0].text); } }
    }
}
