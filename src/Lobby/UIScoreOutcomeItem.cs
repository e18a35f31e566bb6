/*
 * Fills one score row with a game name, two counts and the second count's share of the first. When
 * the lobby's player-info panel shows another player and hideOthers is set, both counts are masked
 * with dashes.
 */
namespace Lobby{
using UnityEngine;
using System;


public class UIScoreOutcomeItem : MonoBehaviour
{
	public UILabel m_GameName;
	public UILabel m_Value1;
	public UILabel m_Value2;
	public UILabel m_Percentage;
	public void SetData(string GameName, Int64 Value1, Int64 Value2, bool hideOthers = true)
	{
		m_GameName.text = GameName;
		m_Value1.text = Value1.ToString();
		m_Value2.text = Value2.ToString();
		m_Percentage.text = "0.00%";
		// Skipped when Value1 is zero or negative, which avoids division by zero; e.g. Value1 4
		// and Value2 1 give 0.25, which the P format renders as a percentage.
		if (Value1 > 0)
			m_Percentage.text = ((double)Value2 / Value1).ToString("P");

        if (XMain.isDestroy)
        {
            return;
        }

        if (XMain.instance.lobby != null)
		{
			if (XMain.instance.lobby.m_UIPlayerInfo != null)
			{
				if (!XMain.instance.lobby.m_UIPlayerInfo.m_bSelf)
				{
					if (hideOthers)
					{
						m_Value1.text = "---";
						m_Value2.text = "---";
					}
				}
			}
		}
    }
}
}
