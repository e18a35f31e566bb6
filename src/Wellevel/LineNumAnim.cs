/*
 * Pulses one line number's alpha up and down while it is lit, and controls a dark overlay over it.
 * StartLight sets the per-frame step from m_LightAnimTime and begins Light_In. Update then
 * alternates between Light_In and Light_Out until LineNumReset returns the number to Idle.
 */
using UnityEngine;

namespace Wellevel
{
    public class LineNumAnim : MonoBehaviour
    {
        public AnimatedAlpha m_NumBlack;
        public AnimatedAlpha m_Num;
        public enuAnimStep m_eAnimStep;
        public int m_LightAnimTime = 5;
        private float m_AnimSpeed;
        private int m_Tick;

        private void Update()
        {
            switch (this.m_eAnimStep)
            {
                case enuAnimStep.Light_In:
                    this.m_Tick++;
                    // With the default 5, m_AnimSpeed is 0.2, so alpha goes 0.2, 0.4 and so on,
                    // and snaps to exactly 1 on frame 5 so float rounding can't leave it short.
                    this.m_Num.alpha += this.m_AnimSpeed;
                    if (this.m_Tick == this.m_LightAnimTime)
                    {
                        this.m_Tick = 0;
                        this.m_eAnimStep = enuAnimStep.Light_Out;
                        this.m_Num.alpha = 1f;
                    }
                    break;

                case enuAnimStep.Light_Out:
                    this.m_Tick++;
                    this.m_Num.alpha -= this.m_AnimSpeed;
                    if (this.m_Tick == this.m_LightAnimTime)
                    {
                        this.m_Tick = 0;
                        this.m_eAnimStep = enuAnimStep.Light_In;
                        this.m_Num.alpha = 0f;
                    }
                    break;
            }
        }

        public void StartLight()
        {
            this.m_Tick = 0;
            this.m_eAnimStep = enuAnimStep.Light_In;
            this.m_Num.alpha = 0f;
            this.m_AnimSpeed = 1f / this.m_LightAnimTime;
            // Clears the 0.6 overlay that OpenBlack sets, so a lit number shows undimmed while
            // unlit ones stay dark.
            this.m_NumBlack.alpha = 0f;
        }

        public void OpenBlack()
        {
            this.m_NumBlack.alpha = 0.6f;
        }
        
        public void LineNumReset()
        {
            this.m_eAnimStep = enuAnimStep.Idle;
            this.m_Num.alpha = 0f;
            this.m_NumBlack.alpha = 0f;
        }

        public enum enuAnimStep
        {
            Idle,
            Light_In,
            Light_Out
        }
    }
}
