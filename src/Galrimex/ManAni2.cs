/*
 * Plays the man's frame animations by swapping UISprite names every second Update, moving the
 * linked Table with each frame. Play picks a sprite prefix from the animation type and weight
 * step, then looks up its frame count in m_PlayCount, which Init fills and must run first. It then
 * restarts playback. Update advances frames and, when a one-shot animation ends, chains into the
 * matching standby or into a partial loop of the win animation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galrimex{
public class ManAni2 : MonoBehaviour
{
    public UISprite m_Man;

    /// <summary>
    /// Parallel arrays: each key's frame count sits at the same index in m_Counts.
    /// </summary>
    public readonly string[] m_Keys = new string[] { "man1shock", "man1standby", "man1to2", "man2shock", "man2standby", "man3shock", "man3standby", "man4shock", "man4standby", "man5shock", "man5standby", "manfail", "manlift", "manliftstandby", "manwin" };
    readonly int[] m_Counts = new int[] { 14, 18, 14, 14, 16, 14, 16, 14, 12, 14, 12, 15, 20, 8, 27 };

    Dictionary<string, int> m_PlayCount = new Dictionary<string,int>();

    public bool m_bIsPlay = false;

    int m_iTimer;

    public int m_iIndex;

    bool m_bIsLoop;


    int m_iCount;

    public Table m_Table;

    public void Init()
    {
        m_PlayCount.Clear();

        for(int i = 0; i < m_Keys.Length; i++)
        {
            m_PlayCount.Add(m_Keys[i], m_Counts[i]);
        }
    }

    string m_sPrefix = string.Empty;

    int m_iStep = 1;

    readonly string m = "man";

    void Update()
    {
        if(m_bIsPlay)
        {
            // m_iTimer is reset to 0 after each shown frame and incremented once per update, so a
            // new frame appears every second update.
            if(m_iTimer % 2 == 0)
            {
                if (m_iIndex > m_iCount - 1)
                {
                    if (!m_bIsLoop)
                    {
                        m_bIsPlay = false;
                        m_iTimer = 0;

                        // Shock and step-change animations fall back to the looping standby of the
                        // current step; manfail has no follow-up and holds its last frame.
                        if (m_enuType == enuType.shock || m_enuType == enuType.down)
                        {
                            Play(enuType.standby, m_iStep);
                        }
                        else if(m_enuType == enuType.manlift)
                        {
                            Play(enuType.manliftstandby, m_iStep);
                        }
                        else if(m_enuType == enuType.manwin)
                        {
                            // After the first full win play, playback jumps to frame 18 and then
                            // loops over frames 19 to 27. m_iStatus 1 makes Table.UpdatePos ignore
                            // later frames, so the table stays put.
                            Play(enuType.manwin, m_iStep);
                            m_Table.m_iStatus = 1;

                            m_bIsLoop = true;
                            m_iWinLoopTick = 18;
                            m_iIndex = m_iWinLoopTick > 0 ? m_iWinLoopTick : 0;
                        }
                        return;
                    }
                    else
                    {
                        // Looping animations restart at frame 0, except the win loop, which
                        // restarts at 18.
                        m_iIndex = m_iWinLoopTick > 0 ? m_iWinLoopTick : 0;
                    }
                }

                m_Man.spriteName = m_sPrefix + "_" + (m_iIndex + 1).ToString("00");
                m_Table.UpdatePos(m_iIndex);
                m_iIndex++;
                m_iTimer = 0;
            }

            m_iTimer++;
        }
    }

    public enum enuType
    {
        shock,
        standby,
        down,
        manliftstandby,
        manlift,
        manwin,
        manfail
    }
    public enuType m_enuType;
    int m_iWinLoopTick;



    /// <param name="type"></param>
    /// <param name="step">1 ~ 5</param>
    public void Play(enuType type, int step)
    {
        // m_iStep still holds the previous step here. At step 5 there is no further down
        // animation, so such requests are ignored.
        if (m_iStep > 5 && type <= enuType.down)
            return;
        if (m_iStep == 5 && type == enuType.down)
            return;

        m_enuType = type;

        m_bIsLoop = m_enuType == enuType.standby || m_enuType == enuType.manliftstandby;

        // Step 1 is passed unchanged; otherwise the table gets the step from before this call, so
        // a down from 3 to 4 selects the table row for step 3.
        m_Table.Play(step == 1 ? step : m_iStep, m_enuType);
        if(m_enuType == enuType.standby)
        {
            m_sPrefix = m + step.ToString() + m_enuType.ToString();
        }
        else if(m_enuType == enuType.shock)
        {
            m_sPrefix = m + step.ToString() + m_enuType.ToString();
        }
        else if(m_enuType == enuType.down)
        {
            // Uses the previous step: from 1 it plays man1to2, and from 2 to 4 it plays the shock
            // of the new step, e.g. 3 to 4 gives man4shock.
            if(m_iStep == 1)
            {
                m_sPrefix = m + "1to2";
            }
            else if(m_iStep == 2)
            {
                m_sPrefix = m + step.ToString() + "shock";
            }
            else if(m_iStep == 3)
            {
                m_sPrefix = m + step.ToString() + "shock";
            }
            else if(m_iStep == 4)
            {
                m_sPrefix = m + step.ToString() + "shock";
            }
        }
        else
        {
            m_sPrefix = m_enuType.ToString();
        }

        m_iStep = step;
        
        // The prefix must be a key loaded by Init; otherwise the dictionary indexer throws
        // KeyNotFoundException.
        m_iCount = m_PlayCount[m_sPrefix];

        m_iIndex = 0;
        m_iTimer = 0;
        m_bIsPlay = true;

        m_iWinLoopTick = 0;
    }
}
}
