/*
 * Animates the alpha of one UISprite frame by frame. Each public method resets counter and picks a
 * mode in animateType; Update then advances that mode once per frame. When a mode finishes, it
 * returns to mode 0, which leaves the alpha alone. Modes that end at 99999 frames repeat their
 * cycle for that long unless another call replaces them. Durations are counted in frames, not
 * seconds, so they scale with frame rate.
 */
using UnityEngine;

namespace Game15
{
    public class LightEffect : MonoBehaviour
    {
        public UISprite mysprite;

        /// <summary>
        /// Current mode; 0 means idle.
        /// </summary>
        private int animateType;
        private int counter;
        private int temp;

        private void Awake()
        {
            // Fetches the sprite on the same GameObject and starts it hidden; other scripts set
            // spriteName through mysprite.
            mysprite = (UISprite)this.GetComponent("UISprite");
            mysprite.alpha = 0;
        }

        void Update()
        {
            if(animateType == 0)
            {
                return;
            }
            if(animateType == 1)
            {
                // Mode 1 (touch): counter rises before the checks, so the sprite shows on the
                // first frame and hides on the fifth, four frames lit.
                counter++;
                if(counter == 1)
                {
                    mysprite.alpha = 1;
                }
                else if(counter == 5)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }else if(animateType == 2)
            {
                // Mode 2 (crazyLight): alpha toggles every frame, so the sprite is lit on
                // alternate frames for 210 frames and then hidden.
                if(mysprite.alpha > 0)
                {
                    mysprite.alpha = 0;
                }else
                {
                    mysprite.alpha = 1;
                }
                counter++;
                if (counter >= 210)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
            else if (animateType == 3)
            {
                // Mode 3 (slowTouch): full alpha on the first frame, then 5% less each frame, that
                // first frame included. 0.95 to the power 90 is below 0.01, so it fades out in
                // about 90 frames.
                counter++;
                if(counter==1)
                    mysprite.alpha = 1;
                mysprite.alpha *= 0.95f;
                if (mysprite.alpha < 0.01f)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
            else if(animateType == 4)
            {
                // Mode 4 (turnOff): the hide takes effect on the next Update, not at the call.
                mysprite.alpha = 0;
                animateType = 0;
            }
            else if (animateType == 5)
            {
                // Mode 5 (keepLight): two frames on and two off for 90 frames, then it stays at
                // full alpha and goes idle.
                if(counter%4 >=2)
                {
                    mysprite.alpha = 0;
                }
                else
                {
                    mysprite.alpha = 1;
                }
                counter++;
                if(counter >= 90)
                {
                    mysprite.alpha = 1;
                    animateType = 0;
                }
            }
            else if (animateType == 6)
            {
                // Mode 6 (slowTouch2): full for two frames, then 10% less per frame; after about
                // 44 more frames it drops below 0.01 and is hidden.
                counter++;
                if (counter <= 2)
                {
                    mysprite.alpha = 1;
                }
                else
                {
                    mysprite.alpha *= 0.9f;
                }
                if (mysprite.alpha < 0.01f)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
            else if(animateType == 7)
            {
                // Mode 7 (crazyLight2): a six-frame cycle where counter values 0–3 are lit and 4–5
                // dark. It runs for 270 frames, then the sprite is hidden.
                if (counter % 6 > 3)
                {
                    mysprite.alpha = 0;
                }
                else
                {
                    mysprite.alpha = 1;
                }
                counter++;
                if (counter >= 270)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
            else if (animateType == 8)
            {
                // Mode 8 (slowTouch3): like mode 6, but held at full for five frames before
                // fading.
                counter++;
                if (counter <= 5)
                {
                    mysprite.alpha = 1;
                }
                else
                {
                    mysprite.alpha *= 0.9f;
                }
                if (mysprite.alpha < 0.01f)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
            else if (animateType == 9)
            {
                // Mode 9 (longKeepLight): a five-frame cycle of 1, 1, 0.5, 0.25, 0.125. At frame
                // 99999 it stops at full alpha.
                if (counter % 5 < 2)
                {
                    mysprite.alpha = 1;
                }
                else
                {
                    mysprite.alpha *= 0.5f;
                }
                counter++;
                if (counter >= 99999)
                {
                    mysprite.alpha = 1;
                    animateType = 0;
                }
            }
            else if (animateType == 10)
            {
                // Mode 10 (touchKeepLight): counter values 1 to 4 give 0, 1, 0, 1. At 5 the sprite
                // settles lit and the mode goes idle.
                counter++;
                if (counter % 2 == 0)
                {
                    mysprite.alpha = 1;
                }
                else
                {
                    mysprite.alpha = 0;
                }
                if (counter == 5)
                {
                    mysprite.alpha = 1;
                    animateType = 0;
                }
            }
            else if (animateType == 11)
            {
                // Mode 11 (slowKeepLight): a ten-frame cycle with five frames at full, then
                // halving each frame down to about 0.03.
                if (counter % 10 < 5)
                {
                    mysprite.alpha = 1;
                }
                else
                {
                    mysprite.alpha *= 0.5f;
                }
                counter++;
                if (counter >= 99999)
                {
                    mysprite.alpha = 1;
                    animateType = 0;
                }
            }
            else if (animateType == 12)
            {
                // Mode 12 (slowFlash): a ten-frame ramp from 0.2 up to 1 at step 4, back down to
                // 0.2, then one dark frame. It ends hidden at frame 99999.
                temp = counter % 10;
                if (temp == 0)
                {
                    mysprite.alpha = 0.2f;
                }
                else if (temp == 1)
                {
                    mysprite.alpha = 0.4f;
                }
                else if (temp == 2)
                {
                    mysprite.alpha = 0.6f;
                }
                else if (temp == 3)
                {
                    mysprite.alpha = 0.8f;
                }
                else if (temp == 4)
                {
                    mysprite.alpha = 1f;
                }
                else if (temp == 5)
                {
                    mysprite.alpha = 0.8f;
                }
                else if (temp == 6)
                {
                    mysprite.alpha = 0.6f;
                }
                else if (temp == 7)
                {
                    mysprite.alpha = 0.4f;
                }
                else if (temp == 8)
                {
                    mysprite.alpha = 0.2f;
                }
                else if (temp == 9)
                {
                    mysprite.alpha = 0f;
                }
                counter++;
                if (counter >= 99999)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
            else if (animateType == 13)
            {
                // Mode 13 (slowKeepLight2s): an eight-frame pulse that holds full for three
                // frames. After 92 frames (11.5 cycles) it stops lit.
                temp = counter % 8;
                if (temp == 0)
                {
                    mysprite.alpha = 0.2f;
                }
                else if (temp == 1)
                {
                    mysprite.alpha = 0.4f;
                }
                else if (temp == 2)
                {
                    mysprite.alpha = 1f;
                }
                else if (temp == 3)
                {
                    mysprite.alpha = 1f;
                }
                else if (temp == 4)
                {
                    mysprite.alpha = 1f;
                }
                else if (temp == 5)
                {
                    mysprite.alpha = 0.8f;
                }
                else if (temp == 6)
                {
                    mysprite.alpha = 0.4f;
                }
                else if (temp == 7)
                {
                    mysprite.alpha = 0f;
                }
                counter++;
                if (counter >= 92)
                {
                    mysprite.alpha = 1;
                    animateType = 0;
                }
            }
            else if (animateType == 14)
            {
                // Mode 14 (slowKeepLight1Spark): one eleven-frame dip. It fades out over steps
                // 0–4, stays dark at 5, rises back to full by 10, then goes idle at full.
                if (counter == 0)
                {
                    mysprite.alpha = 1f;
                }
                else if (counter == 1)
                {
                    mysprite.alpha = 0.9f;
                }
                else if (counter == 2)
                {
                    mysprite.alpha = 0.5f;
                }
                else if (counter == 3)
                {
                    mysprite.alpha = 0.2f;
                }
                else if (counter == 4)
                {
                    mysprite.alpha = 0f;
                }
                else if (counter == 5)
                {
                    mysprite.alpha = 0f;
                }
                else if (counter == 6)
                {
                    mysprite.alpha = 0.2f;
                }
                else if (counter == 7)
                {
                    mysprite.alpha = 0.4f;
                }
                else if (counter == 8)
                {
                    mysprite.alpha = 0.6f;
                }
                else if (counter == 9)
                {
                    mysprite.alpha = 0.8f;
                }
                else if (counter == 10)
                {
                    mysprite.alpha = 1;
                }
                counter++;
                if (counter >= 11)
                {
                    mysprite.alpha = 1;
                    animateType = 0;
                }
            }
            else if (animateType == 15)
            {
                // Mode 15 (slowFlash2): a 25-frame cycle where steps 0–4 add 0.2 each, steps 5–19
                // hold full and steps 20–24 subtract 0.3 each.
                temp = counter % 25;
                if (temp < 5)//0~4
                {
                    mysprite.alpha = mysprite.alpha + 0.2f;
                }
                else if (temp > 19)
                {
                    mysprite.alpha = mysprite.alpha - 0.3f;
                }
                else
                {
                    mysprite.alpha = 1f;
                }
                counter++;
                if (counter >= 99999)
                {
                    mysprite.alpha = 0;
                    animateType = 0;
                }
            }
        }

        public void touch()
        {
            // Ignored while any mode is running, so a touch never cuts a running effect short.
            if (animateType != 0)//for hole light special usage
                return;
            counter = 0;
            animateType = 1;
        }

        public void crazyLight()
        {
            counter = 0;
            animateType = 2;
        }

        public void crazyLight2()
        {
            counter = 0;
            animateType = 7;
        }

        public void slowTouch()
        {
            counter = 0;
            animateType = 3;
        }

        public void slowTouch2()
        {
            counter = 0;
            animateType = 6;
        }

        public void slowTouch3()
        {
            counter = 0;
            animateType = 8;
        }

        public void turnOff()
        {
            counter = 0;
            animateType = 4;
        }

        public void keepLight()
        {
            counter = 0;
            animateType = 5;
        }

        public void longKeepLight()
        {
            counter = 0;
            animateType = 9;
        }

        public void touchKeepLight()
        {
            // Same guard as touch: it starts only from idle.
            if (animateType != 0)//for hole light special usage
                return;
            counter = 0;
            animateType = 10;
        }

        public void slowKeepLight()
        {
            counter = 0;
            animateType = 11;
        }

        public void slowFlash()
        {
            counter = 0;
            animateType = 12;
        }

        public void slowKeepLight2s()
        {
            counter = 0;
            animateType = 13;
        }

        public void slowKeepLight1Spark()
        {
            counter = 0;
            animateType = 14;
        }

        public void slowFlash2()
        {
            // Unlike the other methods, this clears alpha at the call, so mode 15's additive rise
            // starts at 0 and reaches 1 at step 4.
            mysprite.alpha = 0;
            counter = 0;
            animateType = 15;
        }

        /// <summary>
        /// Stops any running mode and sets alpha directly; the value stays until another method
        /// starts a mode.
        /// </summary>
        public void directSetLight(float alpha)
        {
            animateType = 0;
            counter = 0;
            mysprite.alpha = alpha;
        }
    }
}
