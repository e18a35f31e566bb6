/*
 * Runs a border light show for about 300 frames. bonus starts a slow flash on mainLight and a
 * sequence that switches on sprites in four parallel arrays, then blinks them all. Update counts
 * every frame in animateCount2 for the overall limit, but advances the sequence only on every
 * other frame, as toggled by halfSpeed. On frame 300, or when turnOff is called, mainLight is
 * turned off and every sprite is deactivated. Each array needs at least 18 entries.
 */
namespace Game26
{
    using UnityEngine;

    public class OutFrameLight : MonoBehaviour
    {
        private int animateType;
        /// <summary>
        /// Sequence step, 1 to 23, advanced every second frame.
        /// </summary>
        private int animateCount;
        /// <summary>
        /// Frames since bonus; the show ends when this reaches 300.
        /// </summary>
        private int animateCount2;
        public LightEffect mainLight;
        public UISprite[] leftTop;
        public UISprite[] leftDown;
        public UISprite[] rightTop;
        public UISprite[] rightDown;
        private int index;
        /// <summary>
        /// Flips each frame, and frames where it becomes true are skipped, halving the sequence
        /// speed. bonus does not reset it, so the first step can come on the first or the second
        /// frame.
        /// </summary>
        private bool halfSpeed;

        private void Update()
        {
            if (this.animateType == 0)
            {
                return;
            }
            if (this.animateType != 1)
            {
                return;
            }
            this.animateCount2 += 1;
            // At 300 frames, which is 150 sequence steps or about six and a half cycles of 23, the
            // show shuts itself off.
            if (this.animateCount2 == 300)
            {
                this.turnOff();
                this.animateType = 0;
                return;
            }
            this.halfSpeed = !this.halfSpeed;
            if (this.halfSpeed)
            {
                return;
            }
            this.animateCount += 1;
            // Steps 1 to 9 light indices 0 to 8 in each array, one per step.
            if (this.animateCount <= 9)
            {
                this.leftTop[this.animateCount - 1].gameObject.SetActive(true);
                this.leftDown[this.animateCount - 1].gameObject.SetActive(true);
                this.rightTop[this.animateCount - 1].gameObject.SetActive(true);
                this.rightDown[this.animateCount - 1].gameObject.SetActive(true);
            }
            else if (this.animateCount == 10)
            {
                // Step 10 lights indices 9 and 11 together; step 11 below lights 10 and 12.
                this.leftTop[9].gameObject.SetActive(true);
                this.leftDown[9].gameObject.SetActive(true);
                this.rightTop[9].gameObject.SetActive(true);
                this.rightDown[9].gameObject.SetActive(true);
                this.leftTop[11].gameObject.SetActive(true);
                this.leftDown[11].gameObject.SetActive(true);
                this.rightTop[11].gameObject.SetActive(true);
                this.rightDown[11].gameObject.SetActive(true);
            }
            else if (this.animateCount == 11)
            {
                this.leftTop[10].gameObject.SetActive(true);
                this.leftDown[10].gameObject.SetActive(true);
                this.rightTop[10].gameObject.SetActive(true);
                this.rightDown[10].gameObject.SetActive(true);
                this.leftTop[12].gameObject.SetActive(true);
                this.leftDown[12].gameObject.SetActive(true);
                this.rightTop[12].gameObject.SetActive(true);
                this.rightDown[12].gameObject.SetActive(true);
            }
            else if (this.animateCount <= 16)
            {
                // Steps 12 to 16 light indices 13 to 17. Step 17 matches no branch and acts as a
                // pause with everything lit.
                this.leftTop[this.animateCount + 1].gameObject.SetActive(true);
                this.leftDown[this.animateCount + 1].gameObject.SetActive(true);
                this.rightTop[this.animateCount + 1].gameObject.SetActive(true);
                this.rightDown[this.animateCount + 1].gameObject.SetActive(true);
            }
            else if (this.animateCount == 18 || this.animateCount == 20 || this.animateCount == 22)
            {
                // Steps 18, 20 and 22 switch all 18 off, and steps 19 and 21 switch them back on,
                // giving two blinks that end dark.
                this.index = 0;
                while (this.index < 18)
                {
                    this.leftTop[this.index].gameObject.SetActive(false);
                    this.leftDown[this.index].gameObject.SetActive(false);
                    this.rightTop[this.index].gameObject.SetActive(false);
                    this.rightDown[this.index].gameObject.SetActive(false);
                    this.index += 1;
                }
            }
            else if (this.animateCount == 19 || this.animateCount == 21)
            {
                this.index = 0;
                while (this.index < 18)
                {
                    this.leftTop[this.index].gameObject.SetActive(true);
                    this.leftDown[this.index].gameObject.SetActive(true);
                    this.rightTop[this.index].gameObject.SetActive(true);
                    this.rightDown[this.index].gameObject.SetActive(true);
                    this.index += 1;
                }
            }
            else if (this.animateCount == 23)
            {
                // Step 23 wraps the count, so the next step is 1 and the buildup restarts from a
                // dark border.
                this.animateCount = 0;
            }
        }

        public void bonus()
        {
            // mainLight's slowFlash pattern has a 99999-frame limit, so it keeps flashing until
            // turnOff replaces it.
            this.mainLight.slowFlash();
            this.index = 0;
            this.animateCount = 0;
            this.animateCount2 = 0;
            this.animateType = 1;
        }

        public void turnOff()
        {
            // This replaces mainLight's flash with its one-frame dark pattern.
            this.mainLight.turnOff();
            this.index = 0;
            while (this.index < 18)
            {
                this.leftTop[this.index].gameObject.SetActive(false);
                this.leftDown[this.index].gameObject.SetActive(false);
                this.rightTop[this.index].gameObject.SetActive(false);
                this.rightDown[this.index].gameObject.SetActive(false);
                this.index += 1;
            }
            this.animateType = 0;
        }
    }
}
