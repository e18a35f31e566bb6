/*
 * Plays back the score for finished bingo lines, one line at a time, driven by frame ticks.
 * Callers queue lines with addBingoLineScore, call play, and then call Tick once per frame. For
 * the local player, each line's units are lit in turn and m_onCallBack receives that line's score.
 * For the other player, every line is lit at once. When the queue runs out, everything is cleared
 * through reset.
 */
using System;
using System.Collections.Generic;

namespace Game11
{
    public class CBingoLineScoreDisplayer
    {
        /// <summary>
        /// Called with the score of each line as that line is lit. It is never called on the
        /// other-player path.
        /// </summary>
        public Action<int> m_onCallBack;
        //是否開始執行顯示
        private bool m_bPlay                                            = false;
        //顯示幀數Count
        private int m_iCount                                            = 0;
        //目前顯示時間幀數
        private int m_iShowTime                                         = 45;
        //列表 BingoLineInfo職型
        private List<BingoLineInfo> m_listBingoLineInfo                 = new List<BingoLineInfo>();
        //列表BingolineInfo DisplayUnit
        private List<DisplayUnit> m_listDisplayerUnit                   = new List<DisplayUnit>();
        //bingline 分數
        private int m_iFineScore                                        = 0;
        //敵方玩家
        private bool m_bOtherPlayer                                     = false;
        //是否為Bingoline 分數提示
        private bool m_bLines                                           = false;
        /// <summary>
        /// 開始產生一次顯示後傳入值
        /// </summary>
        /// <param name="bOtherPlayer">是否為敵方產生，因為多項遊戲</param>
        public CBingoLineScoreDisplayer(bool bOtherPlayer)
        {
            m_bOtherPlayer = bOtherPlayer;
        }
        /// <summary>
        /// 顯示所有Binggoline分數
        /// </summary>
        void showAllLineWin()
        {
            // Lights every queued line at once with the non-yellow light and empties the queue. A
            // later Tick therefore finds nothing to step through and ends in reset.
            foreach (BingoLineInfo kvp in m_listBingoLineInfo)
            {
                for (int i = 0; i < kvp.m_listDiskplayerUnit.Count; i++)
                {
                    kvp.m_listDiskplayerUnit[i].setWinLight(true);
                }
            }
            m_listBingoLineInfo.Clear();
        }
        /// <summary>
        /// 顯示單次Bingoline得分
        /// </summary>
        /// <param name="bShow"></param>
        void showLineWin(bool bShow)
        {
            // Shows or retires the line at the head of the queue. With true it lights that line
            // and reports its score. With false it turns the line off (only when several lines are
            // queued) and dequeues it.
            if (m_listBingoLineInfo.Count <= 0)
                return;

            // Restarts the frame count so each line gets its full display time.
            m_iCount = 0;
            BingoLineInfo bingoLineInfo = m_listBingoLineInfo[0];

            if (bShow)
            {
                for (int i = 0; i < bingoLineInfo.m_listDiskplayerUnit.Count; i++)
                {
                    bingoLineInfo.m_listDiskplayerUnit[i].setWinLight(true, m_bLines);
                }
                if (m_onCallBack != null)
                    m_onCallBack(bingoLineInfo.m_iScore);
            }
            else
            {
                // With a single line its light is left on, so it stays lit after playback ends.
                if (m_bLines)
                {
                    for (int i = 0; i < bingoLineInfo.m_listDiskplayerUnit.Count; i++)
                        bingoLineInfo.m_listDiskplayerUnit[i].setWinLight(false);
                }
                m_listBingoLineInfo.RemoveAt(0);
            }
        }
        /// <summary>
        /// 重置各項參數
        /// </summary>
        public void reset()
        {
            m_bPlay = false;

            m_listBingoLineInfo.Clear();
            m_listDisplayerUnit.Clear();
            m_iCount = 0;
            m_iFineScore = 0;
            m_bLines = false;
        }
        /// <summary>
        /// 開始執行顯示
        /// </summary>
        public void play()
        {
            // Nothing happens when no lines are queued, and m_bPlay stays false.
            if (m_listBingoLineInfo.Count <= 0)
                return;

            // Two to four lines get 60 frames each, and one line or five or more get 45.
            if (m_listBingoLineInfo.Count >= 2 && m_listBingoLineInfo.Count <= 4)
                m_iShowTime = 60;
            else
                m_iShowTime = 45;
            m_bPlay = true;
            m_iCount = 0;
            if (m_bOtherPlayer)
            {
                showAllLineWin();
            }
            else
            {
                // m_bLines must be set before showLineWin(true) so the first line already uses the
                // yellow light.
                m_bLines = m_listBingoLineInfo.Count > 1;
                showLineWin(true);
            }
        }
        /// <summary>
        /// 藉由CUERENT產生的BingoLine，不論五項或是七項，接進來<LINE分數>，<LINE位置>，<LINE類型>
        /// </summary>
        /// <param name="iScore"></param>
        /// <param name="listIUnit"></param>
        /// <param name="iLineType"></param>
        public void addBingoLineScore(int iScore, List<DisplayUnit> listIUnit, int iLineType)
        {
            string strWinPoint = string.Empty;
            // Lines are queued in call order, which is the order they are shown in. The unit list
            // passed in is stored by the BingoLineInfo.
            m_iFineScore += iScore;
            m_listBingoLineInfo.Add(new BingoLineInfo(iScore, listIUnit, iLineType));

            for (int i = 0; i < listIUnit.Count; i++)
            {
                if (!m_listDisplayerUnit.Contains(listIUnit[i]))
                    m_listDisplayerUnit.Add(listIUnit[i]);

                strWinPoint += (listIUnit[i].currentNumber.ToString() + ",");
            }
        }
        /// <summary>
        /// 每幀呼叫用於時間判斷
        /// </summary>
        public void Tick()
        {
            if (!m_bPlay)
                return;

            // Once the count reaches m_iShowTime, the current line is retired and the next one is
            // shown. With 60 frames this happens on the 61st Tick after a line lights.
            if (m_iCount >= m_iShowTime)
            {
                m_iCount = 0;
                showLineWin(false);
                if (m_listBingoLineInfo.Count > 0)
                {
                    showLineWin(true);
                }
                else
                {
                    // After the last of several lines, every involved unit is relit with the
                    // non-yellow light, so all winning units end up lit together.
                    if (m_bLines)
                    {
                        for (int i = 0; i < m_listDisplayerUnit.Count; i++)
                            m_listDisplayerUnit[i].setWinLight(true, false);
                    }
                    // reset clears m_bPlay, so later Ticks do nothing until play is called again.
                    reset();
                }
                return;
            }
            m_iCount++;
        }
    }
}
