/*
 * Generates a spin result locally for a three-reel game and passes it to GameMain as a byte
 * message. Create picks the first round's reels, fixed for modes 1 to 10 and random otherwise,
 * appends two values per reel to ServerData, and hands the three scoring symbols to CheckData
 * through StarCheckData. CheckData adds the round's win to iTotalMoney. It then either calls
 * CreateNextRound, which appends another round and calls CheckData again, or ends through
 * CreateAllGameOver, which serializes the totals and ServerData. Create must run first because it
 * resets the shared state and allocates the message buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using Game67;

public class CreateDATA : MonoBehaviour
{

    /// <summary>
    /// Two values per reel and three reels per round, so n rounds give 6n entries; each entry is
    /// later written to the message as a single byte.
    /// </summary>
    public List<int> ServerData = new List<int>();
    /// <summary>
    /// Sum of the wins of every round produced by one Create call; StarCheckData resets it to 0.
    /// </summary>
    public long iTotalMoney;
    int iMode = 1;
    int betMoney = 1;



    /// <summary>
    /// Outgoing message buffer; Create allocates it and CreateAllGameOver fills it, so that method
    /// relies on Create having run.
    /// </summary>
    List<byte> m_FakeDataTemp;

    /// <summary>
    /// Counts the rounds added after the first; once it reaches 5, CreateNextRound forces a closing
    /// result.
    /// </summary>
    int LimitRound;

    /// <summary>
    /// Set when the first round shows symbol 13; from then on the chain continues only while rounds
    /// pay.
    /// </summary>
    bool m_isInRespinState;

    public void Create(int _mode, long _totalBet)
    {
        iMode = _mode;

        // Integer division: a total bet of 250 gives 2, and anything under 100 gives 0, which
        // makes every win zero.
        betMoney = (int)(_totalBet / 100);

        iTotalMoney = 0;

        m_FakeDataTemp = new List<byte>();

        ServerData.Clear();

        int checkData = 0;

        int[] iData = new int[3];

        LimitRound = 0;

        int tmp = 0;

        // Modes 1 to 10 give a fixed first round. Mode 1, reels 2, 4, 2, has no multiplier symbol
        // and no full match, but all three lie in 1 to 4, so CheckData pays GetScore(10), 20 times
        // betMoney, and ends.
        if (iMode == 1)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (i == 0) tmp = 2;
                else if (i == 1) tmp = 4;
                else if (i == 2) tmp = 2;

                // A reel showing one symbol is stored as 0 followed by the symbol.
                ServerData.Add(0);
                ServerData.Add(tmp);
                iData[i] = tmp;
            }
        }
        else if (iMode == 2)
        {
            // Three 7s form a full match, paying GetScore(7), 5000 times betMoney.
            for (int i = 0; i < 3; ++i)
            {
                if (i == 0) tmp = 7;
                else if (i == 1) tmp = 7;
                else if (i == 2) tmp = 7;

                ServerData.Add(0);
                ServerData.Add(tmp);
                iData[i] = tmp;
            }
        }
        else if (iMode == 3)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (i == 0) tmp = 5;
                else if (i == 1) tmp = 5;
                else if (i == 2) tmp = 5;

                ServerData.Add(0);
                ServerData.Add(tmp);
                iData[i] = tmp;
            }
        }
        else if (iMode == 4)
        {
            // Three 8s are multiplier symbols worth 1 each, so the win is betMoney × 100 × 1.
            for (int i = 0; i < 3; ++i)
            {
                if (i == 0) tmp = 8;
                else if (i == 1) tmp = 8;
                else if (i == 2) tmp = 8;

                ServerData.Add(0);
                ServerData.Add(tmp);
                iData[i] = tmp;
            }
        }
        else if (iMode == 5)
        {
            // Three 12s give a multiplier of 15 × 15 × 15 = 3375, so the win is betMoney × 100 ×
            // 3375.
            for (int i = 0; i < 3; ++i)
            {
                if (i == 0) tmp = 12;
                else if (i == 1) tmp = 12;
                else if (i == 2) tmp = 12;

                ServerData.Add(0);
                ServerData.Add(tmp);
                iData[i] = tmp;
            }
        }
        else if (iMode == 6 || iMode == 7 || iMode == 8 || iMode == 9 || iMode == 10)
        {
            // With reels 12, 13, 12, the two 12s give a multiplier of 225 and the 13 starts the
            // respin chain. In CreateNextRound, modes 7 to 10 then get fixed later rounds and mode
            // 6 gets random ones.
            for (int i = 0; i < 3; ++i)
            {
                if (i == 0) tmp = 12;
                else if (i == 1) tmp = 13;
                else if (i == 2) tmp = 12;

                ServerData.Add(0);
                ServerData.Add(tmp);
                iData[i] = tmp;
            }
        }
        else
        {
            for (int i = 0; i < 3; ++i)
            {
                // Range(-12, 14) returns an int from -12 to 13, so 13 of 26 values (half) make
                // this reel show two symbols and count as empty for scoring.
                checkData = Random.Range(-12, 14);

                if (checkData <= 0)
                {
                    // Symbol draw used throughout: a value from 0 to 7, where 7 (one chance in
                    // eight) picks a multiplier symbol 8 to 12, and anything else picks from 1 to
                    // 13.
                    checkData = Random.Range(0, 8);
                    if (checkData == 7)
                    {
                        checkData = Random.Range(8, 13);
                    }
                    else
                    {
                        checkData = Random.Range(1, 14);
                        // Redraws 13 on reels 0 and 2, so a random 13 can only land on the middle
                        // reel.
                        while (i != 1 && checkData == 13)
                        {
                            checkData = Random.Range(1, 14);
                        }
                    }
                    ServerData.Add(checkData);

                    checkData = Random.Range(0, 8);
                    if (checkData == 7)
                    {
                        checkData = Random.Range(8, 13);
                    }
                    else
                    {
                        checkData = Random.Range(1, 14);
                        while (i != 1 && checkData == 13)
                        {
                            checkData = Random.Range(1, 14);
                        }
                    }
                    ServerData.Add(checkData);

                    // CheckData skips 0, so a two-symbol reel never pays.
                    iData[i] = 0;
                }
                else
                {
                    checkData = Random.Range(0, 8);
                    if (checkData == 7)
                    {
                        checkData = Random.Range(8, 13);
                    }
                    else
                    {
                        checkData = Random.Range(1, 14);
                        while (i != 1 && checkData == 13)
                        {
                            checkData = Random.Range(1, 14);
                        }
                    }
                    ServerData.Add(0);
                    ServerData.Add(checkData);
                    iData[i] = checkData;
                }
            }
        }

        // StarCheckData resets the total and the respin flag before the first round is scored.
        StarCheckData(iData, false);
    }

    void CreateAllGameOver()
    {
        // Message layout: the byte 0x78, then iTotalMoney encoded three times by
        // A.NetUtil.GetBytes, then a two-byte count of ServerData, then each ServerData entry as
        // one byte.
        m_FakeDataTemp.Add(0x78);

        byte[] tmp = A.NetUtil.GetBytes(iTotalMoney);

        for (int i = 0; i < tmp.Length; i++)
        {
            m_FakeDataTemp.Add(tmp[i]);
        }

        byte[] tmp2 = A.NetUtil.GetBytes(iTotalMoney);

        for (int i = 0; i < tmp2.Length; i++)
        {
            m_FakeDataTemp.Add(tmp2[i]);
        }

        byte[] tmp3 = A.NetUtil.GetBytes(iTotalMoney);

        for (int i = 0; i < tmp3.Length; i++)
        {
            m_FakeDataTemp.Add(tmp3[i]);
        }

        // The count is written high byte first: 12 entries give 0x00, 0x0C.
        m_FakeDataTemp.Add((byte)(ServerData.Count / 0x100));
        m_FakeDataTemp.Add((byte)(ServerData.Count % 0x100));

        for (int i = 0; i < ServerData.Count; i++)
        {
            m_FakeDataTemp.Add((byte)ServerData[i]);
        }

        byte[] tmp5 = m_FakeDataTemp.ToArray();

        // Passes the finished message to GameMain, which ends the chain of calls that Create
        // started.
        GameMain.GetInstance.RcvGameDataStart(tmp5);
    }


    void StarCheckData(int[] _data, bool _isRespined)
    {
        iTotalMoney = 0;
        m_isInRespinState = false;
        CheckData(_data, _isRespined);
    }

    /// <summary>
    /// Scores one round and decides whether to add another. _data holds each reel's symbol, or 0
    /// for a two-symbol reel. Through CreateNextRound it calls itself again, so all rounds of one
    /// Create call run on one call stack, bounded by LimitRound.
    /// </summary>
    void CheckData(int[] _data, bool _isRespined)
    {
        bool respin = false;
        bool IsHit = false;
        int checkWild = 1;
        int tmpTotalMoney = 0;

        for (int i = 0; i < _data.Length; i++)
        {
            // Symbols 8 to 12 are multipliers. If any is present, the round pays betMoney × 100 ×
            // the product of their GetScoreTimes values and the other reels are ignored; for
            // example 9, 3, 10 gives 2 × 4 = 8, so 800 × betMoney.
            if (_data[i] >= 8 && _data[i] <= 12)
            {
                IsHit = true;
                checkWild *= GetScoreTimes(_data[i]);
                continue;
            }

            // A 13 on any reel marks a respin; because of the continue above, a multiplier reel
            // never reaches this test.
            if (_data[i] == 13)
                respin = true;
        }

        if (IsHit)
        {
            tmpTotalMoney = (betMoney * 100 * checkWild);
        }
        else
        {
            List<int> tmpList = new List<int>();
            List<int> tmpList2 = new List<int>();
            List<int> tmpList3 = new List<int>();
            for (int i = 0; i < _data.Length; i++)
            {
                if (_data[i] > 0)
                {
                    // The match target is the first of the first two reels that is not 13, or else
                    // the third reel, and 13 counts as matching anything. If reel 0 is empty, the
                    // target is 0 and only 13s are collected.
                    if (_data[0] == 13 && _data[1] != 13)
                    {
                        if (_data[i] == _data[1] || _data[i] == 13)
                            tmpList.Add(_data[i]);
                    }
                    else if (_data[0] == 13 && _data[1] == 13)
                    {
                        if (_data[i] == _data[2] || _data[i] == 13)
                            tmpList.Add(_data[i]);
                    }
                    else
                    {
                        if (_data[i] == _data[0] || _data[i] == 13)
                            tmpList.Add(_data[i]);
                    }

                    // tmpList3 collects 1 to 4 and tmpList2 collects 4 to 7, each with 13 as a
                    // wild; a 4 fits both lists.
                    if ((_data[i] >= 1 && _data[i] <= 4) || _data[i] == 13)
                    {
                        tmpList3.Add(_data[i]);
                    }

                    if ((_data[i] >= 4 && _data[i] <= 7) || _data[i] == 13)
                    {
                        tmpList2.Add(_data[i]);
                    }
                }
            }
            // Priority: a full match pays that symbol's GetScore; otherwise any three of 4 to 7
            // pays GetScore(11), 50×; otherwise any three of 1 to 4 pays GetScore(10), 20×. With
            // 1, 13, 7, none of the three lists reaches three entries, so the round pays 0.
            if (tmpList.Count == 3)
            {
                // The score uses the first entry that is not 13; three 13s fall through to
                // GetScore(13).
                if (tmpList[0] == 13)
                {
                    if (tmpList[1] != 13)
                        tmpTotalMoney += GetScore(tmpList[1]);
                    else if (tmpList[1] == 13)
                        tmpTotalMoney += GetScore(tmpList[2]);
                }
                else
                    tmpTotalMoney += GetScore(tmpList[0]);
            }
            else if (tmpList2.Count == 3)
            {
                tmpTotalMoney += GetScore(11);
            }
            else if (tmpList3.Count == 3)
            {
                tmpTotalMoney += GetScore(10);
            }
        }


        iTotalMoney += tmpTotalMoney;

        // On the first round, a 13 enters the respin chain and anything else ends it. Once in the
        // chain, each extra round continues it only if that round paid more than 0.
        if (!m_isInRespinState)
        {
            if (respin)
            {
                m_isInRespinState = true;
                CreateNextRound();
            }
            else
            {
                EndCheckGameData();
            }
        }
        else
        {
            if (tmpTotalMoney > 0)
            {
                CreateNextRound();
            }
            else
            {
                EndCheckGameData();
            }
        }


    }

    /// <summary>
    /// Appends one more round to ServerData and scores it. From the fifth extra round on it forces
    /// 1, 13, 7, which pays 0 and ends the chain, so there are at most five extra rounds.
    /// </summary>
    void CreateNextRound()
    {
        LimitRound++;

        int[] iData = new int[3];

        int tmp = 0;

        if (LimitRound >= 5)
        {
            iData[0] = 1;
            iData[1] = 13;
            iData[2] = 7;

            ServerData.Add(0);
            ServerData.Add(1);
            ServerData.Add(0);
            ServerData.Add(13);
            ServerData.Add(0);
            ServerData.Add(7);
        }
        else
        {

            // Mode 7's 5, 13, 3 pays 0 and ends the chain. Modes 8, 9 and 10 pay each round 400×,
            // 50× and 10000× betMoney respectively (via the 10 multiplier, three of 4 to 7, and a
            // 5-13-5 match), so they repeat until LimitRound forces the end.
            if (iMode == 7)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (i == 0) tmp = 5;
                    else if (i == 1) tmp = 13;
                    else if (i == 2) tmp = 3;

                    ServerData.Add(0);
                    ServerData.Add(tmp);
                    iData[i] = tmp;
                }
            }
            else if (iMode == 8)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (i == 0) tmp = 10;
                    else if (i == 1) tmp = 13;
                    else if (i == 2) tmp = 3;

                    ServerData.Add(0);
                    ServerData.Add(tmp);
                    iData[i] = tmp;
                }
            }
            else if (iMode == 9)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (i == 0) tmp = 4;
                    else if (i == 1) tmp = 13;
                    else if (i == 2) tmp = 6;

                    ServerData.Add(0);
                    ServerData.Add(tmp);
                    iData[i] = tmp;
                }
            }
            else if (iMode == 10)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (i == 0) tmp = 5;
                    else if (i == 1) tmp = 13;
                    else if (i == 2) tmp = 5;

                    ServerData.Add(0);
                    ServerData.Add(tmp);
                    iData[i] = tmp;
                }
            }
            else
            {
                int checkData = 0;
                for (int i = 0; i < 3; ++i)
                {
                    // Range(-5, 13) gives -5 to 12, so 6 of 18 values (one in three) make an empty
                    // reel, fewer than in the first round.
                    checkData = Random.Range(-5, 13);
                    if (checkData <= 0)
                    {
                        checkData = Random.Range(0, 8);
                        if (checkData == 7)
                        {
                            checkData = Random.Range(8, 13);
                        }
                        else
                        {
                            checkData = Random.Range(1, 14);
                            while (i != 1 && checkData == 13)
                            {
                                checkData = Random.Range(1, 14);
                            }
                        }
                        ServerData.Add(checkData);

                        checkData = Random.Range(0, 8);
                        if (checkData == 7)
                        {
                            checkData = Random.Range(8, 13);
                        }
                        else
                        {
                            checkData = Random.Range(1, 14);
                            while (i != 1 && checkData == 13)
                            {
                                checkData = Random.Range(1, 14);
                            }
                        }
                        ServerData.Add(checkData);
                        iData[i] = 0;
                    }
                    else
                    {
                        checkData = Random.Range(0, 8);
                        if (checkData == 7)
                        {
                            checkData = Random.Range(8, 13);
                        }
                        else
                        {
                            checkData = Random.Range(1, 14);
                            while (i != 1 && checkData == 13)
                            {
                                checkData = Random.Range(1, 14);
                            }
                        }
                        ServerData.Add(0);
                        ServerData.Add(checkData);
                        iData[i] = checkData;
                    }
                }
            }
        }

        CheckData(iData, true);
    }

    void EndCheckGameData()
    {
        CreateAllGameOver();
    }

    /// <summary>
    /// Payout for a full line of one symbol, or for codes 10 and 11, which CheckData uses for mixed
    /// sets; 8, 9, 12 and unknown codes return 0. For example, betMoney 2 with symbol 3 gives 400.
    /// </summary>
    int GetScore(int _icon)
    {
        int tmp = 0;
        switch (_icon)
        {
            case 1: //小八
                tmp = betMoney * 80;
                break;
            case 2: //大八
                tmp = betMoney * 100;
                break;
            case 3: //小7
                tmp = betMoney * 200;
                break;

            case 4: //大7
                tmp = betMoney * 500;
                break;

            case 5: //白7
                tmp = betMoney * 10000;
                break;
            case 6: //黑7
                tmp = betMoney * 1000;
                break;

            case 7: //紫7
                tmp = betMoney * 5000;
                break;

            case 10: //兩星
                tmp = betMoney * 20;
                break;

            case 11: //三星
                tmp = betMoney * 50;
                break;

            case 13: //黃金
                tmp = betMoney * 20000;
                break;
            default:
                break;
        }

        return tmp;
    }

    /// <summary>
    /// Multiplier for each symbol from 8 to 12, which CheckData multiplies together; any other code
    /// returns 1 and leaves the product unchanged.
    /// </summary>
    int GetScoreTimes(int _Icon)
    {
        switch (_Icon)
        {
            case 12: //猴子
                return 15;
            case 11: //孔雀
                return 8;
            case 10: //猩猩
                return 4;
            case 9: //獅子
                return 2;
            case 8: //老虎
                return 1;
            default:
                return 1;
        }
    }
}
