/*
 * Holds one round's preset data and hands it out piece by piece. setTestData stores the caller's
 * lists. getData packs the long list into bytes. The fire-round, special-seat and smoke-seat lists
 * work as queues: each get returns the head and the matching reMove call drops it. All of these
 * calls need setTestData to have supplied non-empty lists first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CData
{
    public List<List<int>> m_aryBonusData = new List<List<int>>();
    public List<int> m_LongData, m_SpecialSeat, m_aryBonusType = new List<int>(), m_aryFireRound, m_arySmokeSeat = new List<int>();
    public List<List<int>> m_SpecialData;
    byte[] m_Data = new byte[17];
    private int m_iFreeRound;

    public CData()
    {

    }

    public void setTestData(List<List<int>> SpecialData, List<List<int>> aryBonusData, List<int> aryBonusType,
                            List<int> SpecialSeat, List<int> LongData, List<int> FireRound, int iFreeRound, List<int> smokeSeat = null)
    {
        m_LongData = new List<int>();
        m_SpecialData = new List<List<int>>();
        m_SpecialSeat = new List<int>();
        m_aryBonusType = new List<int>();
        m_aryBonusData = new List<List<int>>();
        m_aryFireRound = new List<int>();
        // The lists are kept by reference, not copied, so the reMove methods below also shorten
        // the caller's lists.
        m_SpecialData = SpecialData;                        // 패턴 6, 7
        m_aryBonusData = aryBonusData;                      // 보너수박은 배열이 4개 생성
        m_aryBonusType = aryBonusType;
        m_SpecialSeat = SpecialSeat;                        // 패턴 6의 SpecialData배열에 들어갈 위치
        m_LongData = LongData;                              // 17개 이상
        m_aryFireRound = FireRound;                         // 버닝사이드 
        m_iFreeRound = iFreeRound;                          // 프리스핀
        m_arySmokeSeat = smokeSeat;
    }

    /// <summary>
    /// Builds a fresh 17-byte array on each call, so arrays returned earlier are not changed.
    /// m_LongData needs at least 17 entries. In the default unchecked context the byte cast keeps
    /// only the low 8 bits, so 300 becomes 44.
    /// </summary>
    public byte[] getData()
    {
        m_Data = new byte[17];
        for (int i = 0; i < 17; i++)
        {
            m_Data[i] = (byte)m_LongData[i];
        }
        return m_Data;
    }

    public List<List<int>> getSpecialData()
    {
        return m_SpecialData;
    }

    public List<int> getSpecialSeat()
    {
        return m_SpecialSeat;
    }

    /// <summary>
    /// Throws if the list is empty, for example after every entry has been taken by
    /// reMoveFireRound.
    /// </summary>
    public int getFireRound()
    {
        return m_aryFireRound[0];
    }

    public void reMoveFireRound()
    {
        m_aryFireRound.RemoveAt(0);
    }

    public void reMoveSeat()
    {
        m_SpecialSeat.RemoveAt(0);
    }

    public List<List<int>> getBonusData()
    {
        return m_aryBonusData;
    }

    public List<int> getAryBonusType()
    {
        return m_aryBonusType;
    }


    public int getiFreeRound()
    {
        return m_iFreeRound;
    }

    /// <summary>
    /// Needs a smokeSeat list from setTestData; when that argument is left out the field holds
    /// null.
    /// </summary>
    public int getSmokeSeat()
    {
        return m_arySmokeSeat[0];
    }

    public void reMoveSmokeSeat()
    {
        m_arySmokeSeat.RemoveAt(0);
    }
}
