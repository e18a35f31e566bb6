/*
 * Fades the UIWidget on the same object in or out over ten fixed steps of 1/30 second, driven from
 * Update while isAnimationPlay is set. Ani1Play fades from opaque to transparent and Ani2Play from
 * transparent to opaque; each first snaps alpha to its start value. When the end alpha is reached,
 * a stop coroutine clears the counters and turns playback off. Start must have run before either
 * play call or Reset, since they use bonusBG.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valravik
{
    public class BonusBG : MonoBehaviour
    {
        private UIWidget bonusBG;
        /// <summary>
        /// Length of one animation step in seconds, 1/30.
        /// </summary>
        private float rate = 1.0f / 30.0f / 1.0f; 
        private float timer;
        private float time;
        /// <summary>
        /// Counted in steps, not seconds: 10 steps of 1/30 s last about a third of a second.
        /// </summary>
        private float duration = 10.0f;
        private int currentAniState;
        private float updataClamp;
        private Color maskColor = new Color(1, 1, 1, 1);
        [HideInInspector] public bool isAnimationPlay;

        private void Start()
        {
            bonusBG = gameObject.GetComponent<UIWidget>() as UIWidget;
        }

        private void Update()
        {
            if (isAnimationPlay)
            {
                timer += Time.deltaTime;

                // At most one step runs per frame; the time left over past rate carries into the
                // next frame.
                if (timer > rate)
                {
                    timer = (rate > 0) ? (timer - rate) : (0.0F);

                    if (currentAniState == 0)
                    {
                        isAnimationPlay = false;
                    }
                    else if (currentAniState == 1)
                    {
                        time += 1;
                        updataClamp = Mathf.Clamp01(time / duration);
                        // SmoothStep returns exactly the end value at t=1, so the equality test
                        // below is met when time reaches 10; at time 5, t=0.5 gives alpha 0.5.
                        maskColor.a = Mathf.SmoothStep(1.0f, 0.0f, updataClamp);
                        bonusBG.color = maskColor;

                        if (maskColor.a == 0.0F)
                        {
                            // StartCoroutine runs Ani1Stop up to its first yield at once, so the
                            // state is cleared before the next frame.
                            CoroutineMgr.GetInstance.StartCoroutine(Ani1Stop());
                        }
                    }
                    else if (currentAniState == 2)
                    {
                        time += 1;
                        updataClamp = Mathf.Clamp01(time / duration);
                        maskColor.a = Mathf.SmoothStep(0.0f, 1.0f, updataClamp);
                        bonusBG.color = maskColor;
                        
                        if (maskColor.a == 1.0F)
                        {
                            CoroutineMgr.GetInstance.StartCoroutine(Ani2Stop());
                        }
                    }
                }
            }
        }

        public void Ani1Play()
        {
            isAnimationPlay = true;

            time = 0;
            updataClamp = 0;
            maskColor.a = 1;
            bonusBG.color = maskColor;
            currentAniState = 1;
        }

        private IEnumerator Ani1Stop()
        {
            time = 0;
            updataClamp = 0;
            isAnimationPlay = false;
            currentAniState = 0;

            yield return new WaitForSeconds(0.3F);
        }

        public void Ani2Play()
        {
            isAnimationPlay = true;

            time = 0;
            updataClamp = 0;
            maskColor.a = 0;
            bonusBG.color = maskColor;
            currentAniState = 2;
        }

        private IEnumerator Ani2Stop()
        {
            time = 0;
            updataClamp = 0;
            isAnimationPlay = false;
            currentAniState = 0;

            yield return new WaitForSeconds(0.3F);
        }

        /// <summary>
        /// Restores full opacity but leaves the state and play flag alone, so a running fade
        /// overwrites it on its next step.
        /// </summary>
        public void Reset()
        {
            maskColor.a = 1;
            bonusBG.color = maskColor;
        }
    }

}
