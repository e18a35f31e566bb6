/*
 * Shows a count from 0 to 4 on a column of five LightEffects, where the fourth step lights both
 * lights[3] and lights[4]. addOne raises the count and plays a sweep from lights[3] downward that
 * stops with a spark on the newly reached light. addOneDirect raises the count and blinks that
 * light without a sweep. At a full count, flashGotScore drives all five lights together in one
 * long flash, and reset clears the count and darkens them.
 */
namespace Game26
{
    using UnityEngine;

    public class RateLightRow : MonoBehaviour
    {
        public LightEffect[] lights;
        /// <summary>
        /// Count of lit steps, 0 to 4. RateLight.getFruitLightQuantity reads it, and addOne and
        /// addOneDirect cap it, so further calls at 4 do nothing.
        /// </summary>
        public int currentAt;
        private int animateType;
        private int animateCount;
        /// <summary>
        /// Current alpha of the group flash, halved on each dimming frame.
        /// </summary>
        private float alpha;

        public void addOne()
        {
            if (this.currentAt >= 4)
            {
                return;
            }
            this.currentAt += 1;
            this.animateCount = 0;
            this.animateType = 1;
        }

        public void addOneDirect()
        {
            if (this.currentAt >= 4)
            {
                return;
            }
            this.currentAt += 1;
            if (this.currentAt == 4)
            {
                // keepLight blinks for 90 frames and ends lit, so the new step stays shown.
                this.lights[3].keepLight();
                this.lights[4].keepLight();
            }
            else if (this.currentAt == 3)
            {
                this.lights[2].keepLight();
            }
            else if (this.currentAt == 2)
            {
                this.lights[1].keepLight();
            }
            else if (this.currentAt == 1)
            {
                this.lights[0].keepLight();
            }
        }

        public void flashGotScore()
        {
            if (this.currentAt == 4)
            {
                // directSetLight stops each light's own pattern, so after this Update's group
                // flash is the only writer of their alpha.
                this.setupAllLight(0f);
                this.animateCount = 0;
                this.animateType = 11;
            }
        }

        public void reset()
        {
            this.animateType = 0;
            this.currentAt = 0;
            this.setupAllLight(0f);
        }

        public void setupAllLight(float alpha)
        {
            // directSetLight puts each light into its idle state, so calling this cancels any
            // blink or spark on the row.
            this.lights[3].directSetLight(alpha);
            this.lights[4].directSetLight(alpha);
            this.lights[2].directSetLight(alpha);
            this.lights[1].directSetLight(alpha);
            this.lights[0].directSetLight(alpha);
        }

        private void Update()
        {
            if (this.animateType == 0)
            {
                return;
            }
            if (this.animateType == 1)
            {
                this.animateCount += 1;
                // The sweep visits lights[3], [2], [1] and [0] on frames 1 to 4, fading each light
                // it passes and sparking the one that matches currentAt. Example, currentAt 2:
                // frame 1 fades lights[3], frame 2 fades lights[2], frame 3 sparks lights[1] and
                // stops.
                if (this.animateCount == 1)
                {
                    if (this.currentAt == 4)
                    {
                        this.lights[3].slowKeepLight1Spark();
                        this.lights[4].slowKeepLight1Spark();
                        this.animateType = 0;
                    }
                    else
                    {
                        this.lights[3].slowTouch();
                    }
                }
                else if (this.animateCount == 2)
                {
                    if (this.currentAt == 3)
                    {
                        this.lights[2].slowKeepLight1Spark();
                        this.animateType = 0;
                    }
                    else
                    {
                        this.lights[2].slowTouch();
                    }
                }
                else if (this.animateCount == 3)
                {
                    if (this.currentAt == 2)
                    {
                        this.lights[1].slowKeepLight1Spark();
                        this.animateType = 0;
                    }
                    else
                    {
                        this.lights[1].slowTouch();
                    }
                }
                else if (this.animateCount == 4 && this.currentAt == 1)
                {
                    this.lights[0].slowKeepLight1Spark();
                    this.animateType = 0;
                }
            }
            else if (this.animateType == 11)
            {
                // Same shape as LightEffect pattern 11: five lit frames, then five frames halving
                // from 0.5, repeated for 99999 frames and ending lit.
                if ((this.animateCount % 10) < 5)
                {
                    this.alpha = 1f;
                    this.setupAllLight(1f);
                }
                else
                {
                    this.alpha *= 0.5f;
                    this.setupAllLight(this.alpha);
                }
                this.animateCount += 1;
                if (this.animateCount >= 99999)
                {
                    this.alpha = 1f;
                    this.setupAllLight(1f);
                    this.animateType = 0;
                }
            }
        }
    }
}
