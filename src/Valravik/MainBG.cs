/*
 * Controls the main background sprite's brightness and the alpha of the MainMask texture. Awake
 * finds MainMask under a fixed scene path, so that hierarchy must exist before this object wakes.
 * enableMask switches at once between three looks. Ani1Play instead starts a timed darkening that
 * the owner advances by calling tick each frame. Reset restores full brightness.
 */
using UnityEngine;

namespace Valravik {
    public class MainBG : MonoBehaviour
    {
        private Transform m_MainGame;
        private UISprite m_MainBG;
        private UITexture MainMask;
        
        /// <summary>
        /// White colors whose alpha is edited per state in enableMask; their RGB values stay at 1.
        /// </summary>
        private Color MainBGColor = new Color(1f, 1f, 1f, 1.0f);
        private Color MainMaskColor = new Color(1f, 1f, 1f, 1.0f);

        private float fRate = 1f / 30f; //30FPS
        private float fMaskColorGray = 0.444f;//全暗度

        private float fTimer, fTime; // 計算動畫執行時間
        public float m_fDuration = 10f;

        //動畫狀態
        private int iCurrentAniState;
        private float fUpdataClamp;
        private float fCurrentColor;
        private bool bAnimationPlay; // 動畫是否執行中

        public enum BgState
        {
            Normal,
            AllDark,
            LineLight
        }

        void Awake()
        {
            // GameObject.Find returns only active objects, so MainGame must be active when Awake
            // runs.
            m_MainGame = GameObject.Find("Valravik/Root/Game42Main/MainGame").transform;
            MainMask = m_MainGame.Find("MainMask").GetComponent<UITexture>();
            m_MainBG = gameObject.GetComponent<UISprite>();
        }

        public void tick()
        {
            if (bAnimationPlay)
            {
                fTimer += Time.deltaTime;

                if (fTimer > fRate)
                {
                    // At most one step per 1/30 s, with leftover time carried to the next call.
                    fTimer = (fRate > 0f) ? fTimer - fRate : 0f;

                    if (iCurrentAniState == 0)
                    {
                        bAnimationPlay = false;
                    }
                    else if (iCurrentAniState == 1) // 主畫面暗下來
                    {
                        fTime += 1;
                        fUpdataClamp = Mathf.Clamp01(fTime / m_fDuration);
                        // Moves the value passed to HSBColor.ToColor from 1.0 to fMaskColorGray
                        // over m_fDuration steps (10 by default). On the last step SmoothStep
                        // returns exactly fMaskColorGray, so the equality test ends the run.
                        fCurrentColor = Mathf.SmoothStep(1.0f, fMaskColorGray, fUpdataClamp);
                        m_MainBG.color = HSBColor.ToColor(0, 0, fCurrentColor, 1);


                        if (fCurrentColor == fMaskColorGray)
                        {
                            Ani1Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mask動畫開始(將顏色調暗)
        /// </summary>
        public void Ani1Play()
        {
            bAnimationPlay = true;
            fTime = 0;
            fUpdataClamp = 0;
            iCurrentAniState = 1;
        }
        /// <summary>
        /// Clears bAnimationPlay at once instead of waiting for a state-0 step.
        /// </summary>
        private void Ani1Stop()
        {
            fTime = 0;
            fUpdataClamp = 0;
            bAnimationPlay = false;
            iCurrentAniState = 0;
        }

        /// <summary>
        /// 重置為原色
        /// </summary>
        public void Reset()
        {
            // Only the background is restored; MainMask keeps its current alpha.
            m_MainBG.color = HSBColor.ToColor(0, 0, 1, 1);
        }

        //光罩狀態切換
        public void enableMask(BgState _currentBgState)
        {
            switch (_currentBgState)
            {
                // Normal shows the background at full alpha and hides the mask. AllDark shows the
                // mask at alpha 0.51764 over a full-brightness background. LineLight hides the
                // mask and darkens the background to 0.2745.
                case BgState.Normal: //停用光罩背景
                    MainBGColor.a = 1;
                    MainMaskColor.a = 0;
                    m_MainBG.color = MainBGColor;
                    MainMask.color = MainMaskColor;
                    break;
                case BgState.AllDark: //啟用光罩背景
                    MainMaskColor.a = 0.51764f;
                    m_MainBG.color = HSBColor.ToColor(0, 0, 1, 1);
                    MainMask.color = MainMaskColor;
                    break;
                case BgState.LineLight:    //流線光罩背景
                    MainMaskColor.a = 0;
                    m_MainBG.color = HSBColor.ToColor(0, 0, 0.2745f, 1);
                    MainMask.color = MainMaskColor;
                    break;
            }
        }
    }
}
