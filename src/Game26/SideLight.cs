/*
 * Runs chase and flash patterns over two rows of LightEffects, barLights and yellowLights, which
 * are indexed together and need at least nine entries each. inHole, bonus, gotScore and
 * startStandby each reset the counters and select a mode. Update then issues LightEffect triggers
 * frame by frame and, except in standby, stops after a fixed number of frames. The lights' own
 * patterns keep running after a mode ends, and reset halts the mode and turns every light off.
 */
namespace Game26
{
    using UnityEngine;

    public class SideLight : MonoBehaviour
    {
        private int animateType;
        private int counter;
        private int index;
        /// <summary>
        /// Bar-light step for standby, 1 to 9.
        /// </summary>
        private int ki;
        /// <summary>
        /// Yellow-light step for standby, 1 to 9.
        /// </summary>
        private int oi;
        public LightEffect[] barLights;
        public LightEffect[] yellowLights;
        /// <summary>
        /// Flips each frame, so standby advances only on every other frame.
        /// </summary>
        private bool halfSpeed;

        public void bonus()
        {
            this.index = 0;
            this.counter = 0;
            this.animateType = 2;
        }

        public void gotScore()
        {
            this.index = 0;
            this.counter = 0;
            this.animateType = 3;
        }

        public void inHole()
        {
            this.index = 0;
            this.counter = 0;
            this.animateType = 1;
        }

        public void reset()
        {
            this.index = 0;
            this.counter = 0;
            this.animateType = 0;
            this.index = 0;
            // Loops over barLights.Length but indexes yellowLights too, so yellowLights must be at
            // least as long.
            while (this.index < this.barLights.Length)
            {
                this.barLights[this.index].turnOff();
                this.yellowLights[this.index].turnOff();
                this.index += 1;
            }
        }

        public void startStandby()
        {
            this.index = 0;
            this.counter = 0;
            this.animateType = 4;
        }

        private void Update()
        {
            if (this.animateType == 0)
            {
                return;
            }
            if (this.animateType == 1)
            {
                this.counter += 1;
                // Mode 1: each frame fades one bar light, moving up from index 0, and one yellow
                // light, moving down from 8. index wraps after 8, so 63 frames make seven full
                // passes.
                this.barLights[this.index].slowTouch2();
                this.yellowLights[8 - this.index].slowTouch2();
                this.index += 1;
                if (this.index == 9)
                {
                    this.index = 0;
                }
                if (this.counter == 63)
                {
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 2)
            {
                this.counter += 1;
                // Mode 2 restarts a 60-frame blink on one light pair per frame, walking from 0 to
                // 8 and wrapping, for 300 frames. Each pair is restarted every 9 frames, well
                // inside the blink, so the lights keep blinking in staggered phase until about 60
                // frames after the mode ends.
                this.barLights[this.index].crazyLight2();
                this.yellowLights[this.index].crazyLight2();
                this.index += 1;
                if (this.index == 9)
                {
                    this.index = 0;
                }
                if (this.counter == 300)
                {
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 3)
            {
                this.counter += 1;
                // Mode 3 restarts a long slow flash on every light each 10 frames, bringing them
                // back into step. 180 frames give 18 restarts, and the lights keep flashing after
                // the mode stops.
                if ((this.counter % 10) == 0)
                {
                    this.index = 0;
                    while (this.index < this.barLights.Length)
                    {
                        this.barLights[this.index].slowKeepLight();
                        this.yellowLights[this.index].slowKeepLight();
                        this.index += 1;
                    }
                }
                if (this.counter == 180)
                {
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 4)
            {
                // Mode 4 (standby) loops until another mode or reset, at half speed, over a
                // 31-step cycle.
                this.halfSpeed = !this.halfSpeed;
                if (this.halfSpeed)
                {
                    return;
                }
                this.counter += 1;
                // Steps 1 to 18 alternate rows: odd steps fade barLights from index 8 down to 0
                // using ki, and even steps do the same on yellowLights using oi. Example: step 1
                // sets ki to 1 and fades barLights[8], step 2 sets oi to 1 and fades
                // yellowLights[8], and step 17 reaches barLights[0] and step 18 yellowLights[0].
                if (this.counter <= 18)
                {
                    if ((this.counter % 2) == 1)
                    {
                        if (this.counter == 1)
                        {
                            this.ki = 1;
                        }
                        else
                        {
                            this.ki += 1;
                        }
                        this.barLights[9 - this.ki].slowTouch2();
                    }
                    else
                    {
                        if (this.counter == 2)
                        {
                            this.oi = 1;
                        }
                        else
                        {
                            this.oi += 1;
                        }
                        this.yellowLights[9 - this.oi].slowTouch2();
                    }
                }
                else if (this.counter == 19 || this.counter == 25)
                {
                    // Steps 19 and 25 set all 18 lights fully on, and steps 22 and 28 below set
                    // them off, giving two blinks. Between these steps the lights hold their last
                    // value, because directSetLight leaves no pattern running.
                    this.index = 0;
                    while (this.index < 9)
                    {
                        this.barLights[this.index].directSetLight(1f);
                        this.yellowLights[this.index].directSetLight(1f);
                        this.index += 1;
                    }
                }
                else if (this.counter == 22 || this.counter == 28)
                {
                    this.index = 0;
                    while (this.index < 9)
                    {
                        this.barLights[this.index].directSetLight(0f);
                        this.yellowLights[this.index].directSetLight(0f);
                        this.index += 1;
                    }
                }
                else if (this.counter >= 31)
                {
                    // Step 31 wraps the count, so the chase restarts at step 1.
                    this.counter = 0;
                }
            }
        }
    }
}
