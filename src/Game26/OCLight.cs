/*
 * Spins and recolors one UISprite as a rotating light. ballInHole, bonus and startStandby each
 * reset the color to green at zero alpha, zero the rotation and frame count, and set a lifetime
 * and a rotation speed. Then, once per frame, Update fades alpha in, turns the sprite by speed
 * degrees, steps the color through a green, yellow, red, yellow cycle and writes it to the sprite.
 * turnOffLight stops the animation and hides the sprite at once.
 */
namespace Game26
{
    using UnityEngine;

    public class OCLight : MonoBehaviour
    {
        public UISprite mainLight;
        private int animateType;
        private int animateCount;
        /// <summary>
        /// Euler angles written to the sprite each frame; only z changes.
        /// </summary>
        private UnityEngine.Vector3 tempVector = new UnityEngine.Vector3(0f, 0f, 0f);
        private Color color;
        /// <summary>
        /// Phase of the color cycle, 0 to 3; each phase moves red or green by 0.1 per frame.
        /// </summary>
        private int round;
        private int speed;
        /// <summary>
        /// Frame count at which the light fades out and stops. Only 90, 300 and 999 are recognised,
        /// and 999 never ends.
        /// </summary>
        private int lifeTime;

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
            this.animateCount += 1;
            // Fade-in over the first 14 frames at 0.08 per frame; once alpha reaches 1 it is set
            // back to exactly 1.
            if (this.animateCount < 15)
            {
                if (this.color.a < 1f)
                {
                    this.color.a += 0.08f;
                }
                else
                {
                    this.color.a = 1f;
                }
            }
            if (this.lifeTime == 999)
            {
                // Clamping the count at 100 keeps a standby light running indefinitely, since the
                // count never reaches an end frame.
                if (this.animateCount > 100)
                {
                    this.animateCount = 100;
                }
            }
            else if (this.lifeTime == 90)
            {
                // Fades out at 0.08 per frame for frames 75 to 89, then stops on frame 90. The
                // rotation and color code below still run on that last frame.
                if (this.animateCount > 74 && this.animateCount < 90)
                {
                    this.color.a -= 0.08f;
                }
                else if (this.animateCount == 90)
                {
                    this.animateType = 0;
                }
            }
            else if (this.lifeTime == 300)
            {
                if (this.animateCount > 284 && this.animateCount < 300)
                {
                    this.color.a -= 0.08f;
                }
                else if (this.animateCount == 300)
                {
                    this.animateType = 0;
                }
            }
            // z drops by speed degrees per frame. Adding 360 once it passes below -360 keeps the
            // angle from growing without bound.
            this.tempVector.z -= (float) this.speed;
            if (this.tempVector.z < -360f)
            {
                this.tempVector.z += 360f;
            }
            this.mainLight.transform.localEulerAngles = this.tempVector;
            // Starting from red 0 and green 1: red rises to give yellow, green falls to give red,
            // green rises back to yellow, and red falls back to green before the cycle repeats;
            // blue stays 0.
            if (this.round == 0)
            {
                this.color.r += 0.1f;
                if (this.color.r >= 1f)
                {
                    this.round = 1;
                }
            }
            else if (this.round == 1)
            {
                this.color.g -= 0.1f;
                if (this.color.g <= 0f)
                {
                    this.round = 2;
                }
            }
            else if (this.round == 2)
            {
                this.color.g += 0.1f;
                if (this.color.g >= 1f)
                {
                    this.round = 3;
                }
            }
            else if (this.round == 3)
            {
                this.color.r -= 0.1f;
                if (this.color.r <= 0f)
                {
                    this.round = 0;
                }
            }
            // The whole color, alpha included, goes to the sprite, so the fades above take effect
            // here.
            this.mainLight.color = this.color;
        }

        public void ballInHole()
        {
            this.lifeTime = 90;
            this.speed = 25;
            // Hides the sprite at once; from the next frame Update writes alpha through color.
            this.mainLight.alpha = 0f;
            this.color.r = 0f;
            this.color.g = 1f;
            this.color.b = 0f;
            this.color.a = 0f;
            this.round = 0;
            this.tempVector.z = 0f;
            this.animateCount = 0;
            this.animateType = 1;
        }

        public void bonus()
        {
            this.lifeTime = 300;
            this.speed = 30;
            this.mainLight.alpha = 0f;
            this.color.r = 0f;
            this.color.g = 1f;
            this.color.b = 0f;
            this.color.a = 0f;
            this.round = 0;
            this.tempVector.z = 0f;
            this.animateCount = 0;
            this.animateType = 1;
        }

        public void startStandby()
        {
            this.lifeTime = 999;
            this.speed = 20;
            this.mainLight.alpha = 0f;
            this.color.r = 0f;
            this.color.g = 1f;
            this.color.b = 0f;
            this.color.a = 0f;
            this.round = 0;
            this.tempVector.z = 0f;
            this.animateCount = 0;
            this.animateType = 1;
        }

        public void turnOffLight()
        {
            this.animateType = 0;
            this.color.a = 0f;
            this.mainLight.alpha = 0f;
        }
    }
}
