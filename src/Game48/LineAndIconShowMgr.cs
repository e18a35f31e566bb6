/*
 * Presents a win on a set of IconAnimUnit cells and numbered LineUnit lines. SetGameData stores
 * per-cell data for the round. SetWinLineAndIcon then shows the winning cells and lights the
 * winning lines one after another, eight ticks each. After the last line, tick lights all lines
 * together, starts the score display and replays the cells. BonusIconAnim handles the two
 * bonus-cell presentations. The animation units report back through IconUnitAnimOver,
 * ScorePlayOver and BigWildPlayInOver, which pass m_AnimState to m_CallBack, and the big-wild and
 * free-game flags decide which positions of each win list take part.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game48
{
    public class LineAndIconShowMgr : MonoBehaviour
    {
        public UISprite m_BlackBG;
        public LineUnit[] LineObj = new LineUnit[20];
        public IconAnimUnit[] IconAnimUnit = new IconAnimUnit[15];
        public Wild_BrotherAnim[] m_BroWildAnim = new Wild_BrotherAnim[2];
        public GameObject m_FreeGameEffect;

        public Wild_BigAnim m_BigWildAnim;

        public ShowScoreAnim m_ScoreAnim;

        public SoundMgr m_SoundMgr;

        bool m_isPlayIcon;


        bool m_isFreeGame;

        int m_iTimer;

        /// <summary>
        /// Current presentation: "LineShow", "LuckyIcon", "FreeIcon", "BigWild" or empty.
        /// IconUnitAnimOver uses it to pick a completion rule, and every callback receives it.
        /// </summary>
        string m_AnimState = string.Empty;

        /// <summary>
        /// Per-cell values indexed by IconAnimUnit index. SetWinLineAndIcon reads them, so
        /// SetGameData must be called first.
        /// </summary>
        List<int> m_ThisRoundBarData;

        List<int> BonusIconList = new List<int>();

        //下局留線與icon資料
        List<int> m_WinLineData;
        /// <summary>
        /// Each inner list holds 0-based IconAnimUnit indices for one win. Line numbers in
        /// m_WinLineData are 1-based, hence the "- 1" at every LineObj lookup.
        /// </summary>
        List<List<int>> m_WinIconALLData;

        bool m_isBigWild;

        public delegate void m_delegate(string _state);

        public m_delegate m_CallBack;

        int m_NowGameRound;

        /// <summary>
        /// Number of lines lit so far in the cycle; the line at m_PlayLineCount − 1 is the one
        /// currently lit.
        /// </summary>
        int m_PlayLineCount;

        /// <summary>
        /// Number of cells started by the last activating call; IconUnitAnimOver waits for this
        /// many reports in the LineShow state.
        /// </summary>
        int m_PlayIconCount;

        long m_LineScoreMoney;
        /// <summary>
        /// Counts IconUnitAnimOver calls until the expected total for the current state is reached.
        /// </summary>
        int AnimOverCount;

		/// <summary>
		/// Advances every child animation on each call, then steps the line cycle every 8 ticks
		/// while it runs. Example with lines [4, 9, 12]: activation lights LineObj[3] and sets the
		/// count to 1. Tick 8 swaps to LineObj[8], tick 16 swaps to LineObj[11], and tick 24 finds
		/// the count equal to 3 and ends the cycle.
		/// </summary>
		public void tick()
		{

            m_BroWildAnim[0].tick();
            m_BroWildAnim[1].tick();

            m_BigWildAnim.tick();

            for (SetIndex_Icon = 0;  SetIndex_Icon< IconAnimUnit.Length ; SetIndex_Icon++)
            {
                IconAnimUnit[SetIndex_Icon].tick();
            }

            for (SetIndex_Icon = 0; SetIndex_Icon < LineObj.Length; SetIndex_Icon++)
            {
                LineObj[SetIndex_Icon].tick();
            }

            if (!m_isPlayIcon)
                return;

            m_iTimer++;

            if (m_iTimer==8)
            {
                m_iTimer = 0;


                if (m_PlayLineCount< m_WinLineData.Count)
                {
                    LineObj[m_WinLineData[m_PlayLineCount - 1] - 1].SetLightLine(false, string.Empty);

                    LineObj[m_WinLineData[m_PlayLineCount] - 1].SetLightLine(true, "LightLine");

                    m_PlayLineCount++;

                    m_SoundMgr.PlaySound(26);
                }
                else
                {

                    // At the end of the cycle, the last single line is switched off. The score
                    // display starts, all winning lines are lit together, and the selected cells
                    // are replayed with data 999.
                    LineObj[m_WinLineData[m_PlayLineCount - 1] - 1].SetLightLine(false, string.Empty);
                    m_PlayLineCount = 0;

                    m_isPlayIcon = false;

                    m_ScoreAnim.ShowScore("ShowScore", "SlotGame", m_LineScoreMoney, false);

                    m_SoundMgr.PlaySound(27);

                    for (SetIndex_I = 0; SetIndex_I < m_WinLineData.Count; SetIndex_I++)
                    {
                        LineObj[m_WinLineData[SetIndex_I] - 1].SetLightLine(true, "LightLine");
                    }

                    for (SetIndex_I = 0; SetIndex_I < m_WinIconALLData.Count; SetIndex_I++)
                    {
                        for (SetIndex_J = 0; SetIndex_J < m_WinIconALLData[SetIndex_I].Count; SetIndex_J++)
                        {
                            // Same position filter as SetWinLineAndIcon. With a big wild, only
                            // positions 0 and 4 of each list are used. In free games, every
                            // position except 1 and 3 is used. Otherwise, all positions are used.
                            if(m_isBigWild)
                            {
                                if(SetIndex_J == 0 || SetIndex_J == 4)
                                {
                                    IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(true, true, false, 999);
                                }
                            }
                            else if(m_isFreeGame && SetIndex_J != 1 && SetIndex_J != 3)
                            {
                                IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(true, true, false, 999);
                            }
                            else if(!m_isFreeGame)
                            {
                                IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(true, true, false, 999);

                            }

                        }

                    }
                    
                }
            }
        }

        public void SetGameData(List<int> _GameData = null)
        {
            m_ThisRoundBarData = _GameData;

        }

        /// <summary>
        /// Loop counters kept as fields and shared by several methods, so a loop using one must not
        /// call a method that reuses the same counter.
        /// </summary>
        int SetIndex_I;
        int SetIndex_J;
        int SetIndex_Icon;
        /// <summary>
        /// With _Active true, stores the win lists, dims the background, shows each selected cell
        /// with its m_ThisRoundBarData entry and lights the first line. With false, undoes all of
        /// this using the lists kept from the last true call, so a false call needs an earlier true
        /// call.
        /// </summary>
        public void SetWinLineAndIcon(bool _Active, bool _isFreeGame = false, List<int> _LineData = null, List<List<int>> _IconData = null,long _LineScoreMoney = 0, int _GameRound = 0)
        {
            if (_Active)
            {
                m_isFreeGame = _isFreeGame;
                m_NowGameRound = _GameRound;

                m_AnimState = "LineShow";
                m_BlackBG.alpha = 0.5f;

                m_WinLineData = _LineData;
                m_WinIconALLData = _IconData;

                m_PlayLineCount = 0;
                m_PlayIconCount = 0;

                m_LineScoreMoney = _LineScoreMoney;

                for (SetIndex_I= 0; SetIndex_I < m_WinIconALLData.Count; SetIndex_I++)
                {
                    for (SetIndex_J = 0; SetIndex_J < m_WinIconALLData[SetIndex_I].Count; SetIndex_J++)
                    {
                        if (m_isBigWild)
                        {
                            if (SetIndex_J == 0 || SetIndex_J == 4)
                            {
                                // The count is taken before the cell is shown, and only where
                                // Get_isShow is false.
                                if (!IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].Get_isShow())
                                {
                                    m_PlayIconCount++;
                                }
                                IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(true, false, m_isFreeGame, m_ThisRoundBarData[m_WinIconALLData[SetIndex_I][SetIndex_J]]);

                            }
                        }

                        else if (m_isFreeGame && SetIndex_J != 1 && SetIndex_J != 3)
                        {
                            if ( !IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].Get_isShow())
                            {
                                m_PlayIconCount++;
                            }
                            IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(true, false, m_isFreeGame, m_ThisRoundBarData[m_WinIconALLData[SetIndex_I][SetIndex_J]]);

                        }
                        else if (!m_isFreeGame)
                        {
                            if (!IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].Get_isShow())
                            {
                                m_PlayIconCount++;
                            }
                            IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(true, false, m_isFreeGame, m_ThisRoundBarData[m_WinIconALLData[SetIndex_I][SetIndex_J]]);

                        }
                    }
                }


                // With no winning lines, the cycle never starts, so tick shows no score and the
                // cells keep their first display.
                if (m_WinLineData.Count > 0)
                {
                    LineObj[m_WinLineData[m_PlayLineCount] - 1].SetLightLine(true, "LightLine");
                    m_PlayLineCount++;

                    m_isPlayIcon = true;

                    m_SoundMgr.PlaySound(26);
                }
            }
            else
            {
                m_BlackBG.alpha = 0f;

                for (SetIndex_I = 0; SetIndex_I < m_WinLineData.Count; SetIndex_I++)
                {
                    LineObj[m_WinLineData[SetIndex_I] - 1].SetLightLine(false, string.Empty);
                }

                for (SetIndex_I = 0; SetIndex_I < m_WinIconALLData.Count; SetIndex_I++)
                {
                    for (SetIndex_J = 0; SetIndex_J < m_WinIconALLData[SetIndex_I].Count; SetIndex_J++)
                    {

                        if (m_isBigWild)
                        {
                            if (SetIndex_J == 0 || SetIndex_J == 4)
                            {
                                IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(false, false, false, 999);
                            }
                        }
                        else if (m_isFreeGame && SetIndex_J != 1 && SetIndex_J != 3)
                        {
                            IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(false, false, false, 999);
                        }
                        else if (!m_isFreeGame)
                        {
                            IconAnimUnit[m_WinIconALLData[SetIndex_I][SetIndex_J]].SetIconShow(false, false, false, 999);
                        }


                    }
                }
            }
        }


        /// <summary>
        /// With _isActive true, dims the background and plays every listed cell with data 11 for
        /// the lucky variant or 10 for the other, setting the matching state. With false, hides
        /// those cells and clears the state.
        /// </summary>
        public void BonusIconAnim(bool _isActive,bool _isLucky = true, List<int> _IconList=null)
        {
            if(_isActive)
            {
                m_BlackBG.alpha = 0.5f;

                // The list is held by reference, so the Clear on deactivation also empties the
                // list the caller passed in.
                BonusIconList = _IconList;

                if(_isLucky)
                {
                    m_AnimState = "LuckyIcon";
                    for(SetIndex_I= 0; SetIndex_I < BonusIconList.Count; SetIndex_I++)
                    {
                        IconAnimUnit[BonusIconList[SetIndex_I]].SetIconShow(true,true, false,11);
                    }
                }
                else
                {
                    m_AnimState = "FreeIcon";
                    for (SetIndex_I = 0; SetIndex_I < BonusIconList.Count; SetIndex_I++)
                    {
                        IconAnimUnit[BonusIconList[SetIndex_I]].SetIconShow(true,true, true, 10);
                    }
                }

                m_SoundMgr.PlaySound(28);
            }
            else
            {
                m_BlackBG.alpha = 0f;

                for (SetIndex_I = 0; SetIndex_I < BonusIconList.Count; SetIndex_I++)
                {
                    IconAnimUnit[BonusIconList[SetIndex_I]].SetIconShow(false,false,false,999);
                }

                m_AnimState = string.Empty;

                BonusIconList.Clear();

            }


        }

        /// <summary>
        /// Called once per finished cell animation. In LineShow, the counter only resets after
        /// m_PlayIconCount calls, without a callback. In the two bonus states, the callback fires
        /// once every listed cell has reported.
        /// </summary>
        public void IconUnitAnimOver()
        {
            AnimOverCount++;

            if (m_AnimState == "LineShow" )
            {
                if (AnimOverCount == m_PlayIconCount)
                {
                    AnimOverCount = 0;
                }

            }
            else if (m_AnimState == "LuckyIcon" || m_AnimState == "FreeIcon")
            {
                if (AnimOverCount == BonusIconList.Count)
                {
                    AnimOverCount = 0;

                    if (m_CallBack != null)
                    {
                        m_CallBack(m_AnimState);
                    }

                }
            }


        }

        /// <summary>
        /// When m_NowGameRound is 1, the lines and cells stay displayed; any other round clears
        /// them before the callback.
        /// </summary>
        public void ScorePlayOver()
        {
            if(m_NowGameRound != 1)
            {
                SetWinLineAndIcon(false);
            }

            if(m_CallBack!=null)
            {
                m_CallBack(m_AnimState);
            }
        }

        /// <summary>
        /// During a big wild in a free game, both brother animations are stopped once the big wild
        /// has played in.
        /// </summary>
        public void BigWildPlayInOver()
        {
            if(m_isBigWild)
            {
                if(m_isFreeGame)
                {
                    SetBroWildAnim(false);
                }
            }

            if (m_CallBack != null)
            {
                m_CallBack(m_AnimState);
            }

        }

        public void SetBroWildAnim(bool _isActive,bool _isLoop = false)
        {
            m_BroWildAnim[0].SetActiveAnim(_isActive, _isLoop);
            m_BroWildAnim[1].SetActiveAnim(_isActive, _isLoop);
        }

        /// <summary>
        /// Sets the state to "BigWild" even when deactivating. Turning the big wild off during a
        /// free game restarts both brother animations looping.
        /// </summary>
        public void SetBigWildAnim(bool _isActive, bool _isLoop = false)
        {
            m_AnimState = "BigWild";

            m_isBigWild = _isActive;

            if (m_isBigWild)
            {
                m_SoundMgr.PlaySound(32);
            }
            else if(m_isFreeGame)
            {
                SetBroWildAnim(true, true);

            }


            m_BigWildAnim.SetActiveAnim(_isActive, _isLoop);
        }

        public void ActiveFreeGameEffect(bool _active)
        {
            m_FreeGameEffect.SetActive(_active);
        }



        /// <summary>
        /// Returns every display to idle. m_isBigWild, m_isFreeGame and the stored win lists keep
        /// their values.
        /// </summary>
        public void ResetValue()
        {
            m_AnimState = string.Empty;

            m_isPlayIcon = false;

            m_PlayIconCount = 0;
            m_PlayLineCount = 0;
            m_LineScoreMoney = 0;

            m_iTimer = 0;
            AnimOverCount = 0;

            m_BlackBG.alpha = 0f;

            m_BroWildAnim[0].ResetValue();
            m_BroWildAnim[1].ResetValue();

            m_BigWildAnim.ResetValue();

            
            for (SetIndex_I = 0; SetIndex_I < LineObj.Length; SetIndex_I++)
            {
                LineObj[SetIndex_I].SetLightLine(false, string.Empty);
            }

            for (SetIndex_I = 0; SetIndex_I < IconAnimUnit.Length; SetIndex_I++)
            {
                IconAnimUnit[SetIndex_I].ResetValue();
            }

            ActiveFreeGameEffect(false);
        }
    }
}
