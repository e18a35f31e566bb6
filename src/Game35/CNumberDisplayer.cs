/*
 * Shows a non-negative number of up to nine digits using nine CNumberDigit sprites built in Start.
 * The digits are right-aligned in the array, so spDigit[8] holds the ones digit. setNumber places
 * the used digits centred at once. bonusBounty slides them in from x 200 to centred slots.
 * upFallen centres them and then launches each digit's fall, one per frame. Update ticks every
 * digit, so the falls animate through this class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game35
{
    public class CNumberDisplayer : MonoBehaviour
    {
        /// <summary>
        /// One value per slot; leading unused slots stay 0.
        /// </summary>
        private long[] spNumber = new long[9];
        private int fixWidth;
        private int fixHeight;
        private List<CNumberDigit> spDigit;

        public string m_spriteName = string.Empty;
        public int m_iDepth = 20;

        private int a;

        int totalWidth;
        int totalMid;
        int div;

        /// <summary>
        /// Per-slot targets and arrival flags for the bonusBounty slide.
        /// </summary>
        private bool[] done = new bool[9];
        private int[] finalPlace = new int[9];
        private bool fin;

        int animateType=0;
        int animateCount=0;

        /// <summary>
        /// Digit count from the last upFallen, added to every fall kick.
        /// </summary>
        int rage = 0;

        public CBaseWidget m_base;

        void Start()
        {
            m_base = base.gameObject.GetComponent<CBaseWidget>();
            spDigit = new List<CNumberDigit>(9);
            for (a = 0; a < 9; a++)
            {
                UISprite sprite = NGUITools.AddSprite(this.gameObject, CRes._Res.Atlas_a2, m_spriteName + a.ToString("00"), int.MaxValue);
                sprite.transform.name = "spDigit_" + a;
                sprite.pivot = UIWidget.Pivot.Center;
                sprite.transform.localPosition = Vector3.zero;
                sprite.depth = m_iDepth;

                CBaseWidget cb = sprite.gameObject.AddComponent<CBaseWidget>();
                CNumberDigit cn = sprite.gameObject.AddComponent<CNumberDigit>();
                spDigit.Add(cn);
                cn.m_spriteName = m_spriteName;
                sprite.MakePixelPerfect();
                cb._Visible = false;
            }
            // Layout uses the first sprite's size for every digit.
            fixWidth = (int)spDigit[0].m_base.width;
            fixHeight = (int)spDigit[0].m_base.height;
            resetLocation();
        }
        public void setNumber(int num)
        {
            int digit = 0;
            for (a = 0; a < 9; a++)
            {
                spNumber[a] = 0;
            }

            int total = 0;
            for (a = 0; a < 9; a++)
            {
                // Splits off one decimal digit per pass until nothing is left. For 305: slot 8
                // gets 5 and 300 remains, slot 7 gets 0, and slot 6 gets 3, giving total 3. Zero
                // still yields one digit.
                digit = num % (int)Mathf.Pow(10, a + 1);
                spNumber[8 - a] = digit / (int)Mathf.Pow(10, a);
                num -= digit;
                total++;

                if (num == 0) break;
            }

            for (a = 0; a < 9; a++)
            {
                this.spDigit[a].m_base._Visible = false;
                this.spDigit[a].setDigit(this.spNumber[a]);
            }



            // Centres the used digits. If fixWidth were 40, three digits would get x -60, -20 and
            // 20.
            totalWidth = total * fixWidth;
            totalMid = -1 * (totalWidth / 2);
            div = 0;
            for (a = (9 - total); a < 9; a++)
            {
                this.spDigit[a].m_base.x = (totalMid + (fixWidth * div));
                this.spDigit[a].m_base._Visible = true;
                div++;
            }
        }

        public void resetLocation()
        {
            for (a = 0; a < 9; a++)
            {
                this.spDigit[a].m_base.x = -1f * (fixWidth / 2f);
                this.spDigit[a].m_base.y = -1f * (fixHeight / 2f);
            }
        }

        public void jobDone()
        {
            for (a = 0; a < 9; a++)
            {
                this.spDigit[a].m_base._Visible = false;
            }
        }

        private void Update()
        {
            tick();
        }

        public void tick()
        {
            for (a = 0; a < 9; a++)
            {
                this.spDigit[a].tick();
            }
            if( animateType == 1 )
            {
                for (a = 0; a < 9; a++)
                {
                    this.spDigit[a].m_base.x -= 20;

                    // Hidden slots target x 0 and must arrive too before fin turns true. Moving 20
                    // per frame from 200, a slot at -60 needs 13 frames.
                    if (this.spDigit[a].m_base.x <= finalPlace[a])
                    {
                        this.spDigit[a].m_base.x = finalPlace[a];
                        done[a] = true;
                    }
                }

                fin = true;
                for (a = 0; a < 9; a++)
                {
                    fin = fin && done[a];
                }

                if (fin)
                {
                    animateType = 0;
                }
            }
            else if (animateType == 2)
            {
                // Kick strength is 70 + 2·slot + digit count, aimed at π/2, toward smaller y, with
                // a slight tilt per slot. For example, slot 2 of a 3-digit number gets 77. All
                // nine slots are launched, over nine frames.
                spDigit[animateCount].startFall(animateCount * 2 + 70 + rage, Mathf.PI / 2f + animateCount * 0.01f);
                animateCount++;                
                if (animateCount >= 9)
                {
                    animateType = 0;
                }
            }
        }

        public void bonusBounty(int num)
        {
            int digit = 0;
            for (a = 0; a < 9; a++)
            {
                spNumber[a] = 0;
            }

            int total = 0;
            for (a = 0; a < 9; a++)
            {
                digit = num % (int)Mathf.Pow(10, a + 1);
                spNumber[8 - a] = digit / (int)Mathf.Pow(10, a);
                num -= digit;
                total++;

                if (num == 0) break;
            }

            for (a = 0; a < 9; a++)
            {
                done[a] = false;
                this.spDigit[a].m_base._Visible= false;
                this.spDigit[a].m_base.x = 200f;
                this.spDigit[a].setDigit(this.spNumber[a]);
                finalPlace[a] = 0;
            }


            totalWidth = total * fixWidth;
            totalMid = -1 * (totalWidth / 2);
            div = 0;

            for (a = (9 - total); a < 9; a++)
            {
                finalPlace[a] = (totalMid + (fixWidth * div));
                this.spDigit[a].m_base._Visible = true;
                div++;
            }
            animateType = 1;
        }

        public void upFallen(long num)
        { 
            long digit = 0;
            for (a = 0; a < 9; a++)
            {
                spNumber[a] = 0;
            }

            int total = 0;
            for (a = 0; a < 9; a++)
            {
                digit = num % (long)Mathf.Pow(10, a + 1);
                spNumber[8 - a] = digit / (long)Mathf.Pow(10, a);
                num -= digit;
                total++;
                if (num == 0)
                    break;
            }

            for (a = 0; a < 9; a++)
            {
                // Size is restored because earlier falls shrank the digits.
                spDigit[a].m_base.width = fixWidth;
                spDigit[a].m_base.height = fixHeight;
                done[a] = false;
                this.spDigit[a].m_base._Visible = false;
                this.spDigit[a].setDigit(this.spNumber[a]);
                finalPlace[a] = 0;
            }


            totalWidth = total * fixWidth;
            totalMid = -1 * (totalWidth / 2);
            div = 0;

            for (a = (9 - total); a < 9; a++)
            {
                this.spDigit[a].m_base.x = (totalMid + (fixWidth * div));
                // Each digit keeps y -300 only until its turn in state 2, when startFall resets
                // its y to 0.
                this.spDigit[a].m_base.y = -300f;
                this.spDigit[a].m_base._Visible = true;
                div++;
            }

            rage = total;
            animateCount = 0;
            animateType = 2;
        }
    }
}
