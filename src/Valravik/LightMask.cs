/*
 * Fades a UITexture mask's alpha in and out in steps of at most one per 1/30 s. Ani1Play raises
 * alpha from 0 to maskColorA over duration steps. When the rise ends, the mask either holds (state
 * 0) or, if started with isAuto, waits in state 3 and then fades out through Ani2Play. Ani2Play
 * and Ani3Play fade to 0, and Reset ends at transparent. ShowMask and ShowMask2 set alpha directly
 * without animating.
 */
using UnityEngine;

namespace Valravik {
    public class LightMask : MonoBehaviour {


        Color maskColor = new Color(1f, 1f, 1f, 1.0f);  //改變光罩顏色
        UITexture m_MainMask;
        float rate = 1f / 30f;  //30FPS
        float timer, time; //計算動畫執行時間
        public float duration = 10f;

        // 動畫狀態 
        int currentAniState;
        float updataClamp;
        bool isAnimationPlay; // 動畫是否執行中

        // 自動執行光罩消失動畫
        bool isAutoEndAni;

        // 光罩的顏色
        public float maskColorA = 0.62745f;

        /// <summary>
        /// The play methods use m_MainMask, which is set here, so they depend on Start having run.
        /// </summary>
        void Start() {
            m_MainMask = gameObject.GetComponent<UITexture>();
            maskColor.a = 0.0f; // 初始化為透明
            m_MainMask.color = maskColor;
        }

        // Update is called once per frame
        void Update() {
            if (isAnimationPlay) {
                timer += Time.deltaTime;

                if (timer > rate) {
                    // At most one step per frame, with leftover time carried over, so a low frame
                    // rate slows the fade instead of skipping steps.
                    timer = (rate > 0f) ? timer - rate : 0f;
                    if (currentAniState == 0)
                    {
                        isAnimationPlay = false;
                    } else if (currentAniState == 1) // mask放亮 
                    {
                        time += 1;
                        // With duration 10, time 5 gives a clamp of 0.5, halfway along the smooth
                        // curve. At time 10 SmoothStep returns exactly maskColorA, which the
                        // equality test below relies on.
                        updataClamp = Mathf.Clamp01(time / duration);
                        maskColor.a = Mathf.SmoothStep(0, maskColorA, updataClamp);
                        m_MainMask.color = maskColor;

                        if (maskColor.a == maskColorA) {
                            Ani1Stop();
                        }
                    } else if (currentAniState == 2) // mask還原
                    {
                        time += 1;
                        updataClamp = Mathf.Clamp01(time / duration);
                        maskColor.a = Mathf.SmoothStep(maskColorA, 0, updataClamp);
                        m_MainMask.color = maskColor;

                        if (maskColor.a == 0) {
                            Reset();
                        }
                    } else if (currentAniState == 3) {
                        time += 1;
                        // Holds for 26 steps, about 0.87 s at 30 steps per second, before fading
                        // back out.
                        if (time > 25) {
                            Ani2Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mask動畫開始(自動)
        /// </summary>
        public void Ani1Play(bool isAuto = false) {
            isAnimationPlay = true;
            time = 0;
            isAutoEndAni = isAuto;
            updataClamp = 0;
            maskColor.a = 0;
            m_MainMask.color = maskColor;
            currentAniState = 1;
        }

        /// <summary>
        /// Leaves isAnimationPlay set. In state 0 the next step clears it, while state 3 keeps
        /// counting toward the automatic fade-out.
        /// </summary>
        public void Ani1Stop() {
            time = 0;
            updataClamp = 0;
            if (isAutoEndAni) {
                currentAniState = 3;
            } else {
                currentAniState = 0;
            }
        }

        /// <summary>
        /// Mask動畫結束
        /// </summary>
        public void Ani2Play() {
            isAnimationPlay = true;
            time = 0;
            updataClamp = 0;
            maskColor.a = maskColorA;
            m_MainMask.color = maskColor;
            currentAniState = 2;
        }

        /// <summary>
        /// Mask動畫結束2
        /// </summary>
        public void Ani3Play() {
            isAnimationPlay = true;
            time = 0;
            updataClamp = 0;
            maskColor.a = 1;
            m_MainMask.color = maskColor;
            currentAniState = 2;
        }

        /// <summary>
        /// 重置為透明
        /// </summary>
        public void Reset() {
            time = 0;
            isAutoEndAni = false;
            updataClamp = 0;
            maskColor.a = 0;
            m_MainMask.color = maskColor;
            currentAniState = 0;
        }

        /// <summary>
        /// 顯示Mask
        /// </summary>
        public void ShowMask() {
            // Uses the same literal as the default maskColorA, so changing maskColorA in the
            // inspector does not affect this.
            maskColor.a = 0.62745f;
            m_MainMask.color = maskColor;
        }

        

        /// <summary>
        /// 顯示Mask2
        /// </summary>
        public void ShowMask2() {
            maskColor.a = 1;
            m_MainMask.color = maskColor;
        }
    }
}
