/*
 * Loads per-game machine settings from a tab-separated text asset into a map keyed by game ID. A
 * lazily created shared instance serves them. The instance getter builds the object once from the
 * lobby's machine info file. After that, lookups only read the map and return empty defaults for
 * unknown IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MachineInfoData
{
    public string sIntro;
    public string sInfo1;
    public string sInfo2;
    public List<int> canUseCards;
    public int iMaxUnlimit;
    public List<int> betRatio;
}

public class CMachineInfoFileMgr 
{
    static CMachineInfoFileMgr m_instance = null;
    Dictionary<int, MachineInfoData> m_MachineInfoData = new Dictionary<int, MachineInfoData>();

    public static CMachineInfoFileMgr instance
    {
        get
        {
            // While the game is being destroyed or the lobby is missing, null is returned and
            // nothing is cached, so a later call tries again.
            if (m_instance == null)
            {
                if (XMain.isDestroy || XMain.instance.lobby == null)
                    return null;

                m_instance = new CMachineInfoFileMgr(XMain.instance.lobby.machineInfoFile);
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Keeps only entries that parse as integers, so "5,x,10" yields [5, 10]; a null array gives an
    /// empty list.
    /// </summary>
    private List<int> ConvertToList(string[] source)
    {
        List<int> dest = new List<int>();
        int value = 0;
        if (source != null)
        {
            for (int i = 0; i < source.Length; ++i)
            {
                if (int.TryParse(source[i], out value))
                {
                    dest.Add(value);
                }
            }
        }
        return dest;
    }

    public CMachineInfoFileMgr(TextAsset textAsset)
    {
        List<string> lst = GameFileMgr.LoadDatFile(textAsset);
        for (int i = 0; i < lst.Count; i++)
        {
            string[] split = lst[i].Split('\t');
            // Rows with fewer than eight columns are skipped. Column 0 is never read, and column 1
            // is the key. A non-numeric value in column 1 or 6 makes int.Parse throw, and a
            // repeated key makes Add throw, either of which aborts the whole load.
            if (split.Length >= 8)
            {
                MachineInfoData data = new MachineInfoData();
                int random = int.Parse(split[1]);
                data.sIntro = split[2];
                data.sInfo1 = split[3];
                data.sInfo2 = split[4];
                data.canUseCards = ConvertToList(split[5].Split(','));
                data.iMaxUnlimit = int.Parse(split[6]);
                data.betRatio = ConvertToList(split[7].Split(','));
                m_MachineInfoData.Add(random, data);
            }
        }
    }

    public MachineInfoData GetDataByGameID(int GameID)
    {
        if (m_MachineInfoData.ContainsKey(GameID))
        {
            return m_MachineInfoData[GameID];
        }
        // Unknown IDs get a default struct whose strings and lists are null.
        return new MachineInfoData();
    }

    public List<int> GetBetRation(int iGameID)
    {
        if (m_MachineInfoData.ContainsKey(iGameID))
        {
            // This is the stored list itself, so changes by the caller alter the cached data;
            // unknown IDs get a fresh empty list instead.
            return m_MachineInfoData[iGameID].betRatio;
        }
        else
        {
            return new List<int>() { };
        }
    }
};	
