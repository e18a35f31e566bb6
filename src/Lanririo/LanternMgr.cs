/*
 * Fades lantern light widgets in and out through a string-keyed state machine run from Update, one
 * fade at a time. SetLanternLight and SetLanternNoWord_Light either set alpha at once or start a
 * timed fade state. Each fade counts frames in m_iTimer, forces the final alpha on its last frame
 * and returns to "Idle". m_CurrentNum remembers the last lantern faded on its own, and the
 * all-lights fade-out covers lanterns 0 through that index.
 */
using UnityEngine;

namespace Lanririo
{
    public class LanternMgr : MonoBehaviour
    {
        private string m_AnimState = "Idle";
        //符咒Obj.
        public GameObject m_Talisman;
        /// <summary>
        /// -1 means no lantern is tracked, and the all-lights fade-out then touches none.
        /// </summary>
        private int m_CurrentNum = -1;
        private int m_iTimer = 0;
        public UIWidget m_LanternLight_NoWord;

        public UIWidget[] m_LanternLight;

        void Update()
        {
            if (m_AnimState == "Idle")
            {
                return;
            }

            if (m_AnimState == "FadeIn")
            {
                m_iTimer++;
                // Waits 15 frames, then adds amounts that total 0.2, 0.6, 1.2 and 2.0 over frames
                // 16 to 19. Frame 20 pins alpha to exactly 1.
                if (m_iTimer > 15)
                {
                    m_LanternLight[m_CurrentNum].alpha += 0.2f * (m_iTimer - 15);
                    if (m_iTimer == 20)
                    {
                        // The talisman that SetLanternLight placed on this lantern is hidden once
                        // the light is fully on.
                        m_Talisman.SetActive(false);
                        m_LanternLight[m_CurrentNum].alpha = 1;
                        m_iTimer = 0;
                        m_AnimState = "Idle";
                    }
                }
            }
            else if (m_AnimState == "FadeOut")
            {
                m_iTimer++;
                // Subtracts 0.2, 0.4, 0.6 and so on, removing 1.2 in total by frame 3. Frame 5
                // pins alpha to 0.
                m_LanternLight[m_CurrentNum].alpha -= 0.2f * m_iTimer;
                if (m_iTimer == 5)
                {
                    m_LanternLight[m_CurrentNum].alpha = 0;
                    m_iTimer = 0;
                    m_AnimState = "Idle";
                }
            }
            else if (m_AnimState == "FadeOut_AllLight")
            {
                m_iTimer++;
                for(int i = 0; i < m_CurrentNum + 1; i++)
                {
                    m_LanternLight[i].alpha -= 0.2f * m_iTimer;
                }
                
                if (m_iTimer == 5)
                {
                    for (int i = 0; i < m_CurrentNum + 1; i++)
                    {
                        m_LanternLight[i].alpha = 0;
                    }
                    m_iTimer = 0;
                    m_AnimState = "Idle";
                    // Clearing the index ends tracking. A later all-lights fade-out then does
                    // nothing until another lantern is faded in or out on its own.
                    m_CurrentNum = -1;
                }
            }
            else if (m_AnimState == "FadeIn_LanternBG")
            {
                m_iTimer++;
                // Thirty frames at 0.033 add 0.99, and the final frame sets exactly 1.
                m_LanternLight_NoWord.alpha += (0.033f);
                if (m_iTimer == 30)
                {
                    m_LanternLight_NoWord.alpha = 1;
                    // Once the backdrop is fully lit, every individual lantern light is switched
                    // off at once.
                    SetLanternLight(false);
                    m_iTimer = 0;
                    m_AnimState = "Idle";
                }
            }
            else if (m_AnimState == "FadeOut_LanternBG")
            {
                m_iTimer++;
                m_LanternLight_NoWord.alpha -= (0.033f);
                if (m_iTimer == 30)
                {
                    m_LanternLight_NoWord.alpha = 0;
                    m_iTimer = 0;
                    m_AnimState = "Idle";
                    // Also forgets the tracked lantern index.
                    m_CurrentNum = -1;
                }
            }
        }

        public void SetLanternNoWord_Light(bool _Active,bool _isFade = false)
        {
            if (_Active)
            {
                if (_isFade)
                {
                    m_LanternLight_NoWord.alpha = 0;
                    m_AnimState = "FadeIn_LanternBG";
                }
                else
                {
                    m_LanternLight_NoWord.alpha = 1;
                }
            }
            else
            {
                if (_isFade)
                {
                    m_LanternLight_NoWord.alpha = 1;
                    m_AnimState = "FadeOut_LanternBG";
                }
                else
                {
                    m_LanternLight_NoWord.alpha = 0;
                }
            }
        }

        //_Active傳入true為開啟，false為關閉
        public void SetLanternLight(bool _Active,int _Index = -1, bool _isFade = false)
        {
            // _Index -1 addresses all lanterns. An index at or past the array length does nothing.
            if (_Active)
            {
                if (_Index == -1)
                {
                    for(int i = 0; i < m_LanternLight.Length; i++)
                    {
                        m_LanternLight[i].alpha = 1;
                    }
                }
                else if (_Index < m_LanternLight.Length)
                {
                    if (_isFade)
                    {
                        m_Talisman.transform.localPosition = m_LanternLight[_Index].transform.localPosition;
                        m_Talisman.SetActive(true);
                        m_AnimState = "FadeIn";
                        m_iTimer = 0;
                        m_CurrentNum = _Index;
                        m_LanternLight[_Index].alpha = 0;
                    }
                    else
                    {
                        m_LanternLight[_Index].alpha = 1;
                    }
                }
            }
            else
            {
                if (_Index == -1 )
                {
                    if (_isFade)
                    {
                        m_AnimState = "FadeOut_AllLight";
                        m_iTimer = 0;
                        // Lights 0 through m_CurrentNum are first set fully on, so the fade-out
                        // starts from 1. Lanterns above that index keep their alpha.
                        for (int i = 0; i< m_CurrentNum + 1; i++)
                        {
                            m_LanternLight[i].alpha = 1;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_LanternLight.Length; i++)
                        {
                            m_LanternLight[i].alpha = 0;
                        }
                    }
                }
                else if (_Index < m_LanternLight.Length)
                {
                    if (_isFade)
                    {
                        m_AnimState = "FadeOut";
                        m_iTimer = 0;
                        m_CurrentNum = _Index;
                        m_LanternLight[_Index].alpha = 1;
                    }
                    else
                    {
                        m_LanternLight[_Index].alpha = 0;
                    }
                }
            }
        }



    }
}
