/*
 * Animates two side bars of three lights each, advancing one frame per Update through the state
 * chosen by a Set method. TimeCount counts frames and is compared with multiples of _showTime;
 * ShineCount counts finished cycles against MaxShineCount. Some states lead into others: MomoLine
 * flashes MaxShineCount times and then starts the running pattern, which calls Reset when it
 * finishes. AlmostJakpot repeats until another Set call or Reset. Awake expects LeftBar/L_Bar_1 to
 * 3 and RightBar/R_Bar_1 to 3.
 */
using UnityEngine;


namespace Game24
{
    public class Game24SideBarAnim : MonoBehaviour
    {
        public enum STATE
        {
            NO_ACTION,
            CircleRunShine,
            MomoLine,
            AlmostJakpot,
            IntoJakPot
        }
        /// <summary>
        /// Frames since the last step. All tests use equality, so every Set method zeroes it on
        /// entry.
        /// </summary>
        int TimeCount=0;
        /// <summary>
        /// Frames per step; a cycle lasts two or three times this, depending on the state.
        /// </summary>
        int _showTime = 0;
        int ShineCount=0;
        /// <summary>
        /// Zero after Reset, so CircleRunShine and IntoJakPot skip their counted phase unless a Set
        /// method raises it.
        /// </summary>
        int MaxShineCount=0;
        STATE m_State = STATE.NO_ACTION;
        UISprite[] SideBarLight_Left = new UISprite[3];
        UISprite[] SideBarLight_Right = new UISprite[3];
        void Awake()
        {

            for (int i = 0; i < 3; i++)
            {
                this.SideBarLight_Left[i] = this.gameObject.transform.Find("LeftBar/L_Bar_" + (i + 1)).GetComponent<UISprite>();
                this.SideBarLight_Right[i] = this.gameObject.transform.Find("RightBar/R_Bar_" + (i + 1)).GetComponent<UISprite>();
            }

        }

        void Update()
        {

            switch (m_State)
            {
                case STATE.NO_ACTION:
                    
                    break;
                case STATE.CircleRunShine:
                    
                    TimeCount++;

                    if (ShineCount < MaxShineCount)
                    {
                        // One cycle is three steps of _showTime frames; with 3, the lights change
                        // at frames 3, 6 and 9, then the count restarts. The left bar lights 0, 1,
                        // 2 while the right lights 2, 1, 0, so the two sides run in opposite
                        // order.
                        if (TimeCount == _showTime)
                        {
                            this.SideBarLight_Left[0].alpha = 1;
                            this.SideBarLight_Left[1].alpha = 0;
                            this.SideBarLight_Left[2].alpha = 0;
                            this.SideBarLight_Right[0].alpha = 0;
                            this.SideBarLight_Right[1].alpha = 0;
                            this.SideBarLight_Right[2].alpha = 1;
                        }
                        else if (TimeCount == _showTime * 2)
                        {
                            this.SideBarLight_Left[0].alpha = 0;
                            this.SideBarLight_Left[1].alpha = 1;
                            this.SideBarLight_Left[2].alpha = 0;
                            this.SideBarLight_Right[0].alpha = 0;
                            this.SideBarLight_Right[1].alpha = 1;
                            this.SideBarLight_Right[2].alpha = 0;
                        }
                        else if (TimeCount == _showTime * 3)
                        {
                            this.SideBarLight_Left[0].alpha = 0;
                            this.SideBarLight_Left[1].alpha = 0;
                            this.SideBarLight_Left[2].alpha = 1;
                            this.SideBarLight_Right[0].alpha = 1;
                            this.SideBarLight_Right[1].alpha = 0;
                            this.SideBarLight_Right[2].alpha = 0;
                            // Counting here, on the third step, makes each ShineCount one full
                            // run.
                            ShineCount++;
                            TimeCount = 0;
                        }
                    }
                    else
                    {
                        // After the last run, one more _showTime of frames passes with the final
                        // lights on before Reset turns everything off.
                        if (TimeCount == _showTime)
                        {
                            Reset();
                        }
                    }
                    break;

                case STATE.MomoLine:
                    TimeCount++;
                    // Flash cycle: all six lights on at _showTime and off at twice that.
                    if (TimeCount == _showTime)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            this.SideBarLight_Left[i].alpha = 1;
                            this.SideBarLight_Right[i].alpha = 1;
                        }
                    }
                    else if (TimeCount == _showTime * 2)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            this.SideBarLight_Left[i].alpha = 0;
                            this.SideBarLight_Right[i].alpha = 0;
                        }
                        TimeCount = 0;
                        ShineCount++;
                        // With MaxShineCount 4 and _showTime 3, this gives 4 flashes of 6 frames,
                        // 24 frames in all, before the running pattern starts. ShineCount is
                        // cleared here because SetCircleShine leaves it alone.
                        if (ShineCount == MaxShineCount)
                        {
                            ShineCount = 0;
                            SetCircleShine();
                        }
                        

                    }
                    break;
                case STATE.AlmostJakpot:
                    TimeCount++;
                    // No counter is checked, so this flashing loops until the state changes.
                    if (TimeCount == _showTime)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            this.SideBarLight_Left[i].alpha = 1;
                            this.SideBarLight_Right[i].alpha = 1;
                        }
                    }
                    else if (TimeCount == _showTime * 2)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            this.SideBarLight_Left[i].alpha = 0;
                            this.SideBarLight_Right[i].alpha = 0;
                        }
                        TimeCount = 0;
                    }
                    break;
                case STATE.IntoJakPot:
                    TimeCount++;
                    // First MaxShineCount flashes; with 8 flashes of 6 frames, that is 48 frames.
                    // After that, the else branch runs the same three-step pattern as
                    // CircleRunShine. ShineCount stays at or above the limit, so that pattern
                    // repeats with no end.
                    if (ShineCount < MaxShineCount)
                    {
                        if (TimeCount == _showTime)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                this.SideBarLight_Left[i].alpha = 1;
                                this.SideBarLight_Right[i].alpha = 1;
                            }
                        }
                        else if (TimeCount == _showTime * 2)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                this.SideBarLight_Left[i].alpha = 0;
                                this.SideBarLight_Right[i].alpha = 0;
                            }
                            TimeCount = 0;
                            ShineCount++;
                        }
                    }
                    else
                    {
                        if (TimeCount == _showTime)
                        {
                            this.SideBarLight_Left[0].alpha = 1;
                            this.SideBarLight_Left[1].alpha = 0;
                            this.SideBarLight_Left[2].alpha = 0;
                            this.SideBarLight_Right[0].alpha = 0;
                            this.SideBarLight_Right[1].alpha = 0;
                            this.SideBarLight_Right[2].alpha = 1;
                        }
                        else if (TimeCount == _showTime * 2)
                        {
                            this.SideBarLight_Left[0].alpha = 0;
                            this.SideBarLight_Left[1].alpha = 1;
                            this.SideBarLight_Left[2].alpha = 0;
                            this.SideBarLight_Right[0].alpha = 0;
                            this.SideBarLight_Right[1].alpha = 1;
                            this.SideBarLight_Right[2].alpha = 0;
                        }
                        else if (TimeCount == _showTime * 3)
                        {
                            this.SideBarLight_Left[0].alpha = 0;
                            this.SideBarLight_Left[1].alpha = 0;
                            this.SideBarLight_Left[2].alpha = 1;
                            this.SideBarLight_Right[0].alpha = 1;
                            this.SideBarLight_Right[1].alpha = 0;
                            this.SideBarLight_Right[2].alpha = 0;
                            TimeCount = 0;
                            ShineCount++;
                        }
                    }
                    break;
            }


        }

        public void Reset()
        {
            // Clears the counters and hides all six lights; a Set method is needed to start again.
            ShineCount = 0;
            MaxShineCount = 0;
            TimeCount = 0;
            m_State=STATE.NO_ACTION;
            for (int i = 0; i < 3; i++)
            {
                this.SideBarLight_Left[i].alpha = 0;
                this.SideBarLight_Right[i].alpha = 0;
            }
        }

        //跑方形燈
        public void SetCircleShine()
        {
            // ShineCount is left as it is; the MomoLine handover zeroes it before calling here.
            TimeCount = 0;
            MaxShineCount = 4;
            _showTime = 3;
            m_State = STATE.CircleRunShine;
        }

        //momo line
        public void SetMomoLineShine()
        {
            TimeCount = 0;
            ShineCount = 0;
            MaxShineCount = 4;
            _showTime = 3;
            m_State = STATE.MomoLine;
        }

        //Gogo Chance聽牌
        public void SetProbaGOGOShine()
        {
            // No shine limit is set because AlmostJakpot never checks one; 2 frames on and 2 off
            // give a 4-frame flash.
            TimeCount = 0;
            _showTime = 2;
            m_State = STATE.AlmostJakpot;
        }

        //進入GOGO
        public void SetIntoGOGOShine()
        {
            // 8 flashes, then the running pattern. ShineCount is not zeroed here.
            TimeCount = 0;
            MaxShineCount = 8;
            _showTime = 3;
            m_State = STATE.IntoJakPot;
        }
    }
}
