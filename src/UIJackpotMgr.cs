using UnityEngine;

/// <summary>
/// The game's jackpot display: UpdateJP shows each pool's value on its label; GetJP shows the
/// amount of a jackpot just won (of pool type, by player, in game).
/// </summary>
public class UIJackpotMgr : MonoBehaviour
{
    public UILabel[] m_JPLabels;
    public UILabel m_WinLabel;

    public void UpdateJP(int index, int value)
    {
        if (m_JPLabels != null && index >= 0 && index < m_JPLabels.Length && m_JPLabels[index] != null)
            m_JPLabels[index].text = value.ToString("N0");
    }

    public void GetJP(int type, int money, int playerID, int gameID)
    {
        if (m_WinLabel != null)
            m_WinLabel.text = money.ToString("N0");
    }
}
