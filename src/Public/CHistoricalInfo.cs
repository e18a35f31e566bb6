/*
 * Drives a history board of UI labels for one game: per-row bonus counts, spin counts, total bet
 * and total score, with optional win-rate and bonus-average columns, an extra newest row, and a
 * strip of no-bonus spin counters. Start finds the labels by child path and builds two parallel
 * lists, one of label rows and one of numeric bet/score records, and checkObjects runs it lazily
 * before most public calls. Packets arrive as ByteArray reads in several layouts. While _bPlaying
 * is set, the mix and legacy receive paths hold their data aside, and updateHistoricalData applies
 * it on the next round result. Otherwise each round result is added to row 0 and the newest row,
 * and win rates and bonus averages are recomputed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Public
{
    /// <summary>
    /// Unity also runs this component's lifecycle methods in edit mode, so Start's label lookup
    /// happens outside play mode as well.
    /// </summary>
    [ExecuteInEditMode()]
    public class CHistoricalInfo : MonoBehaviour
    {
        /// <summary>
        /// When false, the no-bonus readers and UpdateNoBonusRounds return before touching any
        /// label.
        /// </summary>
        public bool UseNoBonusRounds = false;
        /// <summary>
        /// Rebuilt by Start from child labels txtNoBonusRound0 upward. Only labels that exist are
        /// added, so the count can be below m_iNoBonusCount; index 0 is the counter that grows each
        /// non-bonus round.
        /// </summary>
        [HideInInspector]
        public List<UILabel> m_listTxtNoBonusRounds = new List<UILabel>();
        /// <summary>
        /// Upper bound on the no-bonus label suffixes Start looks up.
        /// </summary>
        [SerializeField]
        private int m_iNoBonusCount = 7;
        public UIButton m_btnClose;
        public UILabel m_txtTitle;
        private UILabel m_txtNo;
        public Transform m_tmNoBonusRoot;
        /// <summary>
        /// Turns on the newest row (label suffix 6), the win-rate and bonus-average columns, and
        /// the No./date caption in m_txtNo.
        /// </summary>
        public bool UseNewHistoricalData;
        /// <summary>
        /// Number of label rows Start builds. Row k takes the children whose names end in k, and
        /// each row adds one entry to m_listHistoricalData and one to m_listData.
        /// </summary>
        [SerializeField]
        private int m_iCount = 6;
        /// <summary>
        /// Game id saved by SetGameName and reused by SetGameNameNew, so the title follows the last
        /// SetGameName call.
        /// </summary>
        private int iGameNo;
        /// <summary>
        /// Extra newest row, filled only when UseNewHistoricalData is set. Its iRounds field holds
        /// the true spin count even when its label shows the capped text.
        /// </summary>
        private HistoricalData hNewData = default(HistoricalData);
        //數據暫存區
        private tempData hNewtempData = new tempData();
        /// <summary>
        /// Record number shown by setNewNo; the mix receive path reuses it when a packet carries no
        /// number of its own.
        /// </summary>
        private int m_iNo;
        /// <summary>
        /// Rows from this index up to the second-to-last are faded by newDataStart. For example,
        /// with 6 rows and the default 4, only row 4 fades.
        /// </summary>
        [SerializeField]
        private int m_iDisplayLabelCount = 4;
        /// <summary>
        /// Label rows. Index 0 is the row that per-round updates add to.
        /// </summary>
        private List<HistoricalData> m_listHistoricalData = new List<HistoricalData>();
        /// <summary>
        /// Numeric bet and score for each row at the same index as m_listHistoricalData. Win rates
        /// are computed from these figures, not from label text, because large values are shown in
        /// a shortened form.
        /// </summary>
        private List<tempData> m_listData = new List<tempData>();
        /// <summary>
        /// Rows held back by recvHistoricalData while a round is playing; null when nothing is
        /// pending.
        /// </summary>
        private List<HistoricalDataTemp> m_listHistoricalDataTemp;
        /// <summary>
        /// Cleared by Start when there is no "Rounds" child; every spin-count read and write is
        /// then skipped.
        /// </summary>
        private bool m_bShowRounds = true;
        /// <summary>
        /// Set through _bPlaying. While true, incoming history is held back; UpdateNoBonusRounds
        /// and the buffered path of updateHistoricalData clear it.
        /// </summary>
        private bool m_bPlaying;
        /// <summary>
        /// Loop counter shared by most methods. Each loop resets it, and any call that itself loops
        /// is made outside those loops.
        /// </summary>
        private int i;

        /// <summary>
        /// Write-only. Callers set it around a round so that history received mid-round waits for
        /// updateHistoricalData.
        /// </summary>
        public bool _bPlaying
        {
            set
            {
                m_bPlaying = value;
            }
        }

        /// <summary>
        /// Shows or hides the whole board through the GameObject's active flag.
        /// </summary>
        public bool _bShow
        {
            get
            {
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive(value);
            }
        }
        
        /// <summary>
        /// One board row of label references. As a struct it is copied out of the list, but label
        /// text changes still land on the shared UILabel objects.
        /// </summary>
        private struct HistoricalData
        {
            public UILabel txtBonus;
            public UILabel txtRounds;
            public UILabel txtTotalBet;
            public UILabel txtScore;

            public UILabel txtWinPro;
            public UILabel txtBonusAve;

            /// <summary>
            /// Set and read only for hNewData, where it feeds the bonus average and the 60000 cap.
            /// </summary>
            public int iRounds;

            /// <summary>
            /// Clears every label reference. Start calls it once before building rows.
            /// </summary>
            public void init()
            {
                txtBonus = null;
                txtRounds = null;
                txtTotalBet = null;
                txtScore = null;
                txtWinPro = null;
                txtBonusAve = null;
            }

            /// <summary>
            /// Shows zero for both score and bet. Both labels must already be assigned, since
            /// setScore and setBet dereference them.
            /// </summary>
            public void initScore()
            {
                setScore(0);
                setBet(0);
            }

            /// <summary>
            /// Writes a score to txtScore without a null check, so callers like init check the
            /// label first.
            /// </summary>
            public void setScore(double score)
            {
                string t = string.Empty;
                // The length counts every character of the default text, including a minus sign or
                // decimals. So 12345678 stays plain, while 123456789 switches to the shortened
                // form.
                if (score.ToString().Length >= 9)
                {
                    // Values whose default string form is 9 or more characters are shown in units
                    // of 100 million. Example: 123456789 / 100000000 = 1.23456789, formatted
                    // "#.00000" as "1.23457"; removing the character at index 6 leaves "1.2345"
                    // followed by the unit character. The Remove(6, 1) call is skipped when the
                    // formatted text is shorter than 7 characters.
                    string S = (score / 100000000).ToString("#.00000");
                    t = (S.Length > 6 ? S.Remove(6, 1) : S) + "億";
                    txtScore.text = t;
                }
                else
                {
                    txtScore.text = score.ToString();
                }
            }
            /// <summary>
            /// Same shortening rule as setScore, applied to txtTotalBet.
            /// </summary>
            public void setBet(double bet)
            {
                string t = string.Empty;
                if (bet.ToString().Length >= 9)
                {
                    string B = (bet / 100000000).ToString("#.00000");
                    t = (B.Length > 6 ? B.Remove(6, 1) : B) + "億";
                    txtTotalBet.text = t;
                }
                else
                {
                    txtTotalBet.text = bet.ToString();
                }
            }
        }

        /// <summary>
        /// Holds a row's bet and score as doubles. Being a class, an assignment like
        /// m_listData[i]._dBet = x changes the stored object, which a struct element of a List
        /// would not allow.
        /// </summary>
        private sealed class tempData
        {
            private double m_dScore;
            private double m_dBet;

            public double _dScore
            {
                get
                {
                    return m_dScore;
                }

                set
                {
                    m_dScore = value;
                }
            }

            public double _dBet
            {
                get
                {
                    return m_dBet;
                }

                set
                {
                    m_dBet = value;
                }
            }
        }

        /// <summary>
        /// One row's values kept as text until updateHistoricalData copies them onto labels.
        /// </summary>
        private struct HistoricalDataTemp
        {
            public string sTempBonus;
            public string sTempRounds;
            public string sTempTotalBet;
            public string sTempScore;
        }

        /// <summary>
        /// Sets the plain title and stores the game id that SetGameNameNew needs later.
        /// </summary>
        public void SetGameName(int iGameID)
        {
            m_txtTitle.text = Utility.RentetiaUtility.GetGameName(iGameID) + "紀錄表";
            iGameNo = iGameID;
        }

        /// <summary>
        /// Rebuilds the title from the stored iGameNo plus a bracketed suffix. COININLOSESCORE
        /// picks the first suffix; any other value picks the second.
        /// </summary>
        public void SetGameNameNew(int itype)
        {
            string str = "(";
            
            if (itype == (int)CEventHandler.GAMEINFOTYPE.COININLOSESCORE)
            {
                str = str + "銀幣制";
            }
            else
            {
                str = str + "星幣制";
            }

            str = str + ")";

            m_txtTitle.text = Utility.RentetiaUtility.GetGameName(iGameNo) + str + "得分紀錄";
        }

        /// <summary>
        /// Lazy setup: runs Start the first time any method needs the row lists.
        /// </summary>
        private void checkObjects()
        {
            if (m_listHistoricalData.Count == 0)
            {
                Start();
            }
        }

        /// <summary>
        /// Resets every found label to zero. On the first call, checkObjects runs Start, and
        /// Start's own call back into init finds the list filled, so there is no second setup.
        /// </summary>
        public void init()
        {
            checkObjects();

            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                if (m_listHistoricalData[i].txtBonus != null)
                {
                    m_listHistoricalData[i].txtBonus.text = "0";
                }
                if (m_bShowRounds)
                {
                    if (m_listHistoricalData[i].txtRounds != null)
                    {
                        m_listHistoricalData[i].txtRounds.text = "0";
                    }   
                }
                if (m_listHistoricalData[i].txtTotalBet != null)
                {
                    m_listHistoricalData[i].setBet(0);
                }
                if (m_listHistoricalData[i].txtScore != null)
                {
                    m_listHistoricalData[i].setScore(0);
                }
            }

            for (i = 0; i < m_listTxtNoBonusRounds.Count; i++)
            {
                if (m_listTxtNoBonusRounds[i] != null)
                {
                    m_listTxtNoBonusRounds[i].text = "0";
                }
            }
        }

        /// <summary>
        /// Wraps the bytes from iStartIndex to the end in a ByteArray and reads the no-bonus
        /// counters with the given value width.
        /// </summary>
        public void setNoBonusRounds(ref byte[] data, int iDataLength, int iStartIndex)
        {
            if (!UseNoBonusRounds)
            {
                return;
            }

            byte[] _tempData = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
            ByteArray _ba = new ByteArray(_tempData);

            setNoBonusRounds(ref _ba, iDataLength);
        }

        /// <summary>
        /// Reads one value of width iDataLength per no-bonus label, in label order, advancing bt.
        /// </summary>
        public void setNoBonusRounds(ref ByteArray bt, int iDataLength)
        {
            if (!UseNoBonusRounds)
            {
                return;
            }

            checkObjects();

            for (i = 0; i < m_listTxtNoBonusRounds.Count; i++)
            {
                m_listTxtNoBonusRounds[i].text = bt.readInt(iDataLength) + string.Empty;
            }
        }

        /// <summary>
        /// Writes the record number and today's local date as yyyy/MM/dd into m_txtNo, which Start
        /// assigns only when UseNewHistoricalData is set.
        /// </summary>
        public void setNewNo(int no)
        {
            m_txtNo.text = "No." + no + " 日期:" + System.DateTime.Now.ToString("yyyy/MM/dd");
        }

        /// <summary>
        /// Parses the grouped layout. After a 2-byte lead-in and the no-bonus values, each group
        /// (bonus, rounds, bet, score) starts with a skip as wide as its values. Each group then
        /// holds one value per list row followed by one for the newest row.
        /// </summary>
        public void setNewHistoricalData(int no ,int type ,ByteArray bt)
        {
            checkObjects();

            int _no = no;
            SetGameNameNew(type);

            m_iNo = _no;

            setNewNo(m_iNo);
            // Skips the 2 bytes ahead of the no-bonus counters, which are read here as 2-byte
            // values.
            bt.position += 2;
            // NoBonus
            setNoBonusRounds(ref bt , 2);

            // These two skips pass over 4 bytes before the bonus group, including the group's own
            // lead-in slot.
            bt.position += 2;
            bt.position += 2;
            // Bonus
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listHistoricalData[i].txtBonus.text = bt.readInt(2) + string.Empty;
            }
            // The value after the list rows belongs to the newest row.
            hNewData.txtBonus.text = bt.readInt(2) + string.Empty;
            // 轉次
            if (m_bShowRounds)
            {
                bt.position += 2;
                // 轉次
                for (i = 0; i < m_listHistoricalData.Count; i++)
                {
                    m_listHistoricalData[i].txtRounds.text = bt.readInt(2) + string.Empty;
                }
                // The raw count is kept in iRounds so later math does not depend on the capped
                // label text.
                hNewData.iRounds = bt.readInt(2);
                //轉次 防呆機制
                if (hNewData.iRounds > 60000)
                {
                    // Counts above 60000 show fixed text instead of the number.
                    hNewData.txtRounds.text = "6萬轉以上";
                }
                else
                {
                    hNewData.txtRounds.text = hNewData.iRounds + string.Empty;
                }
                
            }

            // Bet and score groups use 4-byte values, so the lead-in skips are 4 bytes too.
            bt.position += 4;
            //總投注額
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                // Stored as a number before display so win-rate math does not depend on the
                // shortened label.
                m_listData[i]._dBet = bt.readInt(4);
                m_listHistoricalData[i].setBet(m_listData[i]._dBet);
            }
            
            hNewtempData._dBet = bt.readInt(4);
            
            hNewData.setBet(hNewtempData._dBet);            

            bt.position += 4;
            //總得分
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listData[i]._dScore = bt.readInt(4);
                m_listHistoricalData[i].setScore(m_listData[i]._dScore);
            }
            hNewtempData._dScore = bt.readInt(4);
            hNewData.setScore(hNewtempData._dScore);

            // Both start at 1 but are overwritten below; int.TryParse leaves 0 when the bonus text
            // is not a number, which forces an average of 0.
            int _iRoundsP = 1, _iBonusP = 1;

            //更新數據
            updateNewHistoricalData();

            //勝率 
            hNewData.txtWinPro.text = (hNewtempData._dScore / hNewtempData._dBet).ToString("P");
            // Zero or negative score or bet replaces the ratio. This also covers a zero bet, where
            // the division would give infinity or NaN. For example, score 450 on bet 500 shows 90%
            // in "P" format.
            if (hNewtempData._dScore <= 0 || hNewtempData._dBet <=0)
            {
                hNewData.txtWinPro.text = "0.00 %";
            }


            //轉次
            _iRoundsP = hNewData.iRounds;
            //Bonus吃轉
            int.TryParse(hNewData.txtBonus.text, out _iBonusP);

            int _bonusave = 0;
            // The bonus average is integer division of spins by bonuses. For example, 250 spins
            // with 3 bonuses gives 83, and a zero in either gives 0.
            if (_iBonusP == 0 || _iRoundsP == 0)
            {
                _bonusave = 0;
            }
            else
            {
             _bonusave = _iRoundsP / _iBonusP;
            }
            
            hNewData.txtBonusAve.text = _bonusave.ToString();
        }

        /// <summary>
        /// Sets the title suffix and record number, then parses the mix layout from bt's current
        /// position.
        /// </summary>
        public void setMixGameHistoricalInfo(int no,int type, ByteArray bt)
        {
            SetGameNameNew(type);

            m_iNo = no;
            setNewNo(m_iNo);


            setMixGameHistoricalInfo(bt);
        }

        /// <summary>
        /// Starts reading at the given offset; RcvMixGameHistoricalInfo passes 1 to skip the first
        /// byte.
        /// </summary>
        public void setMixGameHistoricalInfo(ref byte[] data, int position)
        {
            ByteArray _bt = new ByteArray(data);
            _bt.position = position;
            setMixGameHistoricalInfo(_bt);
        }

        /// <summary>
        /// Mix layout: 2 skipped bytes, a 2-byte room field, 4-byte no-bonus counters, then a
        /// 2-byte record count. Each record is bet and score as doubles, a 4-byte spin count when
        /// shown, and a 4-byte bonus count; the first record is the newest row.
        /// </summary>
        public void setMixGameHistoricalInfo(ByteArray bt)
        {
            checkObjects();

            bt.position += 2;

            // 房號
            bt.position += 2;

            // 設置NoBonus
            setNoBonusRounds(ref bt, 4);

            // The loop runs iCount - 1 times. For example, an iCount of 7 gives record 0 for the
            // newest row and records 1 to 5 for list rows 0 to 4.
            int iCount = ByteArray.readInt(bt, 2);
            // This loop's local i hides the shared field i.
            for (int i = 0; i < iCount - 1; i++)
            {
                if (i == 0)
                {
                    //總投注額
                    hNewtempData._dBet = ByteArray.readDouble(bt);
                    hNewData.setBet(hNewtempData._dBet);
                    //總得分
                    hNewtempData._dScore = ByteArray.readDouble(bt);
                    hNewData.setScore(hNewtempData._dScore);
                    // 轉次
                    if (m_bShowRounds)
                    {                            
                        hNewData.iRounds = ByteArray.readInt(bt, 4);

                        //轉次 防呆機制
                        if (hNewData.iRounds > 60000)
                        {
                            hNewData.txtRounds.text = "6萬轉以上";
                        }
                        else
                        {
                            hNewData.txtRounds.text = hNewData.iRounds + string.Empty;
                        }
                    }

                    // Bonus
                    hNewData.txtBonus.text = ByteArray.readInt(bt, 4) + string.Empty;

                }
                else
                {
                    //總投注額
                    m_listData[i - 1]._dBet = ByteArray.readDouble(bt);
                    // Record i goes to list row i - 1, one behind the newest row.
                    m_listHistoricalData[i - 1].setBet(m_listData[i - 1]._dBet);

                    //總得分
                    m_listData[i - 1]._dScore = ByteArray.readDouble(bt);
                    m_listHistoricalData[i - 1].setScore(m_listData[i - 1]._dScore);
                    // 轉次
                    if (m_bShowRounds)
                    {
                        m_listHistoricalData[i - 1].txtRounds.text = ByteArray.readInt(bt, 4) + string.Empty;
                    }

                    // Bonus
                    m_listHistoricalData[i - 1].txtBonus.text = ByteArray.readInt(bt, 4) + string.Empty;
                }
            }

            // The win-rate and bonus-average steps below repeat those in setNewHistoricalData,
            // using the newest row's stored values.
            int _iRoundsP = 1, _iBonusP = 1;

            //更新數據
            updateNewHistoricalData();

            //勝率 
            hNewData.txtWinPro.text = (hNewtempData._dScore / hNewtempData._dBet).ToString("P");
            if (hNewtempData._dScore <= 0 || hNewtempData._dBet <= 0)
            {
                hNewData.txtWinPro.text = "0.00 %";
            }


            //轉次
            _iRoundsP = hNewData.iRounds;
           //Bonus吃轉
            int.TryParse(hNewData.txtBonus.text, out _iBonusP);

            int _bonusave = 0;
            if (_iBonusP == 0 || _iRoundsP == 0)
            {
                _bonusave = 0;
            }
            else
            {
                _bonusave = _iRoundsP / _iBonusP;
            }

            hNewData.txtBonusAve.text = _bonusave.ToString();

        }

        /// <summary>
        /// Shows the stored record number, then either parses the mix packet now or, mid-round,
        /// keeps its bytes from index 1 onward for updateHistoricalData.
        /// </summary>
        public void RcvMixGameHistoricalInfo(ref byte[] data)
        {
            //場次
            setNewNo(m_iNo);

            if (m_bPlaying)
            {
                // Starting at 1 drops the same leading byte that the direct path skips with
                // position 1.
                for (i = 1; i < data.Length; i++)
                {
                    m_UpdateHistoryData.Add(data[i]);
                }
            }
            else
            {
                setMixGameHistoricalInfo(ref data, 1);
            }
        }

        /// <summary>
        /// Buffered mix packet bytes. A non-empty buffer makes the next updateHistoricalData apply
        /// it instead of adding a round.
        /// </summary>
        List<byte> m_UpdateHistoryData = new List<byte>();

        /// <summary>
        /// Wraps the bytes from iStartIndex to the end and parses them in the legacy layout.
        /// </summary>
        public void setHistoricalData(ref byte[] data, int iStartIndex)
        {
            byte[] _tempData = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
            ByteArray _ba = new ByteArray(_tempData);

            setHistoricalData(_ba);
        }

        /// <summary>
        /// Legacy layout with no lead-in skips: Count 2-byte bonuses, Count 2-byte spin counts when
        /// shown, Count 4-byte bets, then Count 4-byte scores.
        /// </summary>
        public void setHistoricalData(ByteArray bt)
        {
            checkObjects();

            // Bonus
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listHistoricalData[i].txtBonus.text = bt.readInt(2) + string.Empty;
            }

            // 轉次
            if (m_bShowRounds)
            {
                for (i = 0; i < m_listHistoricalData.Count; i++)
                {
                    m_listHistoricalData[i].txtRounds.text = bt.readInt(2) + string.Empty;
                }
            }
            // 總投注額
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listData[i]._dBet = bt.readInt(4);
                m_listHistoricalData[i].setBet(m_listData[i]._dBet);
            }

            // 總得分
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                // cur is a copy of the row, but setScore writes through its label reference, so
                // the shown label changes.
                HistoricalData cur = m_listHistoricalData[i];
                m_listData[i]._dScore = bt.readInt(4);
                cur.setScore(m_listData[i]._dScore);
            }

            if (UseNewHistoricalData)
            {
                for (i = 0; i < m_listHistoricalData.Count; i++)
                {
                    int iBet, iScore;
                    // This reads back the label text that setBet and setScore just wrote. When a
                    // value was shown in the 100-million form the parse fails, and m_listData
                    // keeps the figure stored while reading the packet above.
                    if (int.TryParse(m_listHistoricalData[i].txtTotalBet.text, out iBet))
                    {
                        m_listData[i]._dBet = iBet;
                    }

                    if (int.TryParse(m_listHistoricalData[i].txtScore.text, out iScore))
                    {
                        m_listData[i]._dScore = iScore;
                    }
                }

                // Refreshes win rates and bonus averages from m_listData after the read-back
                // above.
                updateNewHistoricalData();
            }
        }

        /// <summary>
        /// Reads from index 1, skipping the packet's first byte.
        /// </summary>
        public bool recvHistoricalData(ref byte[] data)
        {
            ByteArray ba = new ByteArray(data);
            return recvHistoricalData(ba);
        }

        public bool recvHistoricalData(ByteArray bt)
        {
            return recvHistoricalData(bt, 1);
        }

        public bool recvHistoricalData(ByteArray bt, int index)
        {
            bt.position = index;

            // Any rows held from an earlier mid-round packet are dropped, so only the latest one
            // applies.
            m_listHistoricalDataTemp = null;
            if (m_bPlaying)
            {
                // Mid-round, the same field order as setHistoricalData is read into text holders
                // sized by m_iCount. updateHistoricalData indexes this by the row list count,
                // which Start makes equal to m_iCount.
                HistoricalDataTemp[] _tempAry = new HistoricalDataTemp[m_iCount];

                for (i = 0; i < _tempAry.Length; i++)
                {
                    _tempAry[i].sTempBonus = bt.readInt(2) + string.Empty;
                }

                if (m_bShowRounds)
                {
                    for (i = 0; i < _tempAry.Length; i++)
                    {
                        _tempAry[i].sTempRounds = bt.readInt(2) + string.Empty;
                    }
                }
                
                for (i = 0; i < _tempAry.Length; i++)
                {
                    _tempAry[i].sTempTotalBet =  bt.readInt(4) + string.Empty;
                }

                for (i = 0; i < _tempAry.Length; i++)
                {
                    _tempAry[i].sTempScore = bt.readInt(4) + string.Empty;
                }

                m_listHistoricalDataTemp = new List<HistoricalDataTemp>(_tempAry);
            }
            else
            {
                setHistoricalData(bt);
            }
            
            // Refreshes the No./date caption with the stored number on both paths.
            if (UseNewHistoricalData)
            {
                setNewNo(m_iNo);
            }
            return true;
        }

        /// <summary>
        /// Runs once per round result. A buffered mix packet or a held snapshot replaces the
        /// increment. Otherwise the bet, score, one spin and (on a bonus) iBonusTime bonuses are
        /// added to row 0 and, with UseNewHistoricalData, to the newest row.
        /// </summary>
        public void updateHistoricalData(bool bISBonus, long iBetMoney, long iScore, int iBonusTime = 1)
        {
            // A buffered mix packet is applied and the round's own figures are not added. The
            // no-bonus strip is left unchanged on this path too.
            if (m_UpdateHistoryData.Count > 0)
            {
                ByteArray _ba = new ByteArray(m_UpdateHistoryData.ToArray());
                setMixGameHistoricalInfo(_ba);
                m_UpdateHistoryData.Clear();
                m_bPlaying = false;
                return;
            }

            checkObjects();

            HistoricalData cur;
            double dBet = 0, dScore = 0;
            // The held snapshot replaces all rows, and this round's figures are not added to them.
            if (m_listHistoricalDataTemp != null)
            {
                for (i = 0; i < m_listHistoricalData.Count; i++)
                {
                    cur = m_listHistoricalData[i];
                    HistoricalDataTemp info = m_listHistoricalDataTemp[i];

                    if (cur.txtBonus != null)
                    {
                        cur.txtBonus.text = info.sTempBonus;
                    }

                    if (m_bShowRounds)
                    {
                        if (cur.txtRounds != null)
                        {
                            cur.txtRounds.text = info.sTempRounds;
                        }
                    }

                    // The snapshot values are integer text, so they parse back as doubles for
                    // display and for m_listData.
                    if( double.TryParse( info.sTempTotalBet, out dBet ) )
                    {
                        cur.setBet(dBet);
                        m_listData[i]._dBet = dBet;
                    }

                    if (double.TryParse(info.sTempScore, out dScore))
                    {
                        cur.setScore(dScore);
                        m_listData[i]._dScore = dScore;
                    }

                    m_listHistoricalData[i] = cur;
                }

                m_listHistoricalDataTemp = null;

                if (UseNewHistoricalData)
                {
                    updateNewHistoricalData();
                }
            }
            else if (UseNewHistoricalData)
            {
                // Row 0 gets this round's figures. Bet and score are summed on the stored doubles,
                // not on the label text, which may be in the shortened form.
                if (m_listHistoricalData.Count > 0)
                {
                    cur = m_listHistoricalData[0];

                    if (bISBonus)
                    {
                        if (cur.txtBonus != null)
                        {
                            // addStringValue leaves non-numeric text unchanged, so a label that
                            // does not parse as a whole number stops counting.
                            cur.txtBonus.text = addStringValue(cur.txtBonus.text, iBonusTime);
                        }
                    }
                    if (m_bShowRounds)
                    {
                        if (cur.txtRounds != null)
                        {
                            cur.txtRounds.text = addStringValue(cur.txtRounds.text, 1);
                        }
                    }

                    if (m_listData.Count > 0)
                    {
                        if (double.TryParse(addStringValue(m_listData[0]._dBet.ToString(), iBetMoney), out dBet))
                        {
                            m_listData[0]._dBet = dBet;
                            cur.setBet(m_listData[0]._dBet);
                        }

                        if (double.TryParse(addStringValue(m_listData[0]._dScore.ToString(), iScore), out dScore))
                        {
                            m_listData[0]._dScore = dScore;
                            cur.setScore(m_listData[0]._dScore);
                        }
                    }
                }
            }
            else
            {
                // Without the numeric store, bet and score are added straight onto the label text.
                if (m_listHistoricalData.Count > 0)
                {
                    cur = m_listHistoricalData[0];

                    if (bISBonus)
                    {
                        if (cur.txtBonus != null)
                        {
                            cur.txtBonus.text = addStringValue(cur.txtBonus.text, iBonusTime);
                        }
                    }
                    if (m_bShowRounds)
                    {
                        if (cur.txtRounds != null)
                        {
                            cur.txtRounds.text = addStringValue(cur.txtRounds.text, 1);
                        }
                    }

                    if (cur.txtTotalBet != null)
                    {
                        cur.txtTotalBet.text = addStringValue(cur.txtTotalBet.text, iBetMoney);
                    }

                    if (cur.txtScore != null)
                    {
                        cur.txtScore.text = addStringValue(cur.txtScore.text, iScore);
                    }
                }
            }

            // Runs on every non-buffered path and also clears m_bPlaying.
            UpdateNoBonusRounds(bISBonus);

            if (UseNewHistoricalData)
            {
                if (bISBonus)
                {
                    if (hNewData.txtBonus != null)
                    {
                        hNewData.txtBonus.text = addStringValue(hNewData.txtBonus.text, iBonusTime);
                    }
                }
                if (m_bShowRounds)
                {
                    // The raw count goes up even after the label switches to the capped text,
                    // which addStringValue would otherwise leave untouched.
                    hNewData.iRounds+=1;
                    if (hNewData.txtRounds != null)
                    {
                        //轉次 防呆機制
                        if (hNewData.iRounds > 60000)
                        {
                            hNewData.txtRounds.text = "6萬轉以上";
                        }
                        else
                        {
                            hNewData.txtRounds.text = addStringValue(hNewData.txtRounds.text, 1);
                        }
                        
                    }
                }
                

                // The newest row's bet and score accumulate in hNewtempData and are reshown
                // through setBet and setScore.
                if (double.TryParse(addStringValue(hNewtempData._dBet.ToString(), iBetMoney), out dBet))
                {
                    hNewtempData._dBet = dBet;
                    hNewData.setBet(hNewtempData._dBet);
                }

                if (double.TryParse(addStringValue(hNewtempData._dScore.ToString(), iScore), out dScore))
                {
                    hNewtempData._dScore = dScore;
                    hNewData.setScore(hNewtempData._dScore);
                }
                
                //勝率 bonusAve
                if (m_listHistoricalData.Count > 0)
                {
                    if (m_listData.Count > 0)
                    {
                        double _dBet = 0, _dScore = 0;
                        int iRounds = 0, iBonus = 0;

                        // Recomputes win rate and bonus average for only the two rows this round
                        // changed: row 0 (index 0) and the newest row (index 1).
                        HistoricalData[] _txtAry = new HistoricalData[2] { m_listHistoricalData[0], hNewData };

                        for (i = 0; i < _txtAry.Length; i++)
                        {
                            if (i == 0)
                            {
                                _dBet = m_listData[0]._dBet;
                                _dScore = m_listData[0]._dScore;
                            }
                            else //顯示最新上面數據
                            {
                                _dBet = hNewtempData._dBet;
                                _dScore = hNewtempData._dScore;
                            }

                            if (_txtAry[i].txtWinPro != null)
                            {
                                _txtAry[i].txtWinPro.text = (_dScore / _dBet).ToString("P");
                            }

                            if (_dScore <= 0 || _dBet <= 0)
                            {
                                if (_txtAry[i].txtWinPro != null)
                                {
                                    _txtAry[i].txtWinPro.text = "0.00 %";
                                }
                            }
   
                            // The newest row uses iRounds because its label may hold the capped
                            // text; row 0 parses its label.
                            if (i == 1)
                            {
                                iRounds = _txtAry[i].iRounds;
                            }
                            else
                            {
                                if (_txtAry[i].txtRounds != null)
                                {
                                    int.TryParse(_txtAry[i].txtRounds.text, out iRounds);
                                }
                            }

                            if (_txtAry[i].txtBonus != null)
                            {
                                if (int.TryParse(_txtAry[i].txtBonus.text, out iBonus))
                                {
                                    int _bonusave = 0;
                                    if (iBonus == 0 || iRounds == 0)
                                    {
                                        _bonusave = 0;
                                    }
                                    else
                                    {
                                        _bonusave = iRounds / iBonus;
                                    }
                                    if (_txtAry[i].txtBonusAve != null)
                                    {
                                        _txtAry[i].txtBonusAve.text = _bonusave.ToString();
                                    }
                                }
                            }

                        }

                    }
                }

            }
 
        }

        /// <summary>
        /// Adds value to the whole number in source. For example, "12" plus 5 gives "17"; text that
        /// is not a long, such as the shortened form, is returned unchanged.
        /// </summary>
        private string addStringValue(string source, long value)
        {
            long iValue;
            if (long.TryParse(source, out iValue))
            {
                return (iValue + value).ToString();
            }
            else
            {
                return source;
            }
        }

        /// <summary>
        /// Shifts the no-bonus strip on a bonus round, or adds one to label 0 otherwise. Clearing
        /// m_bPlaying here ends the hold on incoming history.
        /// </summary>
        public void UpdateNoBonusRounds(bool bISBonus)
        {
            m_bPlaying = false;

            checkObjects();

            if (!UseNoBonusRounds)
            {
                return;
            }

            if (bISBonus)
            {
                // Walks from the end so each label takes its left neighbour's old text before that
                // neighbour changes. For example, [5, 12, 3] becomes [0, 5, 12], and the last
                // value drops off.
                for (i = m_listTxtNoBonusRounds.Count - 1; i > -1; i--)
                {
                    if (i > 0)
                    {
                        m_listTxtNoBonusRounds[i].text = m_listTxtNoBonusRounds[i - 1].text;
                    }
                    else
                    {
                        m_listTxtNoBonusRounds[i].text = "0";
                    }
                }
            }
            else
            {
                // int.Parse throws if label 0 holds non-numeric text.
                m_listTxtNoBonusRounds[0].text = (int.Parse(m_listTxtNoBonusRounds[0].text) + 1).ToString();
            }
        }

        //-------------勝率與吃TIMES-------------

        public void updateNewHistoricalData()
        {
            // Recomputes each row's win rate from m_listData and its bonus average from the spin
            // and bonus label text. It needs txtWinPro, txtBonus and txtBonusAve on every row, so
            // it is used only with UseNewHistoricalData.
            double _dBet = 0, _dScore = 0;
            int _iRounds = 0, _iBonus = 0;

            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                _dBet = m_listData[i]._dBet;
                _dScore = m_listData[i]._dScore;
                m_listHistoricalData[i].txtWinPro.text = (_dScore / _dBet).ToString("P");
                if (_dScore <= 0 || _dBet <= 0)
                {
                    m_listHistoricalData[i].txtWinPro.text = "0.00 %";
                }

                if (m_listHistoricalData[i].txtRounds != null)
                {
                    // With no spin label, _iRounds keeps the previous row's value (0 for row 0).
                    int.TryParse(m_listHistoricalData[i].txtRounds.text, out _iRounds);
                }
                int.TryParse(m_listHistoricalData[i].txtBonus.text, out _iBonus);

                int _bonusave = 0;
                if (_iBonus == 0 || _iRounds == 0)
                {
                    _bonusave = 0;
                }
                else
                {
                    _bonusave = _iRounds / _iBonus;
                }
                m_listHistoricalData[i].txtBonusAve.text = _bonusave.ToString();
            }
        }

        //-------------勝率與吃TIMES-------------
        protected virtual void Start()
        {
            // Any exception during setup is caught and discarded. For example, a missing
            // TitleSet/txtNo child throws inside Find().GetComponent and ends setup at that point.
            try
            {
                // Guards against a second build, since checkObjects can call Start before Unity
                // does.
                if (m_listHistoricalData.Count > 0)
                {
                    return;
                }

                if(transform.Find("Rounds") == null)
                {
                    m_bShowRounds = false;
                }

                // The same cur is reused for every row without resetting, so a missing child
                // leaves the previous row's label in that slot.
                HistoricalData cur = new HistoricalData();
                cur.init();

                // Row i binds children named with suffix i under Bonus, Rounds, TotalBet, Score,
                // and, for the new layout, WinPro and BonusAve.
                for (i = 0; i < m_iCount; i++)  
                {
                    Transform tm = transform.Find("Bonus/txtBonus" + i);
                    if (tm != null)
                    {
                        cur.txtBonus = tm.GetComponent<UILabel>();
                    }
                    if (m_bShowRounds)
                    {
                        tm = transform.Find("Rounds/txtRounds" + i);
                        if (tm != null)
                        {
                            cur.txtRounds = tm.GetComponent<UILabel>();
                        }
                    }
                    else
                    {
                        cur.txtRounds = null; //中文版沒有
                    }
                    tm = transform.Find("TotalBet/txtTotalBet" + i);
                    if (tm != null)
                    {
                        cur.txtTotalBet = tm.GetComponent<UILabel>();
                    }
                    tm = transform.Find("Score/txtScore" + i);  
                    if (tm != null)
                    {
                        cur.txtScore = tm.GetComponent<UILabel>();
                    }

                    if (UseNewHistoricalData)
                    {

                        //場次
                        m_txtNo = transform.Find("TitleSet/txtNo").GetComponent<UILabel>();

                        //勝率
                        tm = transform.Find("WinPro/txtWinPro" + i);
                        if (tm != null)
                        {
                            cur.txtWinPro = tm.GetComponent<UILabel>();
                        }

                        //bonusAve
                        tm = transform.Find("BonusAve/txtBonusAve" + i);
                        if (tm != null)
                        {
                            cur.txtBonusAve = tm.GetComponent<UILabel>();
                        }

                        cur.initScore();
                    }

                    if (cur.txtBonus != null)
                    {
                        cur.txtBonus.text = "0";
                    }
                    if (m_bShowRounds)
                    {
                        if (cur.txtRounds != null)
                        {
                            cur.txtRounds.text = "0";
                        }
                    }
                    if (cur.txtTotalBet != null)
                    {
                        cur.txtTotalBet.text = "0";
                    }
                    if (cur.txtScore != null)
                    {
                        cur.txtScore.text = "0";
                    }

                    // One row and one numeric record are added per pass whether or not its labels
                    // were found, so both lists end with m_iCount entries.
                    m_listHistoricalData.Add(cur);

                    tempData _tempData = new tempData();
                    m_listData.Add(_tempData);
                }

                // Cleared so that only labels found now stay in the list, including any assigned
                // before Start ran.
                m_listTxtNoBonusRounds.Clear();

                if (UseNoBonusRounds)
                {
                    // Without a root, no-bonus labels are looked up under the NoBonusRounds child;
                    // with one, directly under m_tmNoBonusRoot.
                    if (m_tmNoBonusRoot == null)
                    {
                        for (i = 0; i < m_iNoBonusCount; i++)
                        {
                            Transform tm = transform.Find("NoBonusRounds/txtNoBonusRound" + i);
                            if (tm != null)
                            {
                                UILabel _comp = tm.GetComponent<UILabel>();
                                m_listTxtNoBonusRounds.Add(_comp);
                            }
                        }
                    }
                    else
                    {
                        for (i = 0; i < m_iNoBonusCount; i++)
                        {
                            Transform tm = m_tmNoBonusRoot.Find("txtNoBonusRound" + i);
                            if (tm != null)
                            {
                                UILabel _comp = tm.GetComponent<UILabel>();
                                m_listTxtNoBonusRounds.Add(_comp);
                            }
                        }
                    }
                }

                // Zeroes the rows and the no-bonus labels just bound.
                init();

                if (UseNewHistoricalData)
                {
                    hNewData = new HistoricalData();
                    //數據暫存區
                    hNewtempData = new tempData();

                    // Suffix 6 is the newest row. With the default m_iCount of 6, list rows use
                    // suffixes 0 to 5.
                    Transform labelTrans = transform.Find("Bonus/txtBonus" + 6);
                    if (labelTrans != null)
                    {
                        hNewData.txtBonus = labelTrans.GetComponent<UILabel>();
                    }
                    if (m_bShowRounds)
                    {
                        labelTrans = transform.Find("Rounds/txtRounds" + 6);
                        if (labelTrans != null)
                        {
                            hNewData.txtRounds = labelTrans.GetComponent<UILabel>();
                        }
                    }
                    else
                    {
                        hNewData.txtRounds = null; //中文版沒有
                    }

                    labelTrans = transform.Find("TotalBet/txtTotalBet" + 6);
                    if (labelTrans != null)
                    {
                        hNewData.txtTotalBet = labelTrans.GetComponent<UILabel>();
                    }
                    labelTrans = transform.Find("Score/txtScore" + 6);
                    if (labelTrans != null)
                    {
                        hNewData.txtScore = labelTrans.GetComponent<UILabel>();
                    }

                    //場次
                    m_txtNo = transform.Find("TitleSet/txtNo").GetComponent<UILabel>();
                    //勝率
                    labelTrans = transform.Find("WinPro/txtWinPro" + 6);
                    if (labelTrans != null)
                    {
                        hNewData.txtWinPro = labelTrans.GetComponent<UILabel>();
                    }

                    //bonusAve
                    labelTrans = transform.Find("BonusAve/txtBonusAve" + 6);
                    if (labelTrans != null)
                    {
                        hNewData.txtBonusAve = labelTrans.GetComponent<UILabel>();
                    }

                    // Ends setup by zeroing the newest row's bet and score, then newDataStart sets
                    // the default title and fades the rows past m_iDisplayLabelCount.
                    hNewData.initScore();

                    // displaylabel 顯示最後幾場紀錄
                    newDataStart();
                }
            }catch
            {
            }
        }
        //--顯示資訊功能設定init--
        private void newDataStart()
        {
            // 預設值先星幣計算
            SetGameNameNew((int)CEventHandler.GAMEINFOTYPE.SCOREINLOSECOIN);
            // 顯示遊戲資訊
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                if (m_listHistoricalData[i].txtWinPro != null)
                {
                    m_listHistoricalData[i].txtWinPro.text = "0.00 %";
                }
                if (m_listHistoricalData[i].txtBonusAve != null)
                {
                    m_listHistoricalData[i].txtBonusAve.text = "0";
                }
            }
            // Alpha is set to 0.01 rather than hiding the object, and the last list row is
            // excluded by the Count - 1 bound.
            for (i = m_iDisplayLabelCount; i < m_listHistoricalData.Count - 1; i++)
            {
                m_listHistoricalData[i].txtBonus.alpha = 0.01f;
                m_listHistoricalData[i].txtRounds.alpha = 0.01f;
                m_listHistoricalData[i].txtScore.alpha = 0.01f;
                m_listHistoricalData[i].txtTotalBet.alpha = 0.01f;
                m_listHistoricalData[i].txtWinPro.alpha = 0.01f;
                m_listHistoricalData[i].txtBonusAve.alpha = 0.01f;
            }
        }

        /// <summary>
        /// Wraps the bytes from iStartIndex to the end and reads the length-prefixed no-bonus
        /// block.
        /// </summary>
        public void SetNoBonusRounds_New(ref byte[] data, int iStartIndex)
        {
            if (!UseNoBonusRounds)
            {
                return;
            }

            byte[] _tempData = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
            ByteArray _ba = new ByteArray(_tempData);

            SetNoBonusRounds_New(_ba);
        }

        /// <summary>
        /// Reads a 2-byte byte length, then one 2-byte value per no-bonus label, then skips any
        /// extra bytes. The ByteArray therefore ends just past the block.
        /// </summary>
        public void SetNoBonusRounds_New(ByteArray bt)
        {
            if (!UseNoBonusRounds)
            {
                return;
            }

            checkObjects();

            // For example, a length of 16 with 7 labels leaves 2 extra bytes. A length below 14
            // returns early, after only the 2-byte length has been consumed.
            int _iLeft = bt.readInt(2) - m_listTxtNoBonusRounds.Count * 2;

            if (_iLeft < 0)
            {
                return;
            }

            for (i = 0; i < m_listTxtNoBonusRounds.Count; i++)
            {
                m_listTxtNoBonusRounds[i].text = bt.readInt(2) + string.Empty;
            }

            bt.position += _iLeft;
        }

        /// <summary>
        /// Wraps the bytes from iStartIndex to the end and parses the length-prefixed history
        /// layout.
        /// </summary>
        public void SetHistoricalData_New(ref byte[] data, int iStartIndex)
        {
            byte[] _tempData = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
            ByteArray _ba = new ByteArray(_tempData);

            SetHistoricalData_New(_ba);
        }

        /// <summary>
        /// Every group holds one lead-in slot, one slot per row and iLeft extra slots, and 2 + 2 +
        /// 4 + 4 = 12 bytes per slot across the groups. For example, a length of 96 with 6 rows
        /// gives 96 / 12 - 7 = 1 extra slot.
        /// </summary>
        public void SetHistoricalData_New(ByteArray bt)
        {
            checkObjects();
            //回應長度
            int iLeft = bt.readInt(2) / 12 - (m_listHistoricalData.Count + 1);
            // A length too short for the lead-in plus all rows returns with only the 2-byte length
            // consumed.
            if (iLeft < 0)
            {
                return;
            }
            // Skips the bonus group's lead-in slot.
            bt.position += 2;

            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listHistoricalData[i].txtBonus.text = bt.readInt(2) + string.Empty;
            }
            // Skips this group's extra slots.
            bt.position += iLeft * 2;

            // 轉次
            if (m_bShowRounds)
            {
                // The spin group, with its lead-in and extras, is read only when spin labels
                // exist.
                bt.position += 2;
                for (i = 0; i < m_listHistoricalData.Count; i++)
                {
                    m_listHistoricalData[i].txtRounds.text = bt.readInt(2) + string.Empty;
                }
                bt.position += iLeft * 2;
            }

            // 總投注額
            bt.position += 4;
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listHistoricalData[i].txtTotalBet.text = bt.readInt(4) + string.Empty;
            }
            // Skips the bet group's extra slots plus the score group's 4-byte lead-in slot,
            // leaving the score values next.
            bt.position += iLeft * 4 + 4;
            // 總得分
            for (i = 0; i < m_listHistoricalData.Count; i++)
            {
                m_listHistoricalData[i].txtScore.text = bt.readInt(4) + string.Empty;
            }
        }
    }
}
