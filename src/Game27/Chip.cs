/*
 * Draws an area's chip pile. setChip splits an amount into counts per denomination and lists the
 * chips largest first. drawChip shows one pooled sprite per chip, growing the pool as needed and
 * hiding sprites left over from a larger previous pile. Areas whose owner ID is 0–5 spread tall
 * piles into up to three columns; all other areas stack in one column.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game27
{
    public class Chip : MonoBehaviour
    {

        public BetUnit m_Mother;
        public GameObject m_goChip;
        public UIWidget m_widget;

        /// <summary>
        /// Working remainder during the split; whatever is under 100 at the end is not drawn.
        /// </summary>
        private int m_nTotalMoney;
        //100 500 1k 5k 10k 50k
        private int i, j;
        private int[] m_nChipCount = new int[6] { 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Denomination index for each chip to draw, from bottom to top.
        /// </summary>
        private List<int> m_nChipOrder = new List<int>();
        /// <summary>
        /// Sprite pool; it only grows, and surplus sprites are hidden by alpha.
        /// </summary>
        private List<UISprite> m_sprChips = new List<UISprite>();

        //当前筹码显示数量
        private int m_nShowCount = 0;

        public void init(BetUnit mother)
        {
            m_Mother = mother;
        }

        //设置筹码堆个数
        public void setChip(int value)
        {
            m_nChipOrder.Clear();
            m_nTotalMoney = value;
            // Greedy split from 50000 down. For example, 61150 gives one 50000, one 10000, one
            // 1000 and one 100, leaving 50 undrawn.
            m_nChipCount[(int)(Game27Main.ChipStyle.Chip50000)] = m_nTotalMoney / 50000;
            m_nTotalMoney -= m_nChipCount[(int)(Game27Main.ChipStyle.Chip50000)] * 50000;
            m_nChipCount[(int)(Game27Main.ChipStyle.Chip10000)] = m_nTotalMoney / 10000;
            m_nTotalMoney -= m_nChipCount[(int)(Game27Main.ChipStyle.Chip10000)] * 10000;
            m_nChipCount[(int)(Game27Main.ChipStyle.Chip5000)] = m_nTotalMoney / 5000;
            m_nTotalMoney -= m_nChipCount[(int)(Game27Main.ChipStyle.Chip5000)] * 5000;
            m_nChipCount[(int)(Game27Main.ChipStyle.Chip1000)] = m_nTotalMoney / 1000;
            m_nTotalMoney -= m_nChipCount[(int)(Game27Main.ChipStyle.Chip1000)] * 1000;
            m_nChipCount[(int)(Game27Main.ChipStyle.Chip500)] = m_nTotalMoney / 500;
            m_nTotalMoney -= m_nChipCount[(int)(Game27Main.ChipStyle.Chip500)] * 500;
            m_nChipCount[(int)(Game27Main.ChipStyle.Chip100)] = m_nTotalMoney / 100;
            m_nTotalMoney -= m_nChipCount[(int)(Game27Main.ChipStyle.Chip100)] * 100;

            // Largest denominations are added first, so they sit at the bottom of the pile.
            for (i = (int)(Game27Main.ChipStyle.ChipCnt - 1); i >= 0; --i)
            {
                for (j = 0; j < m_nChipCount[i]; ++j)
                {
                    m_nChipOrder.Add(i);
                }
            }
            drawChip();
        }

        //显示筹码
        private void drawChip()
        {
            // addNum is how many sprites the pool lacks. distLastCount is negative when fewer
            // chips are needed than were shown last time.
            int addNum = m_nChipOrder.Count - m_sprChips.Count;
            int distLastCount = m_nChipOrder.Count - m_nShowCount;
            if (addNum > 0)
            {
                for (i = 0; i < addNum; ++i)
                {
                    // Each new sprite gets a depth above the widget that rises with the pool size,
                    // so later chips draw over earlier ones.
                    m_sprChips.Add(NGUITools.AddChild(gameObject, m_goChip).GetComponent<UISprite>());
                    m_sprChips[m_sprChips.Count - 1].name = "chip" + (m_sprChips.Count - 1);
                    m_sprChips[m_sprChips.Count - 1].depth = m_widget.depth + m_sprChips.Count;
                }
            }

            if (distLastCount < 0)
            {
                distLastCount *= -1;
                for (i = 0; i < distLastCount; ++i)
                {
                    // Hides the top sprites from the previous draw; for example, with 7 shown and
                    // 4 needed it hides indices 6, 5 and 4.
                    m_sprChips[m_nShowCount - i - 1].alpha = 0.0f;
                }
            }
            m_nShowCount = 0;
            for (i = 0; i < m_nChipOrder.Count; ++i)
            {
                m_nShowCount++;
                m_sprChips[i].alpha = 1.0f;

                // Areas 0–5 put up to 10 chips in one column, 11–20 in two columns at x -19 and
                // 19, and more than 20 in three columns at -38, 0 and 38. Each column holds 10
                // chips, stepped 4 units apart.
                if (m_Mother.m_nID >= 0 && m_Mother.m_nID <= 5)
                {
                    //胜负区域， 最多显示3排
                    if (m_nChipOrder.Count <= 10)
                    {
                        m_sprChips[i].transform.localPosition = new Vector2(0, i * 4);
                    }
                    else if ((m_nChipOrder.Count > 10 && m_nChipOrder.Count <= 20))
                    {
                        //第二排
                        if (i < 10)
                        {
                            //左边
                            m_sprChips[i].transform.localPosition = new Vector2(-19, i % 10 * 4);
                        }
                        else if (i >= 10 && i < 20)
                        {
                            //右边
                            m_sprChips[i].transform.localPosition = new Vector2(19, i % 10 * 4);
                        }
                    }
                    else if (m_nChipOrder.Count > 20)
                    {
                        //第三排
                        if (i < 10)
                        {
                            //左边
                            m_sprChips[i].transform.localPosition = new Vector2(-38, i % 10 * 4);
                        }
                        else if (i >= 10 && i < 20)
                        {
                            //中间
                            m_sprChips[i].transform.localPosition = new Vector2(0, i % 10 * 4);
                        }
                        else
                        {
                            //右边
                            m_sprChips[i].transform.localPosition = new Vector2(38, i % 10 * 4);
                        }
                    }
                }
                else
                {
                    m_sprChips[i].transform.localPosition = new Vector2(0, i * 4);
                }

                // Sprite names c1 to c6 follow the denominations 100 to 50000; ChipAnimation uses
                // the same mapping.
                switch (m_nChipOrder[i])
                {
                    case (int)(Game27Main.ChipStyle.Chip100):
                        m_sprChips[i].spriteName = "c1";
                        break;
                    case (int)(Game27Main.ChipStyle.Chip500):
                        m_sprChips[i].spriteName = "c2";
                        break;
                    case (int)(Game27Main.ChipStyle.Chip1000):
                        m_sprChips[i].spriteName = "c3";
                        break;
                    case (int)(Game27Main.ChipStyle.Chip5000):
                        m_sprChips[i].spriteName = "c4";
                        break;
                    case (int)(Game27Main.ChipStyle.Chip10000):
                        m_sprChips[i].spriteName = "c5";
                        break;
                    case (int)(Game27Main.ChipStyle.Chip50000):
                        m_sprChips[i].spriteName = "c6";
                        break;
                }
            }
        }

        public void hide()
        {
            // Hides every pooled sprite without clearing the order list, so the next setChip
            // redraws normally.
            for (i = 0; i < m_sprChips.Count; ++i)
            {
                m_sprChips[i].alpha = 0f;
            }
        }
    }

}
