/*
 * Animates one digit sprite as a simple particle whose velocity is kept as a speed (energy) and an
 * angle (direction). startFall resets it, and each tick adds a pull toward larger y and moves the
 * widget. The first time it passes y 345 it gets a single kick of hitForce at hitDegree and
 * freezes for 10 ticks. After that it keeps falling, shrinking and fading past y 385, and stops
 * past y 700. It has no Update, so its owner must call tick every frame.
 */
using UnityEngine;

namespace Game35
{
    public class CNumberDigit : MonoBehaviour
    {
        private float energy;
        private float direction;
        /// <summary>
        /// sin(1.5π) is -1, so force at this angle drives step toward larger y.
        /// </summary>
        private float dd = Mathf.PI * 1.5f;
        private float dx;
        private float dy;

        private int animateType;

        private bool hit;
        private float hitForce;
        private float hitDegree;
        
        float a1;
        float a2;
        float a3;
        float a4;
        float a5;
        float a6;
        float a7;
        float a8;

        bool holde;
        int holdeCounter;
        public CBaseWidget m_base;

        public string m_spriteName = string.Empty;

        void Awake()
        {            
            m_base = base.gameObject.GetComponent<CBaseWidget>();
        }
        public void setDigit(long num)
        {
            // The sprite name is the prefix followed by the value as two digits; for example,
            // "num_" and 7 give "num_07".
            m_base.setSprite(this.m_spriteName + num.ToString("00"));
            m_base.getUISprite().MakePixelPerfect();
        }
        public void tick()
        {
            if (this.animateType == 1)
            {
                // While holding, no pull is added and the digit does not move, so the kick takes
                // effect only once the hold ends.
                if (holde)
                {
                    holdeCounter++;
                    if (holdeCounter >= 10)
                        holde = false;
                }
                else
                {
                    effectForce(5f, dd);
                    step();
                }

                // Triggers once per fall: y is clamped to 360 if a fast step overshot, and the
                // kick is added to the current velocity.
                if (!hit && m_base.y > 345f)
                {
                    if (m_base.y > 360f)
                    {
                        m_base.y = 360f;
                    }
                    hit = true;

                    holde = true;
                    effectForce(hitForce, hitDegree);
                }

                // Past y 385, size shrinks by 5% and alpha drops by 0.04 on each tick.
                if (m_base.y > 385f)
                {
                    m_base.width *= 0.95f;
                    m_base.height *= 0.95f;
                }
                if (m_base.y > 385f)
                {
                    m_base._alpha -= 0.04f;
                }
                if (m_base.y > 700f)
                {
                    m_base._alpha = 0f;
                    animateType = 0;                    
                }
            }
        }

        public void step()
        {           
            // y is reduced by the vertical part, so an angle of π/2 moves the digit toward smaller
            // y.
            dx = energy * Mathf.Cos(direction);
            dy = energy * Mathf.Sin(direction);
            this.m_base.x += dx;
            this.m_base.y -= dy;
        }

        public void effectForce(float ienergy, float idirection)
        {
            // Adds two polar vectors by splitting both into x and y parts, summing them, and
            // converting back. Speed 0 plus (5, 1.5π) gives speed 5 at Atan2's -π/2, which is the
            // same heading.
            a1 = ienergy * Mathf.Cos(idirection);
            a2 = ienergy * Mathf.Sin(idirection);
            a3 = energy * Mathf.Cos(direction);
            a4 = energy * Mathf.Sin(direction);
            a5 = a1 + a3;
            a6 = a2 + a4;
            a7 = Mathf.Sqrt(a5 * a5 + a6 * a6);
            energy = a7;
            a8 = Mathf.Atan2(a6, a5);
            direction = a8;
        }

        public void startFall(float ihitForce, float ihitDegree)
        {
            // Only y, velocity, alpha and the hit state are reset. The caller sets x, width and
            // height.
            m_base.y = 0;
            energy = 0;
            direction = 0;
            m_base._alpha = 1f;
            hitForce = ihitForce;
            hitDegree = ihitDegree;
            hit = false;

            holde = false;
            holdeCounter = 0;

            animateType = 1;
        }
    }
}
