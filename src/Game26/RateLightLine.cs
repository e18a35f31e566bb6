/*
 * Marks one target in a line of LightEffects. lightOneContinue sweeps a quick fade along the
 * lights from index 0, one light per frame, and stops on the target with a spark. If a target is
 * set, flashGotScore blinks it off and then leaves it on a long slow flash. turnOff clears the
 * target and darkens every light.
 */
namespace Game26
{
    using UnityEngine;

    public class RateLightLine : MonoBehaviour
    {
        private int animateType;
        private int animateCount;
        private int currentAt;
        /// <summary>
        /// True from the time a target is set until turnOff; flashGotScore does nothing while it is
        /// false.
        /// </summary>
        private bool order;
        public LightEffect[] lights;

        public void flashGotScore()
        {
            if (this.order)
            {
                this.animateCount = 0;
                this.animateType = 2;
            }
        }

        public void lightOneContinue(int lightIndex)
        {
            this.order = true;
            this.currentAt = lightIndex;
            this.animateCount = 0;
            this.animateType = 1;
        }

        public void turnOff()
        {
            this.order = false;
            this.animateType = 0;
            for (int i = 0; i < this.lights.Length; i++)
            {
                this.lights[i].turnOff();
            }
            this.currentAt = 0;
        }

        private void Update()
        {
            if (this.animateType == 0)
            {
                return;
            }
            if (this.animateType == 1)
            {
                // Example, target 2: frame 1 fades light 0, frame 2 fades light 1, frame 3 sparks
                // light 2 and stops. The target index must lie within lights.
                if (this.currentAt == this.animateCount)
                {
                    this.lights[this.animateCount].slowKeepLight1Spark();
                    this.animateType = 0;
                    return;
                }
                this.lights[this.animateCount].slowTouch();
                this.animateCount += 1;
            }
            else if (this.animateType == 2)
            {
                // Frame 1 darkens the target and frame 3 starts its slow flash, leaving one dark
                // frame between them.
                this.animateCount += 1;
                if (this.animateCount == 1)
                {
                    this.lights[this.currentAt].turnOff();
                }
                else if (this.animateCount == 3)
                {
                    this.lights[this.currentAt].slowKeepLight();
                    this.animateType = 0;
                }
            }
        }
    }
}
