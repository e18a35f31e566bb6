/*
 * Coordinates five IconAniBar columns. It turns per-cell symbol ids into sprite prefixes through a
 * fixed lookup table and forwards play, stop, frame and lock calls to every bar or to a single
 * bar. Start builds four units in each bar, SetSize positions the bars and picks their live rows,
 * and SetAni, SetFreeGame, SetBonusGame or SetBarAni load prefixes before PlayAni starts the
 * animation. m_Prefix is a scratch list refilled for each bar.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game50
{
	public class IconAniPlayer : MonoBehaviour 
	{

	public IconAniBar[] m_BarList;
    public GameObject m_IconUnit;
	public int Height;
	public int Width;
    /// <summary>
    /// Indexed by symbol id. Ids 0 and 1 are the ones a bar may merge into tall icons.
    /// </summary>
    string[] m_PrefixIndex = new string[]{
	"symbol16_",
	"symbol12_",
	"symbol03_",
	"symbol05_",
	"symbol07_",
	"symbol08_",
	"symbol04_",
	"symbol06_",
	"symbol01_",
	"symbol02_",
	"symbol17_"
    };

    List<string> m_Prefix = new List<string>();

    int i;
    int j;
	
	void Start()
	{
        // m_BarList needs at least five bars assigned.
        for (i = 0; i < 5; i++)
        {
            m_BarList[i].InitBar(4, m_IconUnit, Height);
        }
	}

    public void SetSize(int[] data)
    {
        float x = 0.0f;
        for (i = 0; i < 5; i++)
        {
            x = m_BarList[i].transform.localPosition.x;

            // Each bar shifts by half a row for each row above m_BarList.Length-1, using integer
            // division. With five bars, a size of 4 gives 0 and a size of 3 gives -Height/2.
            m_BarList[i].transform.localPosition = new Vector2(x, (Height / 2) * (data[i] - m_BarList.Length + 1));

            m_BarList[i].SetSize(data[i]);
        }
    }

    bool m_bPlaySwordAni = false;

    /// <summary>
    /// Negative ids become empty prefixes. The flag is reset first, so HasSwordAni reports only on
    /// the latest call.
    /// </summary>
    public void SetAni(int[][] data)
    {
        m_bPlaySwordAni = false;
        for (i = 0; i < 5; i++)
        {
            m_Prefix.Clear();
            for (j = 0; j < data[i].Length; j++)
            {
                if (data[i][j] >= 0)
                {
                    m_Prefix.Add(m_PrefixIndex[data[i][j]]);
					if(data[i][j] == 4)
					{
						m_bPlaySwordAni = true;
					}
                }
                else
                {
                    m_Prefix.Add(string.Empty);
                }       
            }

            // ToArray hands the bar its own array, so refilling m_Prefix for the next bar leaves
            // this one unchanged.
            m_BarList[i].SetAniWithLong(m_Prefix.ToArray(), data[i], true);
        }
    }

    public bool HasSwordAni()
    {
        return m_bPlaySwordAni;
    }

    public void SetFreeGame(bool[][] data)
    {
        for (i = 0; i < 5; i++)
        {
            m_Prefix.Clear();
            for (j = 0; j < data[i].Length; j++)
            {
                // Every flagged cell uses id 8. Unflagged cells are sent empty, and the bar skips
                // those rather than clearing them.
                if (data[i][j])
                {
                    m_Prefix.Add(m_PrefixIndex[8]);
                }
                else
                {
                    m_Prefix.Add(string.Empty);
                }
            }

            m_BarList[i].SetAni(m_Prefix.ToArray());
        }
    }

    public void SetBonusGame(bool[][] data)
    {
        for (i = 0; i < 5; i++)
        {
            m_Prefix.Clear();
            for (j = 0; j < data[i].Length; j++)
			{
                if (data[i][j])
				{
                    m_Prefix.Add(m_PrefixIndex[10]);
				}
				else
				{
					m_Prefix.Add(string.Empty);
				}
			}

            m_BarList[i].SetAni(m_Prefix.ToArray());
        }
    }

	/// <summary>
	/// Bar 0 gets a three-row icon, then every bar starts playing.
	/// </summary>
	public void SetBonusBarAni(int icon)
	{
		m_BarList[0].SetBonusBar(icon == 0 ? "symbol14_" : "symbol10_");
		PlayAni();
	}
	
	public void PlayAni()
	{
		for(i = 0; i < 5; i++)
		{
			m_BarList[i].PlayAni();
		}
	}
	
	public void StopAni()
	{
		for(i = 0; i < 5; i++)
		{
			m_BarList[i].StopAni();
		}
	}

    public void SetBarAni(int bar, int[] data)
    {
        m_Prefix.Clear();
        for (i = 0; i < data.Length; i++)
        {
            if (data[i] >= 0)
            {
                m_Prefix.Add(m_PrefixIndex[data[i]]);
            }
            else
            {
                m_Prefix.Add(string.Empty);
            }
        }

        // Merging is off here, unlike SetAni.
        m_BarList[bar].SetAniWithLong(m_Prefix.ToArray(), data, false);
    }

    public void PlayBarAni(int bar)
    {
        m_BarList[bar].PlayAni();
    }

    public void StopBarAni(int bar)
    {
        // StopAni2 leaves the bar's update flag on, so locked units in it keep animating.
        m_BarList[bar].StopAni2();
    }

    public void SetLockType(int type)
    {
        for (i = 0; i < 5; i++)
		{
            m_BarList[i].SetLockType(type);
		}
    }

    public void PlayBarLock(int bar, bool[] data)
    {
        m_BarList[bar].PlayLock(data);
    }

    public void StopLock()
    {
        for (i = 0; i < 5; i++)
        {
            m_BarList[i].StopLock();
        }
    }
	
	public void PlayFrame(int[][] data)
	{
		for(i = 0; i < 5; i++)
		{
			m_BarList[i].PlayFrame(data[i]);
		}
	}
	
	public void StopFrame()
	{
		for(i = 0; i < 5; i++)
		{
			m_BarList[i].StopFrame();
		}
	}
	}
}
