/*
 * Draws payline highlights over the two reel banks. Line builds a pool of line sprites from its
 * first 100 children. When MainGame feeds it winning lines through SetShowLine, it reveals them
 * one at a time and then pulses their alpha in a loop. Per-line data sits in four parallel lists
 * that grow with each SetShowLine call and are emptied together by ForceCloseLine. Entering the
 * loop stage calls MainGame.SetScore, and MainGame polls isLineLoop to learn when the reveal has
 * finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetia
{
    public class Line : MonoBehaviour
    {
        //connect to mainGame Script
        public MainGame m_MainGame;
        public int m_iLeftIconW;
        public int m_iLeftIconH;
        public int m_iRightIconW;
        public int m_iRightIconH;
        [HideInInspector]
        public Vector2 m_v2LeftBarPos;
        [HideInInspector]
        public Vector2 m_v2RightBarPos;

        /// <summary>
        /// Pool indexed by line number; LineIndex values from SetShowLine index straight into it,
        /// so they must lie in 0-99.
        /// </summary>
        private List<CLine> m_listLine = new List<CLine>();
        /// <summary>
        /// These four lists run in parallel: entry i of each describes the i-th line passed to
        /// SetShowLine.
        /// </summary>
        private List<int> m_LineIndexDataList = new List<int>();
        private List<int[]> m_LineIconsIndexArrayList = new List<int[]>();
        private List<int[]> m_LineIconsArrayList = new List<int[]>();
        private List<int> m_lineCountList = new List<int>();
        private static int MaxLineNum;
        private enuLineStep m_eLineStep;
        private bool m_ShowLine;
        /// <summary>
        /// In the reveal and loop stages this counts Update frames, stepping by 1; in the start
        /// stage it accumulates seconds of Time.deltaTime.
        /// </summary>
        private float LineTimer;
        private float LineAlpha = 1f;
        private bool LineAlphaStatus;
        /// <summary>
        /// Fade progress from 0 to 1 within one half of the alpha pulse.
        /// </summary>
        private float m_fPer;
        private float m_fTime;
        private int m_iDelayIndex;

        void Start()
        {
            // Bar positions are cached before the loop below because CLine.setPos reads them to
            // place each line.
            m_v2LeftBarPos = m_MainGame.m_slotBarMachine.m_barMgrLeft.transform.localPosition;
            m_v2RightBarPos = m_MainGame.m_slotBarMachine.m_barMgrRight.transform.localPosition;
            // Requires at least 100 children and 100 rows of LineMapData; the first entry of each
            // row chooses the bar and row where the line starts.
            for (int a = 0; a < 100; a++)
            {
                m_listLine.Add(new CLine(gameObject.transform.GetChild(a).gameObject));
                m_listLine[a].setPos(this, m_MainGame.m_GameRoot.m_GameMapData.LineMapData[a][0]);
                m_listLine[a].m_go.SetActive(false);
            }
            m_ShowLine = false;
        }

        void Update()
        {
            // Nothing animates until SetShowLine is called with showline true; ForceCloseLine
            // turns this off again.
            if (m_ShowLine)
            {
                switch (m_eLineStep)
                {
                    case enuLineStep.LINESTART:
                        LineStartUpdate();
                        break;
                    case enuLineStep.SHOWLINE:
                        ShowLineUpdate();
                        break;
                    case enuLineStep.LINELOOP:
                        LineLoopUpdate();
                        break;
                }
            }
        }

        #region internal func

        #region enu
        private enum enuLineStep
        {
            LINESTART,
            SHOWLINE,
            LINELOOP,
        }
        #endregion

        private void SwitchLineStep(enuLineStep e_enuLineStep)
        {
            m_eLineStep = e_enuLineStep;
            switch (e_enuLineStep)
            {
                case enuLineStep.LINESTART:
                    LineAlpha = 1f;
                    break;
                case enuLineStep.SHOWLINE:
                    LineTimer = 0;
                    m_fTime = 3;
                    m_iDelayIndex = 0;
                    break;
                case enuLineStep.LINELOOP:
                    LineTimer = 0;
                    LineAlphaStatus = true;
                    m_fPer = 0;
                    m_fTime = 1f;
                    m_MainGame.SetScore();
                    break;
            }
        }

        public void SetShowLine(GameRoot.LineData e_LineData, bool showline)
        {
            m_ShowLine = showline;
            // Called once per winning line. MainGame passes true only with the last one, so wild
            // icons are set once for the whole accumulated set.
            m_LineIndexDataList.Add(e_LineData.LineIndex);
            m_LineIconsIndexArrayList.Add(e_LineData.LineIconsIndexArray);
            m_LineIconsArrayList.Add(e_LineData.LineIconsArray);
            m_lineCountList.Add(e_LineData.iLineCount);
            if (showline)
                SetShowWildIcon();
            // Every call restarts the reveal from the first line, so lines added earlier in the
            // same round are not skipped.
            SwitchLineStep(enuLineStep.SHOWLINE);
        }

        void LineStartUpdate()
        {
            LineTimer += Time.deltaTime;
            // Shows every recorded line at full alpha for the first half second of real time, then
            // hides them all and starts the staggered reveal.
            if (LineTimer < 0.5)
            {
                for (int a = 0; a < m_LineIndexDataList.Count; a++)
                {
                    SetLine(m_LineIndexDataList[a], true);
                    SetLineAlpha(m_LineIndexDataList[a], 1f);
                }
            }
            else
            {
                for (int a = 0; a < m_LineIndexDataList.Count; a++)
                {
                    SetLine(m_LineIndexDataList[a], false);
                }
                SwitchLineStep(enuLineStep.SHOWLINE);
            }
        }

        void checkSoundCount()
        {
            // Plays one sound cue per group of four lines (indices 0, 4, 8...); the last group
            // uses PlayOnce and earlier groups use PlayAgain. With 6 lines, index 0 gives 0+4 < 6,
            // so PlayAgain; index 4 gives 8 >= 6, so PlayOnce.
            if (m_iDelayIndex % 4 == 0)
            {
                if (m_iDelayIndex + 4 >= m_LineIndexDataList.Count)
                {
                    CSoundPlayer._instance.PlayOnce(7, 4);
                }
                else
                {
                    CSoundPlayer._instance.PlayAgain(7, 4);
                }
            }
        }

        void ShowLineUpdate()
        {
            // With m_fTime at 3 and LineTimer stepping by whole frames, this fires on frames 0, 3,
            // 6..., so a new line appears every third frame; 4 lines use frames 0 to 9.
            if (LineTimer % m_fTime == 0)
            {
                checkSoundCount();
                SetLine(m_LineIndexDataList[m_iDelayIndex], true);
                SetLineAlpha(m_LineIndexDataList[m_iDelayIndex], 1f);
                m_iDelayIndex++;
                if (m_iDelayIndex >= m_LineIndexDataList.Count)
                {
                    // Returning here skips the increment, so the loop stage starts with the timer
                    // that SwitchLineStep just reset.
                    SwitchLineStep(enuLineStep.LINELOOP);
                    return;
                }
            }
            LineTimer++;
        }

        void LineLoopUpdate()
        {
            if (LineAlphaStatus)
            {
                LineAlpha = 1 - m_fPer;
            }
            else
            {
                LineAlpha = m_fPer;
            }

            // updatePer clamps m_fPer to exactly 1, so this equality catches the end of each fade.
            // The direction then flips and progress restarts, giving alternating fades out and in.
            if (m_fPer == 1)
            {
                m_fPer = 0;
                LineTimer = 0;
                LineAlphaStatus = !LineAlphaStatus;
            }

            for (int a = 0; a < m_LineIndexDataList.Count; a++)
            {
                SetLineAlpha(m_LineIndexDataList[a], LineAlpha);
            }
            updatePer();
        }

        void updatePer()
        {
            LineTimer++;
            // With m_fTime at 1 each fade lasts 30 frames; for example, LineTimer 15 gives 0.5.
            m_fPer = LineTimer / (m_fTime * 30);
            if (m_fPer >= 1)
                m_fPer = 1;
        }

        void SetLine(int index, bool showLine)
        {
            if (m_listLine[index] != null)
            {
                if (m_listLine[index].m_go != null)
                {
                    m_listLine[index].m_go.SetActive(showLine);
                }
            }
        }

        void SetLineAlpha(int index, float alpha)
        {
            m_listLine[index].m_sp.alpha = alpha;
        }
        #endregion

        public bool isLineLoop()
        {
            return m_eLineStep == enuLineStep.LINELOOP;
        }

        public void ForceCloseLine()
        {
            // Hides only the lines recorded this round; LineOver then empties the lists and stops
            // Update from animating.
            for (int a = 0; a < m_LineIndexDataList.Count; a++)
            {
                SetLine(m_LineIndexDataList[a], false);
            }
            LineOver();
        }

        void LineOver()
        {
            m_ShowLine = false;
            m_LineIndexDataList.Clear();
            m_LineIconsIndexArrayList.Clear();
            m_LineIconsArrayList.Clear();
            m_lineCountList.Clear();
        }

        public void SetShowWildIcon()
        {
            for (int a = 0; a < m_LineIconsIndexArrayList.Count; a++)
            {
                // Only the first m_lineCountList[a] icons of each line are checked. The matching
                // entry in the icon-index array is the reel position passed to the slot machine.
                for (int j = 0; j < m_lineCountList[a]; j++)
                {
                    if (m_LineIconsArrayList[a][j] == 2)//wild icon
                    {
                        m_MainGame.m_slotBarMachine.setSingleWild(m_LineIconsIndexArrayList[a][j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps one pooled line: the child object that is toggled for visibility, and its UISprite,
    /// which supplies alpha, size and the name that selects the vertical offset.
    /// </summary>
    public class CLine
    {
        public GameObject m_go;
        public UISprite m_sp;

        public CLine(GameObject obj)
        {
            m_go = obj;
            m_sp = obj.GetComponent<UISprite>();
        }

        /// <summary>
        /// Line numbers below 20 belong to the left bar; 20 and above belong to the right bar after
        /// subtracting 20. x sits two icon widths from the bar origin, y drops one icon height per
        /// row plus the sprite-dependent offset, and width spans five icons. For indexHead 22 with
        /// a right icon height of 50, the row is 2, y = bar y - 100 + offset, and height is scaled
        /// by 50/60.
        /// </summary>
        public void setPos(Line mother, int indexHead)
        {
            Vector3 pos = new Vector3();
            if (indexHead < 20)
            {
                pos.x = mother.m_v2LeftBarPos.x + mother.m_iLeftIconW * 2;
                pos.y = mother.m_v2LeftBarPos.y + mother.m_iLeftIconH * -indexHead + getOffsetPosY(mother.m_iLeftIconH);
                m_sp.width = mother.m_iLeftIconW * 5;
            }
            else
            {
                indexHead -= 20;
                pos.x = mother.m_v2RightBarPos.x + mother.m_iRightIconW * 2;
                pos.y = mother.m_v2RightBarPos.y + mother.m_iRightIconH * -indexHead + getOffsetPosY(mother.m_iRightIconH);
                m_sp.width = mother.m_iRightIconW * 5;
                m_sp.height = (int)(m_sp.height * (mother.m_iRightIconH / 60f));
            }
            m_go.transform.localPosition = pos;
        }

        /// <summary>
        /// Returns a vertical shift in multiples of icon height, chosen by sprite name. With iconH
        /// 60, lineMain_0001 gives -90 and lineMain_0002 gives 30; any other name gives no shift.
        /// </summary>
        private float getOffsetPosY(int iconH)
        {
            switch (m_sp.spriteName)
            {
                case "lineMain_0000":
                    return iconH * -0.5f;
                case "lineMain_0001":
                    return iconH * -1.5f;
                case "lineMain_0002":
                    return iconH * 0.5f;
                case "lineMain_0003":
                case "lineMain_0006":
                case "lineMain_0008":
                    return -iconH;
                case "lineMain_0004":
                case "lineMain_0005":
                case "lineMain_0007":
                    return 0f;
            }
            return 0f;
        }
    }
}
