/*
 * Animates one card face. A flip squeezes the card's width to zero and back, swapping the face at
 * each edge-on moment, and a win highlight cycles a frame sprite and then fades it.
 * longFlipAndReveil and flipReveil set how many narrow-and-widen cycles to run and the destination
 * card, and tick, called every Update, advances whichever animation is set. The face sprite name
 * is built from the current card index and a blur flag, which turns on once the flip gets fast and
 * off when it ends.
 */
using UnityEngine;

namespace Game35
{
    public class CBonusCardDisplayer : MonoBehaviour
    {
        private const int AniNone = 0;
        private const int AniLongFlip = 1;
        private const int AniFlipReveal = 2;
        private const int AniWinRate = 3;

        public CBaseWidget displayer;
        public CBaseWidget holdeOutFrame;

        private int fixedWidth;
        private int simulateWidth;

        private int flipForce;

        private bool toBig;
        private int animateType;

        private int destination;
        private int changeTimes;
        private int fixChangeTime;

        private int last;
        private int current;
        private bool back;
        public CBaseWidget blackShadder;

        private int m_iCardIndex = 1;
        private bool m_bBlur;
        private int holdeCounter;

        void Awake()
        {
            displayer = transform.Find(nameof(displayer)).GetComponent<CBaseWidget>();
            holdeOutFrame = transform.Find(nameof(holdeOutFrame)).GetComponent<CBaseWidget>();
            blackShadder = transform.Find(nameof(blackShadder)).GetComponent<CBaseWidget>();

            // Must be read before reset, which restores the displayer to this width.
            fixedWidth = (int)displayer.width;

            reset();

            setBlur(false);
        }

        void Update()
        {
            tick();
        }

        public void tick()
        {
            if (animateType == AniLongFlip || animateType == AniFlipReveal)
            {
                // Flip speed doubles each tick from its reset value of 5, giving 10, 20, then 30
                // capped; blur switches on at 20.
                flipForce *= 2;
                if (flipForce > 30) flipForce = 30;
                if (flipForce > 10 && !m_bBlur) setBlur(true);


                if (toBig)
                {
                    simulateWidth += flipForce;
                    if (simulateWidth >= fixedWidth)
                    {
                        ++changeTimes;
                        toBig = false;
                        simulateWidth = fixedWidth;
                        // A widening that completes the required count of cycles ends the
                        // animation and clears blur.
                        if (changeTimes >= fixChangeTime)
                        {
                            animateType = AniNone;
                            setBlur(false);
                        }
                    }
                }
                else
                {
                    simulateWidth -= flipForce;
                    if (simulateWidth <= 0)
                    {
                        toBig = true;

                        // Overshoot past zero carries into the next widening: width 4 minus speed
                        // 30 becomes 26.
                        simulateWidth = Mathf.Abs(simulateWidth);
                        // The last narrowing shows the destination, and earlier ones alternate
                        // between face 29 and random faces, starting with 29 because both reveal
                        // calls set back. flipReveil therefore shows 29 and then the destination.
                        if (changeTimes == (fixChangeTime - 1))
                        {
                            setPoker(destination);
                        }
                        else
                        {
                            if (back)
                            {
                                setPoker(29);
                            }
                            else
                            {
                                // Three cycles before the end the random face also avoids the
                                // destination; every pick draws from 0 to 26 and avoids the
                                // previous random face and 13.
                                if (changeTimes == (fixChangeTime - 3))
                                {
                                    while (current == last || current == destination || current == 13)
                                    {
                                        current = Random.Range(0, 27);
                                    }
                                }
                                else
                                {
                                    while (current == last || current == 13)
                                    {
                                        current = Random.Range(0, 27);
                                    }
                                }
                                setPoker(current);
                                last = current;
                            }
                            back = !back;
                        }
                    }
                }

                displayer.width = simulateWidth;
            }
            else if (animateType == AniWinRate)
            {
                // Cycles frames 01 to 08 each tick, lowers alpha by 0.1 on ticks 41 to 49, and
                // ends the animation at tick 60.
                holdeOutFrame.setSprite("bonus_" + ((holdeCounter % 8) + 1).ToString("00"));
                if (holdeCounter > 40 && holdeCounter < 50) holdeOutFrame._alpha -= 0.1f;
                ++holdeCounter;
                if (holdeCounter == 60)
                {
                    animateType = AniNone;
                }
            }
        }

        public void longFlipAndReveil(int idestination)
        {
            reset();

            back = true;
            setBlur(false);
            changeTimes = 0;
            // Twenty narrow-and-widen cycles; the twentieth narrowing shows the destination.
            fixChangeTime = 20;
            destination = idestination;
            animateType = AniLongFlip;
        }

        public void flipReveil(int idestination)
        {
            reset();

            back = true;
            setBlur(false);
            changeTimes = 0;
            fixChangeTime = 2;
            destination = idestination;
            animateType = AniFlipReveal;
        }

        public void reset()
        {
            blackShadder._alpha = 0;
            holdeOutFrame._alpha = 0;
            animateType = AniNone;
            flipForce = 5;
            displayer.width = fixedWidth;
            simulateWidth = fixedWidth;
            toBig = false;
        }

        public void winRate()
        {
            holdeOutFrame._alpha = 1;
            holdeOutFrame.setSprite("bonus_01");
            holdeCounter = 0;
            animateType = AniWinRate;
        }

        public void setToBack()
        {
            setPoker(29);
            holdeOutFrame._alpha = 0;
        }

        public void directSetCardNumber(int num)
        {
            setPoker(num);
        }

        public void directSetCard(int cn)
        {
            setPoker(cn);
            holdeOutFrame._alpha = 0;
        }

        /// <summary>
        /// Card indices are 0-based but sprite names use 1-based two-digit numbers, so index 4
        /// shows poker_05.
        /// </summary>
        private void setPoker(int index)
        {
            m_iCardIndex = index + 1;
            updataSprite();
        }

        private void setBlur(bool bBlur)
        {
            m_bBlur = bBlur;
            updataSprite();
        }

        private void updataSprite()
        {
            if (!m_bBlur)
            {
                displayer.setSprite("poker_" + m_iCardIndex.ToString("00"));
            }
            else
            {
                displayer.setSprite("pokerBlur_" + m_iCardIndex.ToString("00"));
            }
        }
    }
}
