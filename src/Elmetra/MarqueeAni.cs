/*
 * Cycles one NGUI label through a list of marquee messages kept in a ParseMarqueeData, one message
 * per pass of a state machine that Update advances by one tick per frame. Each pass reads the
 * message at the cursor and moves the cursor on. It then waits, slides the label up into place,
 * holds it, slides it out upward and snaps it back below for the next message. SetInitMsg fills
 * the list with system messages held for 300 frames. SetMsg replaces them with formatted win
 * notices held for 90 frames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    public class MarqueeAni : MonoBehaviour
    {
        private enum DisplayPhase
        {
            IDLE,
            PREPARE,
            IN,
            SHOW,
            OUT
        };

        public class MarqueeData
        {
            public string playerName;
            public int cardTypeNum;
            public int winMoney;
        }

        public Game79Main m_game79Main;

        public UILabel m_Text;

        /// <summary>
        /// Frames spent in the current phase; every phase change sets it back to zero.
        /// </summary>
        private int m_CurTicks;
        private DisplayPhase m_CurPhase;

        private ParseMarqueeData m_Marquee;
        private int m_ShowTicks = 90;
        private Vector3 m_CurPos = Vector3.zero;

        public int[] m_SystemMsgIndex;

        void Start()
        {            
            // The list must exist before SetInitMsg runs, or its null check skips every message.
            m_Marquee = new ParseMarqueeData();
            SetInitMsg();
            ResetPhase();
        }

        public void SetInitMsg()
        {
            m_ShowTicks = 300;
            for (int j = 0; j < m_SystemMsgIndex.Length; j++)
            {
                if (m_Marquee != null)
                {
                    m_Marquee.AddMarqueeMsg(Utility.RentetiaUtility.GetSystemMsg(m_SystemMsgIndex[j]));
                }
            }
        }

        public void SetMsg(List<MarqueeData> listMarqueeData)
        {
            // Clearing also resets the cursor to 0. A message already on screen finishes its pass,
            // and an empty input list leaves the marquee idle after that.
            m_ShowTicks = 90;
            m_Marquee.ClearMarqueeMsg();

            string tmpMsg = Utility.RentetiaUtility.GetSystemMsg(527900);
            string finalMsg = string.Empty;

            for (int i = 0; i < listMarqueeData.Count; i++)
            {
                // The template's {0}, {1} and {2} receive the player name, the card name and the
                // win amount.
                finalMsg = string.Format(tmpMsg, listMarqueeData[i].playerName, m_game79Main.GetCardName(listMarqueeData[i].cardTypeNum), listMarqueeData[i].winMoney);
                m_Marquee.AddMarqueeMsg(finalMsg);
            }
        }

        void Update()
        {
            switch (m_CurPhase)
            {
                case DisplayPhase.IDLE:
                    if (m_Marquee.GetMarqueeCount() > 0)
                    {
                        m_CurTicks = 0;
                        m_CurPhase = DisplayPhase.PREPARE;
                        // The message is read before the cursor moves, so messages play in list
                        // order and wrap back to the first.
                        m_Text.text = m_Marquee.GetMarqueeMsg();
                        m_Marquee.SetMarqueeMsgIndex();
                        int Indx = 0;
                        // Markup is enabled only when ParseSymbol accepts a symbol at index 0 of
                        // the new text.
                        m_Text.supportEncoding = NGUIText.ParseSymbol(m_Text.text, ref Indx);
                    }
                    break;
                case DisplayPhase.PREPARE:
                    ++m_CurTicks;
                    if (m_CurTicks >= 6)
                    {
                        m_CurTicks = 0;
                        m_CurPhase = DisplayPhase.IN;
                    }
                    break;
                case DisplayPhase.IN:
                    ++m_CurTicks;
                    m_CurPos = m_Text.transform.localPosition;
                    // Over three frames y goes to about -16.7, then -8.3, then 0.
                    m_CurPos.y = Mathf.Lerp(-25f, 0f, (float)m_CurTicks / 3f);
                    m_Text.transform.localPosition = m_CurPos;
                    if (m_CurTicks >= 3)
                    {
                        m_CurTicks = 0;
                        m_CurPhase = DisplayPhase.SHOW;
                    }
                    break;
                case DisplayPhase.SHOW:
                    ++m_CurTicks;
                    if (m_CurTicks >= m_ShowTicks)
                    {
                        m_CurTicks = 0;
                        m_CurPhase = DisplayPhase.OUT;
                    }
                    break;
                case DisplayPhase.OUT:
                    ++m_CurTicks;
                    // Reuses the x and z captured during IN; y climbs to about 8.3, 16.7 and 25
                    // over three frames.
                    m_CurPos.y = Mathf.Lerp(0f, 25f, (float)m_CurTicks / 3f);
                    m_Text.transform.localPosition = m_CurPos;
                    if (m_CurTicks >= 3)
                    {
                        ResetPhase();
                    }
                    break;
            }
        }

        void ResetPhase()
        {
            m_CurTicks = 0;
            m_CurPhase = DisplayPhase.IDLE;
            // Parks the label at y -25, the start point of IN, so the next message slides up from
            // there.
            m_CurPos = m_Text.transform.localPosition;
            m_CurPos.y = -25f;
            m_Text.transform.localPosition = m_CurPos;
        }

    }
}
