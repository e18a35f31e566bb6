/*
 * Shows a row of round counters and forwards history data to the shared historical info. Label 0
 * counts rounds since the last bonus and later labels hold earlier counts. The counters are loaded
 * from received data or updated in UpdateBonusData.
 */
namespace Valravik
{
    using UnityEngine;

    public class CBonusRounds : MonoBehaviour
    {
        public UILabel[] m_Label;

        public void SetGameIsPlaying()
        {
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo._bPlaying = true;
        }

        public void SetNextDayHistoryData(ref byte[] historyData)
        {
            bool received = GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.recvHistoricalData(ref historyData);
        }

        public void UpdateBonusData(bool bIsBonus, long iBet, long TotalGameMoney)
        {
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.updateHistoricalData(bIsBonus, iBet, TotalGameMoney, 1);
            if (bIsBonus)
            {
                // A bonus shifts every counter one label along. The loop walks from the end so
                // each value is copied before it is overwritten; the last value is dropped and
                // label 0 restarts at 0.
                for (int i = this.m_Label.Length - 1; i > -1; i--)
                {
                    if (i > 0)
                    {
                        this.m_Label[i].text = this.m_Label[i - 1].text;
                    }
                    else
                    {
                        this.m_Label[i].text = "0";
                    }
                }
            }
            else
            {
                int rounds = 0;
                // Text that does not parse counts as 0, so the counter becomes 1.
                bool parsed = int.TryParse(this.m_Label[0].text, out rounds);
                rounds++;
                this.m_Label[0].text = rounds.ToString();
            }
        }

        public void recvInGamedateHistory(ref byte[] Data)
        {
            ByteArray array = new ByteArray(Data);
            for (int i = 0; i < this.m_Label.Length; i++)
            {
                this.m_Label[i].text = array.readInt(2).ToString();
            }
            GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.setHistoricalData(array);
        }

        public void recvUpdateHistory(ByteArray Data)
        {
            // The first value read is a length, and subtracting two per label leaves how far to
            // skip past the counters; with 5 labels and a length of 14, it skips 4. A negative
            // result reads nothing more.
            int remaining = Data.readInt(2) - (this.m_Label.Length * 2);
            if (remaining >= 0)
            {
                for (int i = 0; i < this.m_Label.Length; i++)
                {
                    this.m_Label[i].text = Data.readInt(2) + string.Empty;
                }
                Data.position += remaining;
                GameRoot.instance.m_GameControlMgr.m_HistoricalInfo.SetHistoricalData_New(Data);
            }
        }

        public int getNoBonusRound
        {
            get
            {
                int result = 0;
                // Text that does not parse reads as 0.
                bool parsed = int.TryParse(this.m_Label[0].text, out result);
                return result;
            }
        }
    }
}
