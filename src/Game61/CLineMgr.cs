/*
 * Reveals the winning paylines of a normal round one by one, then tells Game61Main that the reveal
 * has finished. Init gathers three groups of line sprites from the first three children, and Play
 * starts the run. The Run step shows one sprite every four frames, going through each grid's
 * ListLines in order, and the Loop step calls OnLinePlayEnd once. Init must run before Play or
 * Idle, because both use the widget and the sprite lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    public class CLineMgr : MonoBehaviour
    {
        enum enuLineStep
        {
            Idle = 0,
            Run,
            Loop,
        }
        //聚財神  招福貓  送財童子
        public List<UISprite>[] m_SpLines = new List<UISprite>[3]; 
        
        /// <summary>
        /// Run shows the lines one after another; Loop waits ten frames and then signals the end;
        /// Idle hides everything.
        /// </summary>
        enuLineStep m_eLineStep = enuLineStep.Idle;
        Game61Main m_Main = null;
        UIWidget m_Widget = null;

        NormalGameData m_GameData = null;
        int m_iTickTime = 0;
        int m_iPlayIndex = 0;
        int m_iSetCount = 0;
        bool m_bDelaySound = false;
        void Update()
        {
            switch (m_eLineStep)
            {
                case enuLineStep.Run:
                    UpdateRun();
                    break;
                case enuLineStep.Loop:
                    // The callback fires on the eleventh Loop frame; the counter then stops at 11,
                    // so it cannot fire again until SetLineStep resets it.
                    if (m_iTickTime <= 10)
                    {
                        if (m_iTickTime == 10)
                        {
                            m_Main.OnLinePlayEnd();
                        }
                        m_iTickTime++;
                    }
                    break;
            }
        }
        public void Init(Game61Main main)
        {
            m_Main = main;
            m_Widget = GetComponent<UIWidget>();
            Transform tm;
            for(int i= 0;i< m_SpLines.Length;++i)
            {
                tm = this.transform.GetChild(i);
                // Sprites are later indexed by SLineData.LineIndex, so each child's sprite order
                // must follow the payline order.
                m_SpLines[i] = new List<UISprite>(tm.GetComponentsInChildren<UISprite>());
                for (int j = 0; j < m_SpLines[i].Count; ++j)
                {
                    m_SpLines[i][j].gameObject.SetActive(false);
                }
            }
        }
        public void Idle()
        {
            SetLineStep(enuLineStep.Idle);
        }
        public void Play(NormalGameData GameData)
        {
            m_GameData = GameData;
            m_bDelaySound = false;
            // With 5 or more winning lines in total, the line sound plays only on every second
            // line of each grid.
            if ((m_GameData.GameSlotSets[0].ListLines.Count + m_GameData.GameSlotSets[1].ListLines.Count + m_GameData.GameSlotSets[2].ListLines.Count) >= 5)
            {
                m_bDelaySound = true;
            }
            SetLineStep(enuLineStep.Run);
        }

        //========================================
        void SetLineStep(enuLineStep eStep)
        {
            m_eLineStep = eStep;
            m_iTickTime = 0;
            switch (m_eLineStep)
            {
                case enuLineStep.Idle:
                    m_Widget.alpha = 0;
                    for (int i = 0; i < m_SpLines.Length; ++i)
                    {
                        for (int j = 0; j < m_SpLines[i].Count; ++j)
                        {
                            m_SpLines[i][j].gameObject.SetActive(false);
                        }
                    }
                    break;
                case enuLineStep.Run:
                    m_iPlayIndex = 0;
                    m_iSetCount = 0;
                    m_Widget.alpha = 1;
                    break;
                case enuLineStep.Loop:
                    break;
            }
        }
        void UpdateRun()
        {
            if (m_iTickTime % 4 == 0)
            {
                // Skips exhausted or empty grids. Once all three are done it switches to Loop and
                // shows nothing on this tick.
                while (m_iPlayIndex >= m_GameData.GameSlotSets[m_iSetCount].ListLines.Count)
                {
                    m_iSetCount++;
                    m_iPlayIndex = 0;
                    if (m_iSetCount >= 3)
                    {
                        SetLineStep(enuLineStep.Loop);
                        return;
                    }
                }
                // Example: grid 0 has 2 lines, grid 1 none and grid 2 one. Ticks 0 and 4 show grid
                // 0's lines, tick 8 skips to grid 2's line, and tick 12 enters Loop.
                m_SpLines[m_iSetCount][m_GameData.GameSlotSets[m_iSetCount].ListLines[m_iPlayIndex].LineIndex].gameObject.SetActive(true);
                if (!m_bDelaySound)
                {
                    CSoundMgr.GetInstance.PlaySound((int)Slot.Sound.Number);
                }
                else if (m_iPlayIndex % 2 == 0)
                {
                    CSoundMgr.GetInstance.PlaySound((int)Slot.Sound.Number);
                }
                m_iPlayIndex++;
            }
            m_iTickTime++;
        }
    }
}
