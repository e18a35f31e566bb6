/*
 * Machine info texts, lists of usable cards and bet ratios, and a limit value.
 */
using System.Collections.Generic;

public struct MachineInfoData
{
    public string sIntro;
    public string sInfo1;
    public string sInfo2;
    public List<int> canUseCards;
    public List<int> betRatio;
    public int iMaxUnlimit;
}
