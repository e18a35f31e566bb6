/*
 * Turns a money amount into a stack of chip sprites. setChip splits the amount greedily into six
 * denominations and lists the chip kinds largest first. drawChip then grows a reusable sprite pool
 * from the m_goChip template, hides chips left over from the previous stack, and positions and
 * names each chip. m_nShowCount carries the visible count from one draw to the next, and
 * getLastChipPos uses it to find the top of the stack. init must set m_Mother before setChip,
 * because drawChip reads the mother's m_nID to choose the layout.
 */
using UnityEngine;

namespace Game27
{
    public class MyChip : MonoBehaviour
    {
        private int i;
        private int j;
        public MyBetUnit m_Mother;
        public GameObject m_goChip;
        public UIWidget m_widget;

        /// <summary>
        /// Chip counts per kind: index 0 to 5 hold the 100, 500, 1000, 5000, 10000 and 50000 chips.
        /// </summary>
        private int[] m_nChipCount = new int[6];
        /// <summary>
        /// Kinds of the chips to draw, bottom chip first; its count decides how many sprites are
        /// shown.
        /// </summary>
        private System.Collections.Generic.List<int> m_nChipOrder = new System.Collections.Generic.List<int>();
        private int m_nTotalMoney;
        /// <summary>
        /// How many pooled sprites the last draw made visible, used to hide the surplus on the next
        /// draw.
        /// </summary>
        private int m_nShowCount;
        /// <summary>
        /// Sprite pool; it only grows, and entries past the current stack are hidden with alpha 0.
        /// </summary>
        private System.Collections.Generic.List<UISprite> m_sprChips = new System.Collections.Generic.List<UISprite>();
        private Vector3 m_vecLastChipPos = Vector3.one;

        /// <summary>
        /// With no chips this returns the widget's world position. Otherwise it takes the top
        /// chip's local position, adds the 6-unit stacking step, and converts the result to world
        /// space through this transform, which is the chips' parent.
        /// </summary>
        public Vector3 getLastChipPos()
        {
            if (m_nShowCount <= 0)
                return m_widget.transform.position;
            this.m_vecLastChipPos = this.m_sprChips[this.m_nShowCount - 1].transform.localPosition;
            this.m_vecLastChipPos.y += 6f;
            return this.transform.TransformPoint(this.m_vecLastChipPos);
        }

        public void init(MyBetUnit mother) => this.m_Mother = mother;

        /// <summary>
        /// Any remainder below 100 is dropped. Example: 61700 gives one 50000, one 10000, no 5000,
        /// one 1000, one 500 and two 100 chips, so the order is 5,4,2,1,0,0 and six chips are
        /// drawn.
        /// </summary>
        public void setChip(int value)
        {
            this.m_nChipOrder.Clear();
            this.m_nTotalMoney = value;
            this.m_nChipCount[5] = this.m_nTotalMoney / 50000;
            this.m_nTotalMoney -= this.m_nChipCount[5] * 50000;
            this.m_nChipCount[4] = this.m_nTotalMoney / 10000;
            this.m_nTotalMoney -= this.m_nChipCount[4] * 10000;
            this.m_nChipCount[3] = this.m_nTotalMoney / 5000;
            this.m_nTotalMoney -= this.m_nChipCount[3] * 5000;
            this.m_nChipCount[2] = this.m_nTotalMoney / 1000;
            this.m_nTotalMoney -= this.m_nChipCount[2] * 1000;
            this.m_nChipCount[1] = this.m_nTotalMoney / 500;
            this.m_nTotalMoney -= this.m_nChipCount[1] * 500;
            this.m_nChipCount[0] = this.m_nTotalMoney / 100;
            this.m_nTotalMoney -= this.m_nChipCount[0] * 100;
            // Walking from kind 5 down puts the largest chips at index 0, the bottom of the stack.
            for (int kind = 5; kind >= 0; --kind)
            {
                for (int n = 0; n < this.m_nChipCount[kind]; ++n)
                    this.m_nChipOrder.Add(kind);
            }
            this.drawChip();
        }

        private void drawChip()
        {
            // shortfall is how many sprites the pool lacks. shownDelta is negative when the new
            // stack is smaller than the one on screen.
            int shortfall = this.m_nChipOrder.Count - this.m_sprChips.Count;
            int shownDelta = this.m_nChipOrder.Count - this.m_nShowCount;
            // New chips are parented to this object at 0.9 scale and named chipN. Each one's depth
            // is the widget depth plus the pool size, so later chips draw over earlier ones.
            if (shortfall > 0)
            {
                for (int i = 0; i < shortfall; ++i)
                {
                    GameObject chip = Object.Instantiate<GameObject>(this.m_goChip);
                    chip.transform.parent = this.gameObject.transform;
                    chip.transform.localScale = new Vector2(0.9f, 0.9f);
                    this.m_sprChips.Add(chip.GetComponent<UISprite>());
                    this.m_sprChips[this.m_sprChips.Count - 1].name = "chip" + (this.m_sprChips.Count - 1).ToString();
                    this.m_sprChips[this.m_sprChips.Count - 1].depth = this.m_widget.depth + this.m_sprChips.Count;
                }
            }
            // Hides the top surplus chips, counting down from the old top. Example: 6 shown and 4
            // now gives shownDelta -2, which hides indices 5 and 4.
            if (shownDelta < 0)
            {
                for (int i = 0; i < -shownDelta; ++i)
                    this.m_sprChips[this.m_nShowCount - i - 1].alpha = 0.0f;
            }
            // Recounted from zero because the loop re-shows every chip in the new stack.
            this.m_nShowCount = 0;
            for (int i = 0; i < this.m_nChipOrder.Count; ++i)
            {
                ++this.m_nShowCount;
                this.m_sprChips[i].alpha = 1f;
                // Mothers with IDs 0 to 5 spread large stacks into columns of five. With 5 or
                // fewer chips there is one column rising 6 units per chip.
                if (this.m_Mother.m_nID >= 0 && this.m_Mother.m_nID <= 5)
                {
                    if (this.m_nChipOrder.Count <= 5)
                        this.m_sprChips[i].transform.localPosition = new Vector2(0.0f, i * 6);
                    else if (this.m_nChipOrder.Count <= 5 || this.m_nChipOrder.Count > 10)
                    {
                        // Above 10 chips, three columns at x -62, 0 and 62 use i % 5 for height.
                        // Chips from index 15 on reuse the third column's heights.
                        if (this.m_nChipOrder.Count > 10)
                        {
                            if (i < 5)
                                this.m_sprChips[i].transform.localPosition = new Vector2(-62f, i % 5 * 6);
                            else if (i < 10)
                                this.m_sprChips[i].transform.localPosition = new Vector2(0.0f, i % 5 * 6);
                            else
                                this.m_sprChips[i].transform.localPosition = new Vector2(62f, i % 5 * 6);
                        }
                        else
                            this.m_sprChips[i].transform.localPosition = new Vector2(0.0f, i % 5 * 6);
                    }
                    else if (i < 5)
                        this.m_sprChips[i].transform.localPosition = new Vector2(-32f, i % 5 * 6);
                    else if (i < 10)
                        this.m_sprChips[i].transform.localPosition = new Vector2(32f, i % 5 * 6);
                }
                else
                    this.m_sprChips[i].transform.localPosition = new Vector2(0.0f, i * 6);
                // Kind 0 (the 100 chip) maps to c1 and so on up to kind 5, which maps to c6. The
                // continue just moves to the next chip.
                switch (this.m_nChipOrder[i])
                {
                    case 0:
                        this.m_sprChips[i].spriteName = "c1";
                        continue;
                    case 1:
                        this.m_sprChips[i].spriteName = "c2";
                        continue;
                    case 2:
                        this.m_sprChips[i].spriteName = "c3";
                        continue;
                    case 3:
                        this.m_sprChips[i].spriteName = "c4";
                        continue;
                    case 4:
                        this.m_sprChips[i].spriteName = "c5";
                        continue;
                    case 5:
                        this.m_sprChips[i].spriteName = "c6";
                        continue;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Makes every pooled sprite transparent but keeps m_nShowCount, so getLastChipPos still
        /// reports the old top until the next setChip.
        /// </summary>
        public void hide()
        {
            for (int i = 0; i < this.m_sprChips.Count; ++i)
                this.m_sprChips[i].alpha = 0.0f;
        }
    }
}
