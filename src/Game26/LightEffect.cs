/*
 * Drives the alpha of one UISprite through a set of frame-counted blink and fade patterns. Each
 * public trigger zeroes counter and stores a pattern number in animateType. Update then advances
 * that pattern by one step per rendered frame. When the pattern ends, Update sets animateType back
 * to 0 and leaves a defined final alpha. A new trigger replaces whatever pattern is running,
 * except touch and touchKeepLight, which only start from idle. directSetLight stops any pattern
 * and writes alpha at once. OutFrameLight, RateLightLine, RateLightRow and SideLight hold these
 * objects and call the triggers to build larger sequences.
 */
namespace Game26
{
    using UnityEngine;

    public class LightEffect : MonoBehaviour
    {
        /// <summary>
        /// Resolved in Awake from this GameObject's own UISprite component; every pattern writes
        /// only its alpha.
        /// </summary>
        public UISprite mysprite;
        /// <summary>
        /// Pattern number read by Update; 0 means idle and makes Update return at once.
        /// </summary>
        private int animateType;
        /// <summary>
        /// Frames elapsed in the current pattern; every trigger resets it to 0, so a restarted
        /// pattern begins again from its first step.
        /// </summary>
        private int counter;
        /// <summary>
        /// Scratch value holding counter modulo the cycle length in patterns 12 and 13.
        /// </summary>
        private int temp;

        private void Awake()
        {
            this.mysprite = (UISprite) base.GetComponent("UISprite");
            // Sprites start hidden until a pattern or directSetLight lights them.
            this.mysprite.alpha = 0f;
        }

        public void crazyLight()
        {
            this.counter = 0;
            this.animateType = 2;
        }

        public void crazyLight2()
        {
            this.counter = 0;
            this.animateType = 7;
        }

        public void directSetLight(float alpha)
        {
            // With animateType at 0, Update does nothing, so the alpha written here stays until
            // another trigger runs.
            this.animateType = 0;
            this.counter = 0;
            this.mysprite.alpha = alpha;
        }

        public void keepLight()
        {
            this.counter = 0;
            this.animateType = 5;
        }

        public void longKeepLight()
        {
            this.counter = 0;
            this.animateType = 9;
        }

        public void slowFlash()
        {
            this.counter = 0;
            this.animateType = 12;
        }

        public void slowKeepLight()
        {
            this.counter = 0;
            this.animateType = 11;
        }

        public void slowKeepLight1Spark()
        {
            this.counter = 0;
            this.animateType = 14;
        }

        public void slowKeepLight2s()
        {
            this.counter = 0;
            this.animateType = 13;
        }

        public void slowTouch()
        {
            this.counter = 0;
            this.animateType = 3;
        }

        public void slowTouch2()
        {
            this.counter = 0;
            this.animateType = 6;
        }

        public void slowTouch3()
        {
            this.counter = 0;
            this.animateType = 8;
        }

        public void turnOff()
        {
            this.counter = 0;
            this.animateType = 4;
        }

        public void touch()
        {
            // Ignored while any pattern is running, so a repeated touch cannot restart or cut
            // short another effect.
            if (this.animateType != 0)
            {
                return;
            }
            this.counter = 0;
            this.animateType = 1;
        }

        public void touchKeepLight()
        {
            // Like touch, this only starts from idle.
            if (this.animateType != 0)
            {
                return;
            }
            this.counter = 0;
            this.animateType = 10;
        }

        /// <summary>
        /// Called once per frame by Unity; each branch is one step of one pattern. Patterns 1, 3,
        /// 6, 8 and 10 increment counter before testing it, so their first frame sees 1. The others
        /// test first, so their first frame sees 0.
        /// </summary>
        private void Update()
        {
            if (this.animateType == 0)
            {
                return;
            }
            if (this.animateType == 1)
            {
                // Pattern 1: lit on frames 1 to 4, then dark and idle on frame 5.
                this.counter += 1;
                if (this.counter == 1)
                {
                    this.mysprite.alpha = 1f;
                }
                else if (this.counter == 5)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 2)
            {
                // Pattern 2 inverts alpha every frame for 60 frames, so its first frame is the
                // opposite of the current alpha; it ends dark.
                if (this.mysprite.alpha > 0f)
                {
                    this.mysprite.alpha = 0f;
                }
                else
                {
                    this.mysprite.alpha = 1f;
                }
                this.counter += 1;
                if (this.counter >= 60)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 3)
            {
                // Pattern 3: set full on frame 1 but multiplied by 0.95 in the same frame, so the
                // first visible value is 0.95. Since 0.95 to the power 90 is just under 0.01, it
                // ends dark after about 90 frames.
                this.counter += 1;
                if (this.counter == 1)
                {
                    this.mysprite.alpha = 1f;
                }
                this.mysprite.alpha *= 0.95f;
                if (this.mysprite.alpha < 0.01f)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 4)
            {
                // Pattern 4 takes one frame: dark, then idle.
                this.mysprite.alpha = 0f;
                this.animateType = 0;
            }
            else if (this.animateType == 5)
            {
                // Pattern 5 repeats on, on, off, off (counter mod 4 of 0–1 lit, 2–3 dark) for 90
                // frames, and ends lit rather than dark.
                if ((this.counter % 4) >= 2)
                {
                    this.mysprite.alpha = 0f;
                }
                else
                {
                    this.mysprite.alpha = 1f;
                }
                this.counter += 1;
                if (this.counter >= 90)
                {
                    this.mysprite.alpha = 1f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 6)
            {
                this.counter += 1;
                // Pattern 6: lit on frames 1 and 2, then multiplied by 0.9 per frame. Since 0.9 to
                // the power 44 is the first to drop below 0.01, it ends dark on frame 46.
                if (this.counter <= 2)
                {
                    this.mysprite.alpha = 1f;
                }
                else
                {
                    this.mysprite.alpha *= 0.9f;
                }
                if (this.mysprite.alpha < 0.01f)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 7)
            {
                // Pattern 7 uses a 6-frame cycle: lit for counter mod 6 of 0 to 3, dark for 4 and
                // 5; it runs 60 frames and ends dark.
                if ((this.counter % 6) > 3)
                {
                    this.mysprite.alpha = 0f;
                }
                else
                {
                    this.mysprite.alpha = 1f;
                }
                this.counter += 1;
                if (this.counter >= 60)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 8)
            {
                this.counter += 1;
                // Pattern 8 is pattern 6 with five full frames before the 0.9 decay, so it ends
                // dark on frame 49.
                if (this.counter <= 5)
                {
                    this.mysprite.alpha = 1f;
                }
                else
                {
                    this.mysprite.alpha *= 0.9f;
                }
                if (this.mysprite.alpha < 0.01f)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 9)
            {
                // Pattern 9 has a 5-frame cycle of 1, 1, 0.5, 0.25, 0.125. It runs for 99999
                // frames unless another trigger replaces it, then ends lit.
                if ((this.counter % 5) < 2)
                {
                    this.mysprite.alpha = 1f;
                }
                else
                {
                    this.mysprite.alpha *= 0.5f;
                }
                this.counter += 1;
                if (this.counter >= 99999)
                {
                    this.mysprite.alpha = 1f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 10)
            {
                this.counter += 1;
                // Pattern 10: dark on odd frames, lit on even ones. On frame 5 the odd-frame dark
                // value is overwritten with lit and the pattern ends, so the sequence is dark,
                // lit, dark, lit, lit.
                if ((this.counter % 2) == 0)
                {
                    this.mysprite.alpha = 1f;
                }
                else
                {
                    this.mysprite.alpha = 0f;
                }
                if (this.counter == 5)
                {
                    this.mysprite.alpha = 1f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 11)
            {
                // Pattern 11: lit for counter mod 10 of 0 to 4, then halved on each of the next
                // five frames (0.5 down to 0.03125). It runs for 99999 frames unless replaced,
                // then ends lit.
                if ((this.counter % 10) < 5)
                {
                    this.mysprite.alpha = 1f;
                }
                else
                {
                    this.mysprite.alpha *= 0.5f;
                }
                this.counter += 1;
                if (this.counter >= 99999)
                {
                    this.mysprite.alpha = 1f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 12)
            {
                // Pattern 12 is a 10-frame triangle: 0.2, 0.4, 0.6, 0.8, 1, 0.8, 0.6, 0.4, 0.2, 0.
                // It runs for 99999 frames unless replaced, then ends dark.
                this.temp = this.counter % 10;
                if (this.temp == 0)
                {
                    this.mysprite.alpha = 0.2f;
                }
                else if (this.temp == 1)
                {
                    this.mysprite.alpha = 0.4f;
                }
                else if (this.temp == 2)
                {
                    this.mysprite.alpha = 0.6f;
                }
                else if (this.temp == 3)
                {
                    this.mysprite.alpha = 0.8f;
                }
                else if (this.temp == 4)
                {
                    this.mysprite.alpha = 1f;
                }
                else if (this.temp == 5)
                {
                    this.mysprite.alpha = 0.8f;
                }
                else if (this.temp == 6)
                {
                    this.mysprite.alpha = 0.6f;
                }
                else if (this.temp == 7)
                {
                    this.mysprite.alpha = 0.4f;
                }
                else if (this.temp == 8)
                {
                    this.mysprite.alpha = 0.2f;
                }
                else if (this.temp == 9)
                {
                    this.mysprite.alpha = 0f;
                }
                this.counter += 1;
                if (this.counter >= 99999)
                {
                    this.mysprite.alpha = 0f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 13)
            {
                // Pattern 13 uses an 8-frame cycle: 0.2, 0.4, three lit frames, 0.8, 0.4, 0. It
                // stops on frame 92, partway through the twelfth cycle, and ends lit.
                this.temp = this.counter % 8;
                if (this.temp == 0)
                {
                    this.mysprite.alpha = 0.2f;
                }
                else if (this.temp == 1)
                {
                    this.mysprite.alpha = 0.4f;
                }
                else if (this.temp == 2)
                {
                    this.mysprite.alpha = 1f;
                }
                else if (this.temp == 3)
                {
                    this.mysprite.alpha = 1f;
                }
                else if (this.temp == 4)
                {
                    this.mysprite.alpha = 1f;
                }
                else if (this.temp == 5)
                {
                    this.mysprite.alpha = 0.8f;
                }
                else if (this.temp == 6)
                {
                    this.mysprite.alpha = 0.4f;
                }
                else if (this.temp == 7)
                {
                    this.mysprite.alpha = 0f;
                }
                this.counter += 1;
                if (this.counter >= 92)
                {
                    this.mysprite.alpha = 1f;
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 14)
            {
                // Pattern 14 plays once over 11 frames: 1, 0.9, 0.5, 0.2, two dark frames, then
                // back up in steps of 0.2 to 1, and ends lit. RateLightLine and RateLightRow use
                // it on the light their sweep stops at.
                if (this.counter == 0)
                {
                    this.mysprite.alpha = 1f;
                }
                else if (this.counter == 1)
                {
                    this.mysprite.alpha = 0.9f;
                }
                else if (this.counter == 2)
                {
                    this.mysprite.alpha = 0.5f;
                }
                else if (this.counter == 3)
                {
                    this.mysprite.alpha = 0.2f;
                }
                else if (this.counter == 4)
                {
                    this.mysprite.alpha = 0f;
                }
                else if (this.counter == 5)
                {
                    this.mysprite.alpha = 0f;
                }
                else if (this.counter == 6)
                {
                    this.mysprite.alpha = 0.2f;
                }
                else if (this.counter == 7)
                {
                    this.mysprite.alpha = 0.4f;
                }
                else if (this.counter == 8)
                {
                    this.mysprite.alpha = 0.6f;
                }
                else if (this.counter == 9)
                {
                    this.mysprite.alpha = 0.8f;
                }
                else if (this.counter == 10)
                {
                    this.mysprite.alpha = 1f;
                }
                this.counter += 1;
                if (this.counter >= 11)
                {
                    this.mysprite.alpha = 1f;
                    this.animateType = 0;
                }
            }
        }
    }
}
