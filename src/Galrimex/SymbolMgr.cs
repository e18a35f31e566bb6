/*
 * Runs a ring of 12 lit symbol cells that chases around and lands on a chosen target. Set fills
 * each cell with a multiplier or special icon and parks the highlight frame on the target. Play
 * picks a random step gap and the cell where slowing begins, and Update then moves through Run,
 * SlowDown and Stop. SetLED switches the lit overlays in m_SelectList and wraps any index into
 * 0..11. After landing, the target cell and frame pulse every 30 frames until Reset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Galrimex
{
    public class SymbolMgr : MonoBehaviour
    {
        public enum enuStatus
        {
            NoAction,
            Run,
            SlowDown,
            Stop,
        };
        public enuStatus m_enuStatus;

        public Transform m_Highlight;
        public UISprite m_HighlightFrame;
        public GameObject m_HighlightEffect;

        private int i;
        private List<SymbolUnit> m_BaseList = new List<SymbolUnit>();
        private List<SymbolUnit> m_SelectList = new List<SymbolUnit>();

        private int m_iTimer;
        private int m_iIndex;
        /// <summary>
        /// Ring index where Run hands over to SlowDown, m_iOffset cells before the target.
        /// </summary>
        private int m_iSlowDown;
        private int m_iTarget;

        private Vector2 m_Pos = Vector2.zero;

        private float m_fAlpha;
        private int m_iTemp;

        /// <summary>
        /// Frames between steps in the last part of SlowDown, and also the number of cells from
        /// m_iSlowDown to the target.
        /// </summary>
        private int m_iOffset = 6;

        private void Awake()
        {
            // Expects children SymbolBase/Symbol0..11 and SymbolSelect/Symbol0..11: the base row
            // shows the values and the select row is the lit overlay.
            for (i = 0; i < 12; ++i)
            {
                m_BaseList.Add(new SymbolUnit(transform.Find("SymbolBase/Symbol" + i.ToString())));
                m_SelectList.Add(new SymbolUnit(transform.Find("SymbolSelect/Symbol" + i.ToString())));
            }
            m_HighlightFrame.alpha = 0f;
            m_HighlightEffect.SetActive(false);
        }

        private void Update()
        {
            if (m_enuStatus == enuStatus.NoAction)
                return;

            // Run paces the chase by frame count. Single cells light at frames 1, 10, 18 and 22,
            // plain steps at 23 and 24 leave a tail, and frames 25 and 26 do nothing. From 27 on,
            // a three-cell tail moves one cell every frame.
            if (m_enuStatus == enuStatus.Run)
            {
                m_iTimer++;
                if (m_iTimer == 1 || m_iTimer == 10 || m_iTimer == 18 || m_iTimer == 22)
                {
                    SetLED(m_iIndex - 1, 0);
                    SetLED(m_iIndex, 1);
                    m_iIndex = (m_iIndex + 1) % 12;
                    SoundMgr.m_Instance.PlaySound(21, 0);
                }
                else if (m_iTimer == 23 || m_iTimer == 24)
                {
                    SetLED(m_iIndex, 1);
                    m_iIndex = (m_iIndex + 1) % 12;
                    SoundMgr.m_Instance.PlaySound(21, 0);
                }
                else if (m_iTimer >= 27 && m_iTimer <= 60)
                {
                    SetLED(m_iIndex - 3, 0);
                    SetLED(m_iIndex - 2, 1);
                    SetLED(m_iIndex - 1, 1);
                    SetLED(m_iIndex, 1);
                    m_iIndex = (m_iIndex + 1) % 12;
                    SoundMgr.m_Instance.PlaySound(21, 0);
                }
                else if (m_iTimer > 60)
                {
                    SetLED(m_iIndex - 3, 0);
                    SetLED(m_iIndex - 2, 1);
                    SetLED(m_iIndex - 1, 1);
                    SetLED(m_iIndex, 1);

                    // Reaching m_iSlowDown hands over without advancing, so SlowDown starts on
                    // that cell.
                    if (m_iIndex == m_iSlowDown)
                    {
                        m_enuStatus = enuStatus.SlowDown;
                        m_iTimer = 0;
                    }
                    else
                    {
                        m_iIndex = (m_iIndex + 1) % 12;
                        SoundMgr.m_Instance.PlaySound(21, 0);
                    }
                }
            }
            else if (m_enuStatus == enuStatus.SlowDown)
            {
                m_iTimer++;
                // The first two SlowDown frames still step every frame, with the tail dimmed to
                // 0.5 and 0.7.
                if (m_iTimer == 1)
                {
                    SetLED(m_iIndex - 3, 0);
                    SetLED(m_iIndex - 2, 1, 0.5f);
                    SetLED(m_iIndex - 1, 1, 0.7f);
                    SetLED(m_iIndex, 1);
                    m_iIndex = (m_iIndex + 1) % 12;
                    SoundMgr.m_Instance.PlaySound(21, 0);
                }
                else if (m_iTimer == 2)
                {
                    SetLED(m_iIndex - 3, 0);
                    SetLED(m_iIndex - 2, 1, 0.5f);
                    SetLED(m_iIndex - 1, 1, 0.7f);
                    SetLED(m_iIndex - 0, 1);
                    m_iIndex = (m_iIndex + 1) % 12;
                    SoundMgr.m_Instance.PlaySound(21, 0);
                }
                else if (m_iTimer >= 2 && m_iTimer % m_iOffset == 0)
                {
                    SetLED(m_iIndex - 3, 0);
                    SetLED(m_iIndex - 2, 1, 0.5f);
                    SetLED(m_iIndex - 1, 1, 0.7f);
                    SetLED(m_iIndex - 0, 1);
                    // After that the chase steps every m_iOffset frames. For example, with offset
                    // 6, slow-down cell 9 and target 3, frames 1 and 2 light 9 and 10. Frames 6,
                    // 12, 18 and 24 light 11, 0, 1 and 2, and frame 30 lights 3 and stops.
                    if (m_iIndex == m_iTarget)
                    {
                        SetLED(m_iIndex - 3, 0);
                        SetLED(m_iIndex - 2, 0);
                        SetLED(m_iIndex - 1, 0);
                        m_enuStatus = enuStatus.Stop;
                        m_iTimer = 0;
                        m_HighlightEffect.SetActive(true);
                        SoundMgr.m_Instance.PlaySound(23, 0);
                    }
                    else
                    {
                        m_iIndex = (m_iIndex + 1) % 12;
                        SoundMgr.m_Instance.PlaySound(21, 0);
                    }
                }
            }
            else if (m_enuStatus == enuStatus.Stop)
            {
                // 30-frame pulse: alpha rises over frames 1 to 9, is 1 at 10 and holds to 20. It
                // then falls over 21 to 29 and is 0 at each multiple of 30.
                m_iTimer++;
                m_iTemp = m_iTimer % 30;
                if (m_iTemp == 0)
                {
                    m_fAlpha = 0f;
                    SetHighlight(m_fAlpha);
                }
                else if (m_iTemp > 0 && m_iTemp < 10)
                {
                    m_fAlpha = Mathf.Lerp(0, 1, m_iTemp / 10f);
                    SetHighlight(m_fAlpha);
                }
                else if (m_iTemp == 10)
                {
                    m_fAlpha = 1f;
                    SetHighlight(m_fAlpha);
                }
                else if (m_iTemp > 20 && m_iTemp < 30)
                {
                    m_fAlpha = Mathf.Lerp(1, 0, (m_iTemp - 20) / 10f);
                    SetHighlight(m_fAlpha);
                }
            }
        }

        /// <summary>
        /// Acts on m_iIndex, which is the target cell once stopped.
        /// </summary>
        private void SetHighlight(float alpha)
        {
            m_HighlightFrame.alpha = alpha;
            m_SelectList[m_iIndex].SetSelect(alpha, true);
        }

        private void ResetHighlight()
        {
            m_fAlpha = 0f;
            m_HighlightFrame.alpha = m_fAlpha;
            m_SelectList[m_iIndex].SetSelect(m_fAlpha, true);
            m_HighlightEffect.SetActive(false);
        }

        /// <summary>
        /// Negative indices are raised by whole laps of 12, so -1 becomes 11 and -3 becomes 9,
        /// while larger ones are reduced modulo 12. Color 0 clears the cell, and any other value
        /// lights it at alpha.
        /// </summary>
        private void SetLED(int index, int color, float alpha = 1f)
        {
            if (index < 0)
            {
                index += int.Parse((System.Math.Abs(index) / 12 + 1).ToString()) * 12;
            }
            if (index > 11)
            {
                index %= 12;
            }

            if (color == 0)
            {
                m_SelectList[index].Clear();
            }
            else
            {
                m_SelectList[index].SetSelect(alpha);
            }
        }

        // External
        public void Set(int[] data, int target)
        {
            // data needs 12 entries and target must be 0..11. Reset runs first so the previous
            // landing's lit cells are cleared.
            Reset();
            for (i = 0; i < 12; ++i)
            {
                m_BaseList[i].Set(data[i]);
                m_SelectList[i].Set(data[i], false);
            }

            m_iTarget = target;
            m_Pos.x = m_BaseList[m_iTarget].m_Transform.localPosition.x;
            m_Pos.y = m_BaseList[m_iTarget].m_Transform.localPosition.y;
            m_Highlight.localPosition = m_Pos;
        }

        public void Play()
        {
            m_enuStatus = enuStatus.Run;
            m_iTimer = 0;
            // Offset is 5..8. The slow-down cell is that many cells before the target, wrapping,
            // e.g. target 3 and offset 6 give 3 + 12 - 6 = 9. m_iIndex is not reset, so the chase
            // starts where the last one ended.
            m_iOffset = UnityEngine.Random.Range(5, 9);
            m_iSlowDown = (m_iTarget >= m_iOffset) ? m_iTarget - m_iOffset : m_iTarget + 12 - m_iOffset;
        }

        public void Reset()
        {
            ResetHighlight();
            m_SelectList[m_iTarget].Clear();
            m_enuStatus = enuStatus.NoAction;
            m_iTimer = 0;
        }

        public class SymbolUnit
        {
            private UIWidget m_Root;
            private UISprite m_Bg;
            private NumberMgr m_NumMgr;
            private UISprite m_Icon;
            public Transform m_Transform;

            private int m_iNum;
            private readonly Vector2 m_NumScale = new Vector2(0.8f, 0.8f);

            public SymbolUnit(Transform obj)
            {
                m_Root = obj.GetComponent<UIWidget>();
                m_Bg = obj.Find("BG").GetComponent<UISprite>();
                m_NumMgr = obj.Find("Base").GetComponent<NumberMgr>();
                m_Icon = obj.Find("Icon").GetComponent<UISprite>();
                m_Root.alpha = 0f;
                m_Transform = obj;
            }

            /// <summary>
            /// Values above 150 draw a special icon on a green block, with 151, 152 and 153 each
            /// picking a sprite. Other values show X plus the number on a red block, at 0.8 scale
            /// from 100 up. normal false builds the hidden overlay variant.
            /// </summary>
            public void Set(int data, bool normal = true)
            {
                m_iNum = data;
                m_Root.alpha = normal ? 1f : 0f;
                m_NumMgr.Clear();
                if (m_iNum > 150)
                {
                    m_Icon.alpha = 1f;
                    if (m_iNum == 151)
                    {
                        m_Icon.spriteName = "fteg_fg" + (normal ? string.Empty : "_highlight_select");
                    }
                    else if (m_iNum == 152)
                    {
                        m_Icon.spriteName = "fteg_bg_a" + (normal ? string.Empty : "_highlight_select");
                    }
                    else if (m_iNum == 153)
                    {
                        m_Icon.spriteName = "fteg_bg_b" + (normal ? string.Empty : "_highlight_select");
                    }
                    m_Bg.spriteName = normal ? "fteg_block_green_normal" : "fteg_block_green_select";
                }
                else
                {
                    m_NumMgr.SetNum("X" + m_iNum.ToString(), normal ? "fteg_numbers_normal_" : "fteg_numbers_select_");
                    if (m_iNum >= 100)
                    {
                        m_NumMgr.transform.localScale = m_NumScale;
                    }
                    else
                    {
                        m_NumMgr.transform.localScale = Vector2.one;
                    }

                    m_Icon.alpha = 0f;
                    m_Bg.spriteName = normal ? "fteg_block_red_normal" : "fteg_block_red_select";
                }
            }

            /// <summary>
            /// With highlight, a positive alpha swaps to the highlight sprites and zero swaps back
            /// to the select sprites.
            /// </summary>
            public void SetSelect(float a, bool highlight = false)
            {
                m_Root.alpha = a;
                if (highlight)
                {
                    if (m_iNum <= 150)
                    {
                        m_NumMgr.SetNum("X" + m_iNum.ToString(), (a > 0f) ? "fteg_numbers_highlight_" : "fteg_numbers_select_");
                        m_Bg.spriteName = (a > 0f) ? "fteg_block_red_highlight" : "fteg_block_red_select";
                    }
                    else
                    {
                        m_Bg.spriteName = (a > 0f) ? "fteg_block_green_highlight" : "fteg_block_green_select";
                    }
                }
            }

            public void Clear()
            {
                m_Root.alpha = 0f;
            }
        }
    }
}
