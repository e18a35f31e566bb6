/*
 * Drives a two-sided gauge made of one sprite drawn twice with vertical fill, the right copy
 * mirrored, that fills while growing and drains while ending. init builds both sprites and hides
 * the object, startGrow shows it and arms growth, and endGrow switches to draining. tick, called
 * once per frame by the owner, advances timer and writes the same fill to both sides. Each start
 * call clears the other's flag, and draining deactivates the object once energy reaches zero.
 */
using System;
using UnityEngine;

namespace Selnoto
{
    public class CEnergyBar : DrawBase
    {
        public CGame37Main m_game37Main;

        private DrawBase barLPic;

        private DrawBase barRPic;

        private int energy;

        private int energyLimit;

        public bool isEnd;

        public bool isStart;

        private int speed;

        private static int ENERGY_NUM;

        /// <summary>
        /// A value of -1 selects the open-ended mode, which stops once energy reaches 6; any other
        /// value stops growth once timer passes it.
        /// </summary>
        private int growTime;

        private int timer;

        public void init(CGame37Main _game37Main)
        {
            m_game37Main = _game37Main;
            barLPic = CRes._Res.createDraw<DrawBase>("barLPic", CRes._Res.Atlas_1, "gamebg9", 0f, 0f, gameObject, depth, UIWidget.Pivot.TopLeft);
            barLPic.type = UIBasicSprite.Type.Filled;
            barLPic.fillDirection = UIBasicSprite.FillDirection.Vertical;
            barLPic.setLocal(117f, 285f);
            barRPic = CRes._Res.createDraw<DrawBase>("barRPic", CRes._Res.Atlas_1, "gamebg9", 0f, 0f, gameObject, depth, UIWidget.Pivot.TopLeft);
            barRPic.type = UIBasicSprite.Type.Filled;
            barRPic.fillDirection = UIBasicSprite.FillDirection.Vertical;
        // Rotating 180 degrees about Y mirrors the right sprite so both bars read as a matching
        // pair.
        barRPic.rotationY = 180f;
            barRPic.setLocal(1160f, 285f);
            gameObject.SetActive(false);
        }

        public void reset()
        {
            energy = 0;
            isStart = false;
            isEnd = false;
            timer = 0;
            energyLimit = 0;
            growTime = 0;
            speed = 0;
        }

        public void tick()
        {
            if (isStart)
            {
                if ((energy >= 6 && growTime == -1) || (timer > growTime && growTime != -1))
                {
                    barLPic.fillAmount = 1f;
                    barRPic.fillAmount = 1f;
                    energy = 6;
                    energyLimit = 6;
                    isStart = false;
                }
                else
                {
                    // Each tick adds timer / speed with integer division, so growth speeds up over
                    // time: with speed 10, ticks at timer 0–9 add nothing and ticks at timer 10–19
                    // add 1 each.
                    energy = energy + timer / speed;
                    if (growTime == -1)
                    {
                        float fill = energy / 6f;
                        barLPic.fillAmount = fill;
                        barRPic.fillAmount = fill;
                    }
                    else
                    {
                        // In timed mode energy wraps: the limit first rises by one, capped at 14,
                        // and is then subtracted, so limit 6 and energy 8 give limit 7 and energy
                        // 1.
                        if (energy > energyLimit)
                        {
                            if (energyLimit < 14)
                            {
                                energyLimit++;
                            }
                            energy -= energyLimit;
                        }
                        float fill = energy / 14f;
                        barLPic.fillAmount = fill;
                        barRPic.fillAmount = fill;
                    }
                }

                timer++;
            }
            else if (isEnd)
            {
                // Draining counts down from 6 by timer / speed, so speed 5 reaches 0 at timer 30
                // and the object is then switched off.
                energy = 6 - timer / speed;
                timer++;
                if (energy <= 0)
                {
                    isEnd = false;
                    gameObject.SetActive(false);
                }

                float fill = energy / 6f;
                barLPic.fillAmount = fill;
                barRPic.fillAmount = fill;
            }
        }

        public void startGrow(int _speed, int limit, int _growTime)
        {
            if (isStart)
            {
                return;
            }

            gameObject.SetActive(true);
            barLPic.fillAmount = 0f;
            barRPic.fillAmount = 0f;
            speed = _speed;
            growTime = _growTime;
            timer = 0;
            energy = 0;
            energyLimit = limit;
            isStart = true;
            isEnd = false;
        }

        public void endGrow(int _speed)
        {
            if (isEnd)
            {
                return;
            }

            speed = _speed;
            timer = 0;
            isEnd = true;
            energy = 6;
            isStart = false;
        }
    }
}
